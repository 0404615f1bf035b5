/*
 * Holds one character's saved record and computes derived combat values from it. createNewchar
 * fills a fresh record from a job entry and random rolls. The stat getters add the items in the
 * equipment slots (resolved through getEquip) to base values in capa, and in mode 1 they scale the
 * result by getSpecialCorrection, which reads battle and party state. HP and SP changes are capped
 * by maxima built from capa and equipment, and upLevel spends exp in a loop to raise capa. Both
 * managers are found by scene object name on every call, so most methods need a live GameManager
 * object, and getSpecialCorrection also needs the battle object.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CharDataField {

	// --保存する変数-----------------
	public string id;				// キャラクター固有id
	public string obj;				// 3Dオブジェクトid
	public int size;				// 3Dオブジェクト大きさ

	public int chartype;			// type 1:playchar 2:community 3:enemy 4:event
	public string nameid;			// 名前ID
	public string[] name;			// 名前
	public string image;			// プロフィール画像
	public int[] biome;				// 生息地
	public string sex;				// 性別
	public int age;					// 年齢
	public int maxage;				// 寿命
	public int enroll;				// 入学する年齢
	public string job;				// 職業ID
	public int level;				// レベル
	public int gold;				// お金
	public int exp;					// 経験値
	public int totalexp;			// 得た経験値

	public string[] equipment;		// 装備

	/// <summary>
	/// createNewchar builds six slots: 0 to 3 are the rolled stats read by getStr, getDex, getItl
	/// and getSpr, slot 4 is max HP and slot 5 is max SP.
	/// </summary>
	public int[] capa;				// 能力(right,magic,speed,hp)
	public int hp;					// 体力
	public int sp;					// 気力

	public int naturestatus;		// 性格
	public int[] statusdown;		// 異常状態
	public int[] statusup;			// 好調状態
	public int[] special;			// 特性
	public int[] resist1;			// 属性耐性
	public int[] resist2;			// 異常耐性

	public int sing;				// 現在歌っている歌
	public string[] skill;			// スキル
	public int[] rateskill1;		// スキルランク(物理)
	public int[] rateskill2;		// スキルランク(魔術)
	public int[] rateskill3;		// スキルランク(探索)
	public int[] rateskill4;		// スキルランク(特化)
	public int[] rateskill5;		// スキルランク(外敵)

	// -----以下は戦闘用パラメータ--------------------

	public int sortiestatus;		// 出撃状態			-1:未編成 0:待機中 1～ 出撃中
	public int sortienum;			// 出撃時の上限数 最大値は0,4,8,12
	public int battlestatus;		// 戦闘状態			-1:戦闘不能 0:未出撃 1:前衛 2:後衛
	public int actionnp;			// 行動NPC			0:通常 -1:行動済み 1～行動NPC該当ID
	public int actionnum;			// 行動回数			1～10
	public int actionsp;			// 行動済消費SP		0～
	/// <summary>
	/// createNewchar allocates six slots, and getHate sums one slot across the deployed team.
	/// </summary>
	public int[] hate;				// ヘイト状態		(0スキルindex 1敵対0 2敵対1 3敵対2 4敵対3 5敵対4)

	public int revenge;				// 連撃状態
	public int perfection;			// 連続命中
	public CharDataField robot;		// ロボット操作
	public int oldleve;				// 旧レベル(レベルアップ演出用)
	public int[] oldcapa;			// 旧能力(レベルアップ演出用)
	public bool isnewskill;			// 新しい特技(レベルアップ演出用)

	// ----以下は迷宮用パラメータ-----------------------

	public int dungeonstatus;		// 迷宮状態			-1:不在 0:非行動中 1:行動
	public int dungeonturn;			// 迷宮行動した回数
	public int progress;			// 進捗
	public int dungeonexp;			// 迷宮状態変化、リザルト用EXP(100倍値)
	public int dungeongold;			// 迷宮状態変化、リザルト用ゴールド
	public ItemDataField dungeonitem;	// 迷宮状態変化、リザルト用アイテム


	// ----関数-------------

	/// <summary>
	/// 新規キャラクター
	/// </summary>
	/// <param name="job">Job.</param>
	/// <param name="isgenius">成長限界になる確率を上げるか</param>
	public void createNewchar( string job, bool isgenius )
	{
		// 職業データ取得
		JobDataField job_data = getGm().getFindJobData(job);

		// 部活動補正
		int age_correction;
		int schl_correction;
		// 天才かどうか
		if( Random.Range(0,100) == 0 || isgenius ){
			age_correction = 3;
			schl_correction = Random.Range(2,4);
		}else{
			age_correction = 1;
			schl_correction = Random.Range(0,3);
		}

		// 性別
		if( Random.Range(0,2) == 0 ){
			sex = "m";
		}else{
			sex = "f";
		}

		// 名前
		nameid = getGm().getNameIdRandom();

		chartype = 1;
		image = job_data.id;
		biome = new int[] { 1 , 0 , 0 , 0 , 0 , 0 , 0 };
		// The integer range gives an age from 20 to 25; each year over 20 widens the stat rolls
		// below.
		age = Random.Range( 20 , 26 );
		maxage = 60;
		this.job = job;
		level = 1;
		exp = 0;
		totalexp = 0;

		equipment = new string[]{ "WEP-NONE" , "SHIELD-NONE" , "ARMOR-NONE" , "RING-NONE" };

		// Squaring makes the bonus symmetric around school level 2: levels 0 and 4 both give 4,
		// and level 2 gives 0.
		int bonus = (getGm().playData.getSchoolLevel() - 2 ) * ( getGm().playData.getSchoolLevel() - 2);
		// Each stat rolls in [base - up, base + up + (age-20)*2*age_correction + bonus). For
		// example, base 10, up 3, age 23, not genius, bonus 0 gives Random.Range(7, 19), so 7 to
		// 18.
		capa = new int[]
		{
			Random.Range( job_data.capa[0] - job_data.up[0] , job_data.capa[0] + job_data.up[0] + ( age-20 ) * 2 * age_correction + bonus ),
			Random.Range( job_data.capa[1] - job_data.up[1] , job_data.capa[1] + job_data.up[1] + ( age-20 ) * 2 * age_correction + bonus ),
			Random.Range( job_data.capa[2] - job_data.up[2] , job_data.capa[2] + job_data.up[2] + ( age-20 ) * 2 * age_correction + bonus ),
			Random.Range( job_data.capa[3] - job_data.up[3] , job_data.capa[3] + job_data.up[3] + ( age-20 ) * 2 * age_correction + bonus ),
			0,
			0
		};
		// Max SP copies intelligence, the same rule upLevel reapplies on every level.
		capa[5] = capa[2];	// 魔力=知力
		hp = capa[4];		// 体力=最大値
		sp = capa[5];		// 気力=最大値

		// The array sizes must cover the highest indices read elsewhere: special up to 43 in
		// getResist2, and statusup up to 46 in getKiller.
		special = new int[50];
		for( int i=0; i<special.Length; i++ ){
			special[i] = 0;
		}

		statusdown = new int[ 20 ];
		for( int i=0; i<statusdown.Length; i++ ){
			statusdown[i] = 0;
		}
		statusup = new int[ 50 ];
		for( int i=0; i<statusup.Length; i++ ){
			statusup[i] = 0;
		}

		// スキル耐性初期化
		resist1 = new int[5];
		for( int i=0; i<resist1.Length; i++ ){
			resist1[i] = 0;
		}
		resist2 = new int[13];
		for( int i=0; i<resist2.Length; i++ ){
			resist2[i] = 0;
		}

		// 歌
		sing = 0;
		skill = null;
		rateskill1 = null;
		rateskill2 = null;
		rateskill3 = null;
		rateskill4 = null;

		// 戦闘用
		sortiestatus = -1;
		battlestatus = 0;
		actionnum = 1;
		hate = new int[ 6 ];
		revenge = 0;

		// 迷宮
		dungeonstatus = -1;

		// --初期特性を補正する
		SpecialDataTable st = new SpecialDataTable();
		int setnum = 0;
		// The loop re-rolls until schl_correction distinct traits are set. An already set pick, or
		// one whose paired opposite is already set, is skipped without counting.
		while( setnum < schl_correction ){

			int pick = Random.Range( 0, st.field.Length );

			if( special[ pick ] == 0 ){
				// Paired indices are mutually exclusive opposites: for example, 3 and 4 widen or
				// narrow strength growth in upLevel. If pick 3 is set first, a later pick of 4 is
				// skipped.
				if( pick == 0 && special[1] == 1 )		continue;
				if( pick == 1 && special[0] == 1 )		continue;
				if( pick == 3 && special[4] == 1 )		continue;
				if( pick == 4 && special[3] == 1 )		continue;
				if( pick == 5 && special[6] == 1 )		continue;
				if( pick == 6 && special[5] == 1 )		continue;
				if( pick == 7 && special[8] == 1 )		continue;
				if( pick == 8 && special[7] == 1 )		continue;
				if( pick == 9 && special[10] == 1 )		continue;
				if( pick == 10 && special[9] == 1 )		continue;
				if( pick == 11 && special[12] == 1 )		continue;
				if( pick == 12 && special[11] == 1 )		continue;
				if( pick == 18 && special[19] == 1 )		continue;
				if( pick == 19 && special[18] == 1 )		continue;
				if( pick == 20 && special[21] == 1 )		continue;
				if( pick == 21 && special[20] == 1 )		continue;
				if( pick == 28 && special[29] == 1 )		continue;
				if( pick == 29 && special[28] == 1 )		continue;
				if( pick == 31 && special[32] == 1 )		continue;
				if( pick == 32 && special[31] == 1 )		continue;
				if( pick == 33 && special[34] == 1 )		continue;
				if( pick == 34 && special[33] == 1 )		continue;
				if( pick == 37 && special[38] == 1 )		continue;
				if( pick == 38 && special[37] == 1 )		continue;

				special[ pick ] = 1;
				setnum ++;
			}
		}

		// ロボット操作初期化
		robot = null;
	}

	// ゲームマネージャ
	private gameManager getGm(){
		// Returns null when no object named GameManager exists; callers dereference the result
		// directly, so they throw in that case.
		gameManager gm = null;		
		if( GameObject.Find( "GameManager" ) ){
			gm = GameObject.Find( "GameManager" ).GetComponent<gameManager>();			
		}
		return gm;
	}

	// 戦闘マネージャ
	private battleManager getBm(){
		// Returns null without a scene object named battle; getSpecialCorrection uses it
		// unguarded.
		battleManager bm = null;
		if( GameObject.Find( "battle" ) ){
			bm = GameObject.Find( "battle" ).GetComponent<battleManager>();
		}
		return bm;
	}

	/// <summary>
	/// キャラクターの名前を返す。国名に対応
	/// </summary>
	/// <returns>The name.</returns>
	public string getName(){
		string charname = string.Empty;

		// NPC以外
		if( chartype == 1 ){
			if( nameid == string.Empty || nameid == null ){
				TextAsset tex = Resources.Load( "Data/name" ) as TextAsset;
				NameDataField[] data = JsonMapper.ToObject<NameDataField[]>( tex.text );
				for( int i=0; i<data.Length; i++ ){
					if( sex == "m" && name[0] == data[i].name_male[0] ){
						nameid = data[i].id;
					}else if( sex == "f" && name[0] == data[i].name_female[0] ){
						nameid = data[i].id;
					}
				}
			}
			charname = getGm().getName( nameid , sex )[ getGm().language ];

		// NPC
		}else{
			// NPCs take their name from the catalogue entry with the same id, picked by the
			// current language index.
			charname = getGm().getCharData(id).name[ getGm().language ];
		}

		return charname;
	}

	/// <summary>
	/// 装備品のデータを取得
	/// </summary>
	/// <returns>The equip.</returns>
	public ItemDataField getEquip( int no ){
		ItemDataField data = null;
		// Ids containing NONE or ENEMY are fixed catalogue items; any other id is an owned item
		// looked up in the depot. For example, WEP-NONE resolves through getFindItemData.
		if( equipment[no].IndexOf("NONE") == -1 && equipment[no].IndexOf("ENEMY") == -1 ){
			data = getGm().playData.getFindDepotData( equipment[no] );
		}else{
			data = getGm().getFindItemData( equipment[no] );
		}
		return data;
	}

	/// <summary>
	/// オーブの攻撃値を取得
	/// </summary>
	/// <returns></returns>
	public int[] getOrbAt(){
		// Sums 16 attack orb slots over exactly four equipment slots, so equipment needs at least
		// four entries and no item may return more than 16 values.
		int[] orb = new int[16];
		for( int i=0; i<4; i++ ){
			ItemDataField equip = getEquip( i );
			int[] add_orb = equip.getOrbAt();
			for( int j=0; j<add_orb.Length; j++ ){
				orb[j] += add_orb[j];
			}
		}
		return orb;
	}

	/// <summary>
	/// オーブの防御値を取得
	/// </summary>
	/// <returns></returns>
	public int[] getOrbDf(){
		// Same as getOrbAt, but with 11 defence slots.
		int[] orb = new int[11];
		for( int i=0; i<4; i++ ){
			ItemDataField equip = getEquip( i );
			int[] add_orb = equip.getOrbDf();
			for( int j=0; j<add_orb.Length; j++ ){
				orb[j] += add_orb[j];
			}
		}
		return orb;
	}

	/// <summary>
	/// 物理攻撃力を返す
	/// </summary>
	/// <returns>The at1.</returns>
	/// <param name="mode">0:能力値のみ 1:特性込</param>
	public int getAt1( int mode ){
		// In mode 1 only the strength part is scaled by traits; the weapon attack summed here is
		// added unscaled.
		int at = 0;
		for( int i=0; i<equipment.Length; i++ ){
			at += getEquip( i ).getAt1();
		}
		return at + getStr(mode);
	}

	/// <summary>
	/// 魔術攻撃力を返す
	/// </summary>
	/// <returns>The at2.</returns>
	/// <param name="mode">0:能力値のみ 1:特性込</param>
	public int getAt2( int mode ){
		int at = 0;
		for( int i=0; i<equipment.Length; i++ ){
			at += getEquip( i ).getAt2();
		}
		return at + getItl(mode);
	}

	/// <summary>
	/// 防御力を返す
	/// </summary>
	/// <returns>The df.</returns>
	/// <param name="mode">0:能力値のみ 1:特性込</param>
	public int getDf( int mode ){
		int dp = 0;
		for( int i=0; i<equipment.Length; i++ ){
			dp += getEquip( i ).getDf();
		}

		// mode is not read. Enemy and event characters get a level-based base defence: level 1
		// gives 10, and level 5 gives (int)(10*3.8) = 38.
		if( chartype == 3 || chartype == 4 ){
			dp += (int)(10 * (1.0f + (level-1) * 0.7f));
		}

		return dp;
	}

	/// <summary>
	/// 命中力を返す
	/// </summary>
	/// <returns>The mt.</returns>
	/// <param name="mode">0:能力値のみ 1:特性込</param>
	public int getMt( int mode ){
		// mode is not read; hit comes from equipment only.
		int mt = 0;
		for( int i=0; i<equipment.Length; i++ ){
			mt += getEquip( i ).getMt();
		}
		return mt;
	}

	/// <summary>
	/// 回避力を返す
	/// </summary>
	/// <returns>The av.</returns>
	/// <param name="mode">0:能力値のみ 1:特性込.</param>
	public int getAv( int mode ){
		int av = 0;
		for( int i=0; i<equipment.Length; i++ ){
			av += getEquip( i ).getAv();
		}

		// Player characters add the truncated square root of magic, for example magic 50 adds 7.
		if( chartype == 1 )
			av += (int)Mathf.Sqrt( getSpr(mode) );

		// Doubling comes after the magic bonus, so both parts double, for example 12 becomes 24.
		if( statusup[3] != 0 ){
			av *= 2;
		}

		return av;
	}

	/// <summary>
	/// 特性補正値を返す(%値)
	/// </summary>
	/// <returns></returns>
	private float getSpecialCorrection(){

		gameManager gm = getGm();
		battleManager bm = getBm();

		// Factors multiply: each matching trait applies ×0.8 or ÷0.8 (×1.25), so two boosts give
		// 1.5625 and opposing traits cancel. Non-player characters always get 1.0.
		float correction = 1.0f;

		if( chartype == 1 ){
		
			float spc = 0.8f;

			// Traits 9 and 10 act from battle turn 10 on, while traits 11 and 12 act only before
			// turn 10.
			if( special[9] != 0 )
				if( gm.playData.battleturn >= 10 )	correction *= spc;

			if( special[10] != 0 )
				if( gm.playData.battleturn >= 10 )	correction /= spc;
			
			if( special[11] != 0 )
				if( gm.playData.battleturn < 10 )	correction *= spc;

			if( special[12] != 0 )
				if( gm.playData.battleturn < 10 )	correction /= spc;

			// Applies when the team at index 0 has more than five members.
			if( special[15] != 0 )
				if( bm.getTeamData(0) != null )
					if( bm.getTeamData(0).Length > 5 )	correction /= spc;

			if( special[18] != 0 )
				if( bm.getIsBoss() )	correction /= spc;

			if( special[19] != 0 )
				if( bm.getIsBoss() )	correction *= spc;

			if( special[20] != 0 )
				if( !bm.getIsBoss() )	correction /= spc;

			if( special[21] != 0 )
				if( !bm.getIsBoss() )	correction *= spc;

			// Any non-zero entry in statusdown counts as an ailment.
			if( special[22] != 0 ){
				bool isd = false;
				for( int i=0; i<statusdown.Length; i++ ){
					if( statusdown[i] != 0 ){
						isd = true;
					}
				}
				if( isd )	correction *= spc;
			}

			// Applies only when the team has exactly one member.
			if( special[23] != 0 || special[24] != 0 ){
				CharDataField[] members = bm.getTeamData(0);
				if( members != null && members.Length == 1 ){
					if( special[23] != 0 )	correction /= spc;
					if( special[24] != 0 )	correction *= spc;
				}
			}

			// 他人の影響
			bool fc = false;
			bool tw = false;
			// This call is unconditional, so player characters need the battle object whenever
			// mode 1 is used.
			CharDataField[] party = bm.getTeamData( 0 );
			if( party != null ){
				for( int i=0; i<party.Length; i++ ){
					if( party[i].special[13] != 0 ) fc = true;
					if( special[26] != 0 && id != party[i].id && party[i].job == job) tw = true;
				}
			}
			if( fc )	correction /= spc;
			if( tw )	correction /= spc;

			// 以下戦闘中の特性

			// 後衛連撃
			if( special[33] != 0 )
				if( getBackForward() == 1 )	correction /= spc;

			// 前衛連撃
			if( special[34] != 0 )
				if( getBackForward() == 2 )	correction /= spc;

		}

		return correction;

	}

	/// <summary>
	/// 精神力を返す
	/// </summary>
	/// <returns>The str.</returns>
	public int getStr( int mode ){
		int atr = 0;
		for( int i=0; i<equipment.Length; i++ ){
			atr += getEquip( i ).getStr();
		}
		// Equipment bonus plus base slot 0. The mode 1 cast truncates, for example 30 × 1.25 =
		// 37.5 becomes 37.
		int fin = atr + capa[0];
		if( mode == 1 ){
			fin = (int)( fin * getSpecialCorrection() );
		}
		return fin;
	}

	/// <summary>
	/// 身体力を返す
	/// </summary>
	/// <returns>The dex.</returns>
	public int getDex( int mode ){
		int atr = 0;
		for( int i=0; i<equipment.Length; i++ ){
			atr += getEquip( i ).getDex();
		}
		int fin = atr + capa[1];
		if( mode == 1 ){
			fin = (int)( fin * getSpecialCorrection() );
		}
		return fin;
	}

	/// <summary>
	/// 知力を返す
	/// </summary>
	/// <returns>The itl.</returns>
	public int getItl( int mode ){
		int atr = 0;
		for( int i=0; i<equipment.Length; i++ ){
			atr += getEquip( i ).getItl();
		}
		int fin = atr + capa[2];
		if( mode == 1 ){
			fin = (int)( fin * getSpecialCorrection() );
		}
		return fin;
	}

	/// <summary>
	/// 魔力を返す
	/// </summary>
	/// <returns>The spr.</returns>
	public int getSpr( int mode ){
		int atr = 0;
		for( int i=0; i<equipment.Length; i++ ){
			atr += getEquip( i ).getSpr();
		}
		int fin = atr + capa[3];
		if( mode == 1 ){
			fin = (int)( fin * getSpecialCorrection() );
			// The ailment overrides the scaled value only in mode 1, so mode 0 still shows the
			// normal figure.
			if( statusdown[9] != 0 ){
				fin = 1;
			}
		}
		return fin;
	}

	/// <summary>
	/// 最大HPを返す
	/// </summary>
	/// <returns>The maxhp.</returns>
	public int getMaxhp(){
		// Unlike max SP, max HP takes nothing from equipment.
		return capa[4];
	}

	/// <summary>
	/// 最大SPを返す
	/// </summary>
	/// <returns>The maxhp.</returns>
	public int getMaxsp(){
		int atr = 0;
		for( int i=0; i<equipment.Length; i++ ){
			atr += getEquip( i ).getSp();
		}
		return atr + capa[5];
	}

	/// <summary>
	/// HPを返す
	/// </summary>
	/// <returns>The hp.</returns>
	public int getHp(){
		return hp;
	}

	/// <summary>
	/// SPを返す
	/// </summary>
	/// <returns>The sp.</returns>
	public int getSp(){
		return sp;
	}

	/// <summary>
	/// 最大HPを設定する
	/// </summary>
	/// <returns>The maxhp.</returns>
	/// <param name="num">Number.</param>
	public void setMaxhp( int num ){
		capa[4] = num;
	}

	/// <summary>
	/// 最大SPを設定する
	/// </summary>
	/// <returns>The maxhp.</returns>
	/// <param name="num">Number.</param>
	public void setMaxsp( int num ){
		capa[5] = num;
	}

	/// <summary>
	/// HPを設定する
	/// </summary>
	/// <returns>The hp.</returns>
	/// <param name="num">Number.</param>
	public void setHp( int num ){
		// Only the upper bound is enforced here; a negative argument is stored as is.
		hp = num;
		if( hp > getMaxhp() )		hp = getMaxhp();
	}

	/// <summary>
	/// SPを設定する
	/// </summary>
	/// <returns>The sp.</returns>
	/// <param name="num">Number.</param>
	public void setSp( int num ){
		sp = num;
		// The cap uses getMaxsp, so it includes equipment SP bonuses.
		if( sp > getMaxsp() )		sp = getMaxsp();
	}

	/// <summary>
	/// 最大HPをプラス
	/// </summary>
	/// <param name="num">Number.</param>
	public void incMaxhp( int num ){
		capa[4] += num;
	}

	/// <summary>
	/// 最大SPをプラス
	/// </summary>
	/// <param name="num">Number.</param>
	public void incMaxsp( int num ){
		capa[5] += num;
	}
	
	/// <summary>
	/// HPをプラス
	/// </summary>
	/// <param name="num">Number.</param>
	public void incHp( int num ){
		hp += num;
		if( hp > getMaxhp() )		hp = getMaxhp();
	}
	
	/// <summary>
	/// SPをプラス
	/// </summary>
	/// <param name="num">Number.</param>
	public void incSp( int num ){
		sp += num;
		if( sp > getMaxsp() )		sp = getMaxsp();
	}

	/// <summary>
	/// HPをマイナス
	/// </summary>
	/// <param name="num">Number.</param>
	public void decHp( int num ){
		hp -= num;
		// Only the lower bound is enforced; a negative num raises HP past the maximum.
		if( hp < 0 )	hp = 0;
	}

	/// <summary>
	/// SPをマイナス
	/// </summary>
	/// <param name="num">Number.</param>
	public void decSp( int num ){
		sp -= num;
		if( sp < 0 )	sp = 0;
	}

	/// <summary>
	/// 種族殺し変数を返す
	/// </summary>
	/// <returns>The killer.</returns>
	public int[] getKiller(){
		// statusup 40 to 46 map to killer slots 0 to 6 as 0 or 1 flags.
		int[] killer = new int[7];

		for( int i=0; i<7; i++ ){
			if( statusup[40 + i] != 0 ){
				killer[i] = 1;
			}
		}

		return killer;
	}

	/// <summary>
	/// 種族殺し変数を返す
	/// </summary>
	/// <returns>The killer.</returns>
	public int[] getBookKiller(){
		int[] killer = new int[7];

		for( int i=0; i<equipment.Length; i++ ){
			// The match is on lowercase "book" in the item id. With several matches the last
			// item's array replaces earlier ones rather than adding to them; with none, all seven
			// are 0.
			if( equipment[i].IndexOf("book") > -1 ){
				killer = getEquip( i ).getKiller();
			}
		}

		return killer;
	}
	/// <summary>
	/// 属性変数を返す
	/// </summary>
	/// <returns>The atribute.</returns>
	public int[] getAtribute(){
		// Slot 0 is never raised; statusup 12 to 15 set attribute slots 1 to 4.
		int[] atribute = new int[5];

		// 自身の属性
		if( statusup[12] != 0 ){
			atribute[1] ++;
		}
		if( statusup[13] != 0 ){
			atribute[2] ++;
		}
		if( statusup[14] != 0 ){
			atribute[3] ++;
		}
		if( statusup[15] != 0 ){
			atribute[4] ++;
		}

		return atribute;
	}

	/// <summary>
	/// 属性耐性変数を返す
	/// </summary>
	/// <returns>The atribute.</returns>
	public int[] getResist1(){
		// Works on a copy so the stored base resistances stay unchanged.
		int[] rest = new int[ resist1.Length ];
		resist1.CopyTo( rest , 0 );
		for( int i=0; i<equipment.Length; i++ ){
			int[] att = getEquip( i ).getResistAtribute();
			for( int j=0; j<rest.Length; j++ ){
				// Equipment values add up, and the boosts, ailments and traits below add or
				// subtract, so a slot can go negative. For example, base 0 plus an item's +1 on
				// slot 1 with statusdown[10] set gives 0.
				rest[j] += att[j];
			}
		}

		// 属性耐性上昇
		if( statusup[16] != 0 ){
			rest[1] ++;
		}
		if( statusup[17] != 0 ){
			rest[2] ++;
		}
		if( statusup[18] != 0 ){
			rest[3] ++;
		}
		if( statusup[19] != 0 ){
			rest[4] ++;
		}

		// 属性耐性ダウン
		if( statusdown[10] != 0 )	rest[1] --;
		if( statusdown[11] != 0 )	rest[2] --;

		// 特性補正
		if( special[31] != 0 ){
			rest[1] --;
			rest[2] ++;
		}
		if( special[32] != 0 ){
			rest[1] ++;
			rest[2] --;
		}

		return rest;
	}

	/// <summary>
	/// 状態異常耐性変数を返す
	/// </summary>
	/// <returns>The status.</returns>
	public int[] getResist2(){
		int[] rest = new int[ resist2.Length ];
		resist2.CopyTo( rest , 0 );
		
		// 物品の影響
		for( int i=0; i<equipment.Length; i++ ){
			// Equipment does not add here; each slot keeps the highest value among the base and
			// the items.
			int[] att = getEquip( i ).getResistStatusdown();
			for( int j=0; j<rest.Length; j++ ){
				if( rest[j] < att[j] ) rest[j] = att[j];
			}
		}

		// オールクリアー
		if( statusup[20] != 0 ){
			// Sets every slot from index 1 up to 2, leaving slot 0 untouched.
			for( int j=1; j<rest.Length; j++ )	rest[j] = 2;
		}

		// 特性補正
		if( special[31] != 0 )	rest[11] = 2;
		if( special[32] != 0 )	rest[10] = 2;

		// 属性無効1
		if( special[40] != 0 )
			if( rest[1] == 0 )	rest[1] = 1;

		// 麻痺無効
		if( special[43] != 0 )
			if( rest[8] == 0 )	rest[8] = 1;

		return rest;
	}

	/// <summary>
	/// 前衛に出ているかどうかを返す
	/// </summary>
	/// <returns>The back forward.</returns>
	public int getBackForward(){

		// A back-row character counts as front row (returns 1) when no placed team member stands
		// in the front row. Every other status, including -1 and 0, is returned unchanged.
		int status = battlestatus;

		if( status == 2 ){		// 後衛にいる場合
			foreach( CharDataField c in getGm().playData.getTeamData().Values ){
				if( c != null && c.sortiestatus > -1 && c.battlestatus == 1 ){
					return 2;
				}
			}
			status = 1;
		}

		return status;

	}

	/// <summary>
	/// 歌っているかどうかを返す
	/// </summary>
	/// <returns><c>true</c>, if singing was ised, <c>false</c> otherwise.</returns>
	public bool isSinging(){
		bool aria = false;
		
		// 歌手なら
		if( statusup[36] != 0 || statusup[37] != 0 || statusup[38] != 0 || statusup[39] != 0 ){
			aria = true;
		}

		return aria;
	}

	/// <summary>
	/// 歌をキャンセル
	/// </summary>
	public void cancelSinging(){
		// Only positive entries are cleared, so negative values stay, as in resetStatus.
		for( int i=36; i<40; i++ ){
			if( statusup[i] > 0 ){
				statusup[i] = 0;
			}
		}
	}

	/// <summary>
	/// 歌の重複を返す
	/// </summary>
	/// <returns><c>true</c>, if similar sing was gotten, <c>false</c> otherwise.</returns>
	public int getSingingPower( int no ){
	
		// Returns 0 if no ally (or enemy, for chartype 3 or 4) is singing song no. It returns 1 if
		// only singers without statusup[11] are, and 2 once any singer with statusup[11] is found.
		// The scan includes this character.
		int sim = 0;
		CharDataField[] enemies = null;

		if( chartype == 1 || chartype == 2 ){
			foreach( CharDataField c in getGm().playData.getTeamData().Values ){
				if( c != null && c.sortiestatus > 0 && c.battlestatus > -1 && c.statusup[ no ] != 0 ){
					// Once sim is 2 the else branch keeps it at 2, so several plain singers still
					// give only 1.
					if( c.statusup[11] == 0 && sim < 2 ){
						sim = 1;
					}else{
						sim = 2;
					}
				}
			}

		}
		if( chartype == 3 || chartype == 4 ){
			enemies = getGm().playData.enemydata;
			for( int i=0; i<enemies.Length; i++ ){
				if( enemies[i] != null && enemies[i].battlestatus > -1 && enemies[i].statusup[ no ] != 0 ){
					if( enemies[i].statusup[11] == 0 && sim < 2 ){
						sim = 1;
					}else{
						sim = 2;
					}
				}
			}
		}

		return sim;
	}

	/// <summary>
	/// ヘイトを返す
	/// </summary>
	/// <returns>The hate.</returns>
	public int getHate( int no ){
		// bhate sums slot no over the deployed, conscious team, this character included when
		// deployed. For example, own 3 and team total 10 gives 13 for a singer, and 1000 with
		// statusup[21] in the front row.
		int hatevalue = 0;
		int bhate = 0;
		foreach( CharDataField c in getGm().playData.getTeamData().Values ){
			if( c != null && c.sortiestatus > 0 && c.battlestatus > -1 ){
				bhate += c.hate[ no ];
			}
		}
		hatevalue = hate[ no ];

		// 歌手ならヘイト上乗せ
		if( isSinging() ){
				hatevalue += bhate;
		}

		if( statusup[21] != 0 )
			if( getBackForward() == 1 )
				hatevalue = bhate * 100;

		return hatevalue;
	}

	/// <summary>
	/// 必要経験値を返す
	/// </summary>
	/// <returns>The next exp.</returns>
	public int getNextExp(){
		// Level × 100, times a job multiplier truncated to an int; an engineer at level 5 needs
		// 600.
		int ne = level * 100;
		if( job == "engineer" )		ne = (int)(ne * 1.2f);
		if( job == "architect" )	ne = (int)(ne * 1.3f);
		if( job == "tamer" )		ne = (int)(ne * 1.2f);
		if( job == "savant" )		ne = (int)(ne * 1.3f);
		return ne;
	}

	/// <summary>
	/// 研修に必要な金額を返す
	/// </summary>
	/// <returns>The training cost.</returns>
	public int getTrainingCost(){
		// Costs 5 per missing exp point, so 100 missing costs 500, or 600 with trait 37. If exp
		// already exceeds the need, the result is negative.
		int nt = getNextExp() - exp;
		int pr = nt * 5;

		float corr = 1.0f;
		if( special[37] != 0 ) corr *= 1.2f;
		if( special[38] != 0 ) corr /= 1.2f;

		return (int)( pr * corr );
	}

	/// <summary>
	/// 治療金を返す
	/// </summary>
	/// <returns>The cure cost.</returns>
	public int getCureCost(){
		// Costs 3 per missing HP point, with the same trait 37 and 38 multipliers.
		int nt = getMaxhp() - getHp();
		int pr = nt * 3;

		float corr = 1.0f;
		if( special[37] != 0 ) corr *= 1.2f;
		if( special[38] != 0 ) corr /= 1.2f;
		
		return (int)( pr * corr );
	}

	/// <summary>
	/// 迷宮攻略費用を返す
	/// </summary>
	/// <returns>The cure cost.</returns>
	public int getDungeonCost(){
		int pr = level * 100;

		float corr = 1.0f;
		if( special[37] != 0 ) corr *= 1.2f;
		if( special[38] != 0 ) corr /= 1.2f;
		
		return (int)( pr * corr );
	}

	/// <summary>
	/// レベルアップ
	/// </summary>
	/// <returns><c>true</c>, if level was upped, <c>false</c> otherwise.</returns>
	public bool upLevel(){
		// The old level and a copy of capa are saved first so the level-up display can show the
		// difference.
		bool up = false;
		JobDataField jobdata = getGm().getFindJobData( job );
		oldleve = level;
		oldcapa = new int[capa.Length];
		for( int i=0; i<capa.Length; i++ ) oldcapa[i] = 0 + capa[i];
		isnewskill = false;

		// The loop allows several levels at once. For example, level 1 with 250 exp spends 100 to
		// reach level 2, then stops because 150 is less than 200.
		do{
			if( exp >= getNextExp() ){
				
				exp -= getNextExp();
				level ++ ;
				
				// 能力アップ
				float min_str = 0.8f;
				float max_str = 1.2f;
				
				float min_dex = 0.8f;
				float max_dex = 1.2f;
				
				float min_itl = 0.8f;
				float max_itl = 1.2f;
				
				float min_spr = 0.8f;
				float max_spr = 1.2f;
				
				// 物理天才
				if( special[0] != 0 && age <= 39 ){
					min_str = 1.0f;
					max_str = 1.4f;
					
					min_dex = 1.0f;
					max_dex = 1.4f;

					min_itl = 1.0f;
					max_itl = 1.4f;

					min_spr = 1.0f;
					max_spr = 1.4f;
				}
				
				// 遅咲き
				if( special[1] != 0 && age >= 40 ){
					min_str = 1.0f;
					max_str = 1.4f;
					
					min_dex = 1.0f;
					max_dex = 1.4f;

					min_itl = 1.0f;
					max_itl = 1.4f;

					min_spr = 1.0f;
					max_spr = 1.4f;
				}
				
				// 魔術天才
				if( special[2] != 0 ){
					min_str = 1.0f;
					max_str = 1.4f;

					min_dex = 1.0f;
					max_dex = 1.4f;

					min_itl = 1.0f;
					max_itl = 1.4f;
					
					min_spr = 1.0f;
					max_spr = 1.4f;
				}
				
				// 精神統一
				if( special[3] != 0 ){
					min_str = 1.0f;
					max_str = 1.4f;
				}
				
				// 大雑把
				if( special[4] != 0 ){
					min_str = 0.6f;
					max_str = 1.0f;
				}
				
				// 身体鍛練
				if( special[5] != 0 ){
					min_dex = 1.0f;
					max_dex = 1.4f;
				}
				
				// 集団行動
				if( special[6] != 0 ){
					min_dex = 0.6f;
					max_dex = 1.0f;
				}
				
				// 理解力
				if( special[7] != 0 ){
					min_itl = 1.0f;
					max_itl = 1.4f;
				}
				
				// 集団生活
				if( special[8] != 0 ){
					min_itl = 0.6f;
					max_itl = 1.0f;
				}
				
				// The gain is in [floor(up×min), ceil((up+1)×max)) with the upper bound excluded.
				// For example, up 5 with the defaults gives Random.Range(4, 8), so 4 to 7.
				capa[0] += UnityEngine.Random.Range( Mathf.FloorToInt( jobdata.up[0] * min_str ) , Mathf.CeilToInt( ( jobdata.up[0] + 1) * max_str ) );
				capa[1] += UnityEngine.Random.Range( Mathf.FloorToInt( jobdata.up[1] * min_dex ) , Mathf.CeilToInt( ( jobdata.up[1] + 1) * max_dex ) );
				capa[2] += UnityEngine.Random.Range( Mathf.FloorToInt( jobdata.up[2] * min_itl ) , Mathf.CeilToInt( ( jobdata.up[2] + 1) * max_itl ) );
				capa[3] += UnityEngine.Random.Range( Mathf.FloorToInt( jobdata.up[3] * min_spr ) , Mathf.CeilToInt( ( jobdata.up[3] + 1) * max_spr ) );
				
				// SP is refilled to the new base maximum from capa, without equipment SP.
				capa[5] = capa[2];	// 魔力=知力
				sp = capa[5];		// SP全回復

				// NEW判定
				foreach( SkillDataField s in getGm().getSkillDataBase().Values ){
					// A new skill is flagged when any skill's required level for this job's index
					// equals the new level.
					if( s != null && s.job[ jobdata.no ] == level ){
						isnewskill = true;
					}
				}
				up = true;
			}
			
		} while( exp >= getNextExp() );

		return up;
	}

	/// <summary>
	/// ステータスをクリアする
	/// </summary>
	public void resetStatus(){
		// The sortie slot is emptied before sortiestatus is reset, because it is needed as the
		// index.
		if( sortiestatus > 0 ){
			gameManager gm = getGm();
			gm.playData.sortieteam[ sortiestatus ] = string.Empty;
		}
		sortiestatus = -1;
		battlestatus = 0;
		robot = null;
		revenge = 0;
		perfection = 0;
		// statusdown[0] is cleared whatever its sign; the loops below clear only positive entries.
		statusdown[0] = 0;
		for( int i=0; i<statusup.Length; i++ ){
			if( statusup[i] > 0 ){
				statusup[i] = 0;
			}
		}
		for( int i=0; i<statusdown.Length; i++ ){
			if( statusdown[i] > 0 ){
				statusdown[i] = 0;
			}
		}
		for( int i=0; i<hate.Length; i++ ){
			hate[i] = 0;
		}
	}

	/// <summary>
	/// 装備を外す
	/// </summary>
	public void setDisarm(){
		gameManager gm = getGm();
		for( int i=0; i<equipment.Length; i++ ){
			// Each owned item is marked as no longer equipped before the slots are overwritten;
			// after the overwrite its id would be lost.
			if( equipment[i].IndexOf("NONE") == -1 ){
				gm.playData.getFindDepotData( equipment[i] ).equiper = "-1";
			}
		}
		equipment[0] = "WEP-NONE";
		equipment[1] = "SHIELD-NONE";
		equipment[2] = "ARMOR-NONE";
		equipment[3] = "RING-NONE";
	}

	/// <summary>
	/// キャラクターデータを複製
	/// </summary>
	/// <returns>The clone.</returns>
	public CharDataField clone(){
		// A JSON round trip gives a deep copy whose arrays and nested objects are new, but it
		// carries only the fields LitJson serializes.
		string json = JsonMapper.ToJson( this );
		return JsonMapper.ToObject<CharDataField>( json );
	}

}
