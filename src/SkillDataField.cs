using UnityEngine;
using LitJson;

public class SkillDataField {
	// --保存する変数-------------------------
	public string id;			// 固有id
	public string[] name;		// 特技名
	public string[] text;		// 説明
	public string icon;			// アイコン

	public string[] type;		// 種別
	public int[] power;			// 威力
	public int[] turn;			// カウント
	public string[] effect;		// 効果
	public int ch;				// 使用制限回数
	public string[] se;			// サウンドエフェクト

	public string distance;		// 距離 -1で全距離共通 0:近距離 1:中距離 2:遠距離
	public int[] attribute;		// 属性補正 0:なし 1:火 2:水 3:風 4:土
	public string target;		// 指定できるターゲット

	public int hp;				// 消費HP  消費SPスキルに-1以上を指定することで代用可能
	public int sp;				// 消費SP

	public int num;				// スキル攻撃回数
	public int numdex;			// スキル攻撃差
	
	public int labopoint;		// 使用制限度 1~
	public int labonum;			// 必要Lv 1~
	public int[] job;			// 職業別で1から5で必要レベルを表示

	public string needid;		// 必須のスキルid

	// ---関数-------------------------------

	private gameManager getGm(){
		gameManager gm = null;		
		if( GameObject.Find( "GameManager" ) ){
			gm = GameObject.Find( "GameManager" ).GetComponent<gameManager>();			
		}
		return gm;
	}

	/// <summary>
	/// 特技のsp補正後の値
	/// </summary>
	/// <returns>The SP.</returns>
	public int getSP(){
		// Cost reduction applies only to the four song skills listed below.
		int cost = sp;

		// 歌の威力補正
		if( id == "SKILL-POWERFULSONG" || 
		    id == "SKILL-HARDFULLSONG" || 
		    id == "SKILL-AVOIDINGSONG" ||
		    id == "SKILL-HEALINGSONG"	){
			SkillLevelData sl = getGm().playData.getFindSkillLevelData( id );
			if( sl != null ){
				if( sl.powerlv > 0 ){
					// Each power level takes one SP off the cost, never going below 0.
					cost -= sl.powerlv;
					if( cost < 0 ) cost = 0;
				}
			}
		}

		return cost;
	}

	/// <summary>
	/// データを複製
	/// </summary>
	/// <returns>The clone.</returns>
	public SkillDataField clone(){
		// Deep copy through JSON, so edits to the copy never touch shared skill table entries.
		string json = JsonMapper.ToJson( this );
		return JsonMapper.ToObject<SkillDataField>( json );
	}

}
