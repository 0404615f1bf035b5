/*
 * Runs one battle scene: it sets up the wall, turret, background, music and enemy visuals, then
 * repeatedly picks who acts next and hands attacks to the skill manager. init prepares everything
 * and starts showTurn, which opens the battle menu once the turn banner has played. Each
 * startBattle call clears the dead, checks for loss or victory, and picks the living combatant
 * with the highest actionsp. It then fills commandchar, targetchar, targetgroup, teamchar and
 * teamgroup. getTargetChar and attack read those fields, so they only make sense after startBattle
 * has set them for the current actor. All persistent battle state lives in gm.playData, and this
 * class reads and writes it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class battleManager : MonoBehaviour {
	private gameManager gm;						// ゲームマネージャー
	private skillManager sm;					// スキルマネージャー
	private uiManager mm;						// UIマネージャー
	/// <summary>
	/// Built by setBattleChar in this order: each sortied living member, then that member's robot,
	/// then turrets, then enemy slots. startBattle later nulls entries whose battlestatus is -1, so
	/// the array can hold gaps.
	/// </summary>
	public CharDataField[] battlechardata;		// バトル参加キャラ
	/// <summary>
	/// Set by startBattle to the chosen actor. Its obj string names the scene object (for example
	/// "enemy3") that the mark and target lookups find.
	/// </summary>
	public CharDataField commandchar;			// コマンド入力キャラ
	public CharDataField targetchar;			// 行動対象キャラ
	/// <summary>
	/// "Enemy" here means the side opposing commandchar: enemies of an ally are the enemy slots,
	/// and enemies of an enemy are the team. teamchar and teamgroup hold commandchar's own side.
	/// </summary>
	public CharDataField[] targetgroup;			// 行動対象キャラ(群)
	public CharDataField teamchar;				// リアクト時対象キャラ
	public CharDataField[] teamgroup;			// リアクト時対象キャラ(群)
	public UseSkillData[] useskill;				// 使用スキルたち
	public bool isShowStatus1;					// ステータス表示フラグ
	public bool isShowStatus2;					// 状態異常表示フラグ
	public bool isReshowStatus;					// 状態再表示フラグ
	public int endcount;						// 各演出の終了カウント
	/// <summary>
	/// Keeps the actionsp value that startBattle cleared when the actor used up its actions.
	/// </summary>
	public int delactionsp;						//入れ替え用
	private GameObject canvasobj;				// キャンバス
	private GameObject actionwindow;			// 行動選択ウィンドウ
	private float turntext_x;					// ターン表示
	private GameObject turntext;				// ターン表示
	
	/*
	 * ［Start］
	 * 初期化はここじゃないよ
	 */
	void Start () {
		
	}

	/*
	 * ［Init］
	 * バトル初期化
	 */
	public void init(string mode) {
		// 必要なスクリプトとかオブジェクトとかを引っ張ってくる
		gm = GameObject.Find ("GameManager").GetComponent<gameManager> ();
		sm = this.GetComponent<skillManager> ();
		mm = GameObject.Find ("UIManager").GetComponent<uiManager> ();
		
		// The canvas stays hidden until showTurn turns it on after its start delay.
		canvasobj = transform.FindChild ("Canvas").gameObject;
		canvasobj.SetActive (false);								// キャンバスは非表示に
		
		isShowStatus1 = false;										// ステータス表示フラグを非表示に
		isShowStatus2 = false;										// 状態異常表示フラグを非表示に
		
		actionwindow = transform.FindChild("Canvas/Action").gameObject;
		actionwindow.SetActive(false);								// 行動選択ウィンドウを非表示に
		
		turntext_x = 0;												// ターン表示
		turntext = transform.FindChild("Canvas/Turn").gameObject;	// ターン表示


		// The wall sprite follows castle level: 1–5 uses wall1, 6–10 uses wall2, and 11 or more
		// uses wall3.
		if (gm.playData.castledata.level < 6) {
			transform.FindChild("wall/image").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Image/town/battle_wall1", typeof(Sprite));
		}
		if (gm.playData.castledata.level > 5 && gm.playData.castledata.level < 11 ) {
			transform.FindChild("wall/image").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Image/town/battle_wall2", typeof(Sprite));
		}
		if (gm.playData.castledata.level > 10) {
			transform.FindChild("wall/image").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Image/town/battle_wall3", typeof(Sprite));
		}
		
		// 砲台データを取得する
		int buildcount = 0;
		// Two passes are made: the first counts "tower" buildings to size towerdata, and the
		// second fills it in the same order.
		for (int i = 0; i < gm.playData.builddata.Length; i++) {
			if (gm.playData.builddata[i] != null) {
				if (gm.playData.builddata[i].id == "tower") {
					buildcount++;
				}
			}
		}
		CharDataTable ct = new CharDataTable();
		if (buildcount > 0) {
			gm.playData.towerdata = new CharDataField[buildcount];		// 砲台分データを作成
			buildcount = 0;
			for (int i = 0; i < gm.playData.builddata.Length; i++) {
				if (gm.playData.builddata[i] != null) {
					if (gm.playData.builddata[i].id == "tower") {
						// Each turret starts as a fresh clone of the same base TOWER data, and its
						// four stats are then multiplied by that building's level. For example, a
						// base HP of 100 on a level 3 tower becomes 300.
						gm.playData.towerdata[buildcount] = ct.getEnemydata("TOWER", 1, 2).clone();		// 砲台データ
						gm.playData.towerdata[buildcount].obj = "wall";
						gm.playData.towerdata[buildcount].capa[0] = gm.playData.towerdata[buildcount].capa[0] * gm.playData.builddata[i].level;		// HP
						gm.playData.towerdata[buildcount].capa[1] = gm.playData.towerdata[buildcount].capa[1] * gm.playData.builddata[i].level;		// STR
						gm.playData.towerdata[buildcount].capa[2] = gm.playData.towerdata[buildcount].capa[2] * gm.playData.builddata[i].level;		// INT
						gm.playData.towerdata[buildcount].capa[3] = gm.playData.towerdata[buildcount].capa[3] * gm.playData.builddata[i].level;		// ITL
						buildcount++;
					}
				}
			}
		} else {
			// A null towerdata means there are no turrets, and setBattleChar skips it.
			gm.playData.towerdata = null;
		}
		
		// 戦闘時のBGM
		playBattlesound();
		
		// 背景変更
		if (gm.playData.enemydata [0] != null && gm.playData.enemydata [0].biome [5] != 0) {
			transform.FindChild ("battleback").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Image/background/battleback2", typeof(Sprite));
		} else if (gm.playData.enemydata [0] != null && gm.playData.enemydata [0].biome [4] != 0) {
			transform.FindChild ("battleback").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Image/background/battleback3", typeof(Sprite));
		} else if (gm.playData.enemydata [0] != null && gm.playData.enemydata [0].getResist1 () [1] != 1 && gm.playData.enemydata [0].getResist1 () [2] == 1) {
			transform.FindChild ("battleback").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Image/background/battleback1", typeof(Sprite));
		} else {
			transform.FindChild ("battleback").GetComponent<SpriteRenderer> ().sprite = (Sprite)Resources.Load ("Image/background/battleback0", typeof(Sprite));
			if (gm.playData.bossmode == 3) {
				transform.FindChild ("battleback2").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			}
		}
		
		// エフェクト
		showWall ();
		showTeam ();
		// showEnemy runs as a coroutine alongside showTurn, so the enemy reveal and the turn
		// banner delay overlap.
		StartCoroutine (showEnemy (mode));
		
		// ターンの表示
		if (mode == "totown") {
			int enecount = 0;
			for (int i = 0; i < gm.playData.enemydata.Length; i++) {
				if (gm.playData.enemydata [i] != null) {
					enecount++;
				}
			}
			// The banner waits until after the staggered enemy reveal. With 4 enemies it waits 0.3
			// * 4 + 5 = 6.2 seconds.
			StartCoroutine (showTurn (0.3f * enecount + 5));
		} else {
			StartCoroutine (showTurn (2.0f));
		}
	}

	/*
	 * ［showTurn］
	 * ターンの表示
	 */
	public IEnumerator showTurn(float starttime) {
		playBattlesound ();
		yield return new WaitForSeconds(starttime);
		canvasobj.SetActive (true);												// キャンバスは表示する
		// All five Text children get the same "turn number + suffix" string.
		for (int i=0; i<5; i++) {
			turntext.transform.FindChild("Text"+i).GetComponent<Text>().text = gm.playData.battleturn + gm.getTextData ("theturn");	// ターン表示
		}
		turntext.GetComponent<RectTransform> ().anchoredPosition = new Vector3(480, 0, 0);
		Animator anime = turntext.GetComponent<Animator>();	// ターン表示アニメ
		// Disabling and then re-enabling the Animator makes the banner animation replay from its
		// start on every turn.
		anime.enabled = false;
		anime.enabled = true;
		yield return new WaitForSeconds(1.5f);
		gm.SendMessage ("playSE", "commandteam");
		// The battle menu only appears after the 1.5-second banner, so input cannot start while
		// the banner is still sliding.
		mm.menubattle.GetComponent<menubattle>().init();		// メニューはコマンド選択を表示
	}

	/*
	 * ［showSuccess］
	 * 戦っている的が誰もいないよ
	 * 勝利演出を出してボスを倒しましたへ
	 */
	private IEnumerator showSuccess() {
		yield return new WaitForSeconds(3.0f);
		// The ending prefab replaces the result dialog at fame 40, or at fame 20 when difficulty
		// is 0.
		if (gm.playData.fame == 40 || (gm.playData.fame == 20 && gm.playData.difficulty == 0)) {
			gm.instancePrefab ("ending");	// 終わり用のプレハブ
		} else {
			mm.dialogbattleresult.GetComponent<dialogbattleresult>().init("win");		// ダイアログ表示
		}
	}
	
	/*
	 * ［showLose］
	 * 城が消し飛んだ
	 */
	private IEnumerator showLose() {
		yield return new WaitForSeconds(1.0f);
		mm.dialogbattleresult.GetComponent<dialogbattleresult>().init("lose");			// ダイアログ表示
	}

	/*
	 * ［Update］
	 * 毎フレームの処理
	 */
	void Update () {
	}

	/*
	 * ［getIsCastle］
	 * 城守りフラグを返す
	 */
	public bool getIsCastle() {
		// Returns true when no team member is both sortied and alive. Enemies then aim at the
		// castle instead of a character.
		bool isCastle = true;
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {	
				isCastle = false;	// 戦闘参加者が居たら城守りフラグを落とす
			}
		}
		return isCastle;
	}
	
	/*
	 * ［getIsBoss］
	 * ボス敵が生きているか判定
	 */
	public bool getIsBoss() {
		// Only slots 1 and above are checked. The method returns true whenever no escort is alive,
		// even if slot 0 is empty or dead.
		bool isBoss = true;
		for (int i=1; i<gm.playData.enemydata.Length; i++) {	// 1から始める(0はボス敵)
			if (gm.playData.enemydata[i] != null && gm.playData.enemydata[i].battlestatus > -1)  {
				isBoss = false;		// ボス敵以外が生きていたらfalse
			}
		}
		return isBoss;
	}
	
	/*
	 * ［getTeamData］
	 * 生きているチームキャラを渡す
	 */
	public CharDataField[] getTeamData(int mode) {
		// Counts first to size the array, then fills it in the same iteration order. With mode 1,
		// each living robot is placed right after its owner. The method returns null when nobody
		// qualifies, not an empty array.
		CharDataField[] teamgroup = null;
		int teamnum = 0;		// 人数確認
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {	// 出撃していて生きている
				teamnum++;
				if (mode == 1 && chardata.robot != null  && chardata.robot.battlestatus > -1) {
					teamnum++;		// ロボットが要求されてたら +1
				}
			}
		}
		if (teamnum > 0) {
			teamgroup = new CharDataField[teamnum];
			teamnum = 0;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {			// 出撃していて生きている
					teamgroup[teamnum] = chardata;	// 配列に突っ込む
					teamnum++;
					if (mode == 1 && chardata.robot != null && chardata.robot.battlestatus > -1) {
						teamgroup[teamnum] = chardata.robot;		// ロボットが要求されてたら配列に突っ込む
						teamnum++;
					}
				}
			}
		}
		return teamgroup;
	}
	
	/*
	 * ［getEnemyData］
	 * 生きているエネミーを渡す
	 */
	public CharDataField[] getEnemyData() {
		CharDataField[] enemygroup = null;
		// While any escort in slots 1 and above lives, the boss in slot 0 is left out of the group
		// and cannot be targeted. Once the escorts are gone, slot 0 is returned alone.
		if (getIsBoss()) {
			enemygroup = new CharDataField[1];
			enemygroup[0] = gm.playData.enemydata[0];
			return enemygroup;
		}
		int enemynum = 0;
		for (int i=1; i<gm.playData.enemydata.Length; i++) {	// 1から始まる(0はボス枠)
			if (gm.playData.enemydata[i] != null && gm.playData.enemydata[i].battlestatus > -1)  {
				enemynum++;
			}
		}
		enemygroup = new CharDataField[enemynum];
		enemynum = 0;
		for (int i=1; i<gm.playData.enemydata.Length; i++) {	// 上とおんなじ
			if (gm.playData.enemydata[i] != null && gm.playData.enemydata[i].battlestatus > -1)  {
				enemygroup[enemynum] = gm.playData.enemydata[i];	// とっとと配列に突っ込む
				enemynum++;
			}
		}
		return enemygroup;
	}

	/*
	 * ［getTeamEnemyData］
	 * 味方と敵をくっつけた生存群を返す
	 */
	public CharDataField[] getTeamEnemyData() {
		CharDataField[] teamgroup = getTeamData (1);			// 味方
		CharDataField[] enemygroup = getEnemyData ();			// 敵
		// Allies, including robots, come first and enemies follow, so the indices of the two sides
		// never interleave.
		CharDataField[] unitgroup = new CharDataField[teamgroup.Length+enemygroup.Length];
		int unitnum = 0;
		for (int i=0; i<teamgroup.Length;i++) {
			unitgroup[unitnum] = teamgroup[i];	// とっとと配列に突っ込む
			unitnum++;
		}
		for (int j=0; j<enemygroup.Length;j++) {
			unitgroup[unitnum] = enemygroup[j];	// とっとと配列に突っ込む
			unitnum++;
		}
		return unitgroup;
	}

	/*
	 * ［getActionWindow］
	 * 行動選択ウィンドウとか使う
	 */
	public GameObject getActionWindow(bool isshow) {
		if (isshow) {
			actionwindow.SetActive (true);		// 行動選択ウィンドウは表示する
		} else {
			actionwindow.SetActive (false);		// 行動選択ウィンドウは非表示にする
		}
		return actionwindow;
	}
	
	/*
	 * ［showWall］
	 * 城表示したり
	 */
	public void showWall() {
		// Writes the castle HP as "current / max" into the wall panel text.
		transform.FindChild("Canvas/Panel/WallHp/Text").gameObject.GetComponent<Text>().text = gm.playData.castledata.getHp()+" / "+gm.playData.castledata.getMaxhp();
	}
	
	/*
	 * ［showTeam］
	 * 味方表示したり
	 */
	public void showTeam() {
		for (int i = 0; i<gm.playData.sortieteam.Length; i++) {
			// Starts one refresh coroutine per sortie slot and looks up objects named team0, team1
			// and so on.
			StartCoroutine(GameObject.Find("team"+i).GetComponent<effectTeam>().showCharChip());	// 出撃スロットの更新
		}
	}
	
	/*
	 * ［showEnemy］
	 * エネミー出現演出したり
	 */
	public IEnumerator showEnemy(string mode) {
		// Visits slots 1 to 5 and then the boss slot 0 last, so in "totown" mode the boss appears
		// after its escorts.
		for (int i = 1; i<7; i++) {
			int no;
			if (i == 6) {
				no = 0;
			} else {
				no = i;
			}
			GameObject obj = transform.FindChild("enemy"+no).gameObject;
			if (gm.playData.enemydata[no] != null && gm.playData.enemydata[no].battlestatus > -1) {
				// A chartype 3 enemy gets an 80x80 hit box only while it is the last one left.
				// Otherwise its box is zero-sized.
				if (gm.playData.enemydata[no].chartype == 3) {
					if (getIsBoss()) {
						obj.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
					} else {
						obj.GetComponent<BoxCollider2D>().size = new Vector2(0, 0);
					}
				}

				if (gm.playData.enemydata[no].chartype == 4) {
					obj.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
				}

				// The first LASTBOSS1 form (bossmode 0) sits at y 248. Later forms sit at y 38.
				// Both use a 300x200 box raised by 50, and the box collapses while escorts live.
				// The status icon is moved 80 left and 100 up.
				if (gm.playData.enemydata[no].id == "LASTBOSS1" && gm.playData.bossmode == 0) {
					obj.transform.position = new Vector3(0, 248, 0);
					obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, 50);
					obj.GetComponent<BoxCollider2D>().size = new Vector2(300, 200);
					if (!getIsBoss()) {
						obj.GetComponent<BoxCollider2D>().size = new Vector2(0, 0);
					}
					Vector3 iconpos = obj.transform.FindChild("Canvas/Status").GetComponent<RectTransform>().anchoredPosition;
					iconpos.x -= 80;
					iconpos.y += 100;
					obj.transform.FindChild("Canvas/Status").GetComponent<RectTransform>().anchoredPosition = iconpos;
				} else if (gm.playData.enemydata[no].id == "LASTBOSS1" || gm.playData.enemydata[no].id == "LASTBOSS2") {
					if (gm.playData.bossmode != 0) {
						obj.transform.position = new Vector3(0, 38, 0);
						obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, 50);
						obj.GetComponent<BoxCollider2D>().size = new Vector2(300, 200);
						if (!getIsBoss()) {
							obj.GetComponent<BoxCollider2D>().size = new Vector2(0, 0);
						}
						Vector3 iconpos = obj.transform.FindChild("Canvas/Status").GetComponent<RectTransform>().anchoredPosition;
						iconpos.x -= 80;
						iconpos.y += 100;
						obj.transform.FindChild("Canvas/Status").GetComponent<RectTransform>().anchoredPosition = iconpos;
					}
				}
				if (gm.playData.enemydata[no].id == "EGG1") {
					obj.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
				}
				if (gm.playData.enemydata[no].id == "EGG2") {
					Vector3 posegg = obj.transform.position;
					posegg.y = 59;
					obj.transform.position = posegg;
					obj.GetComponent<BoxCollider2D>().size = new Vector2(80, 120);
				}
				
				// 画像のサイズ調整
				Vector3 scale = obj.transform.localScale;
				// size is a percentage, so a size of 150 gives a scale of 1.5 on both axes.
				scale.x = gm.playData.enemydata[no].size * 0.01f;
				scale.y = gm.playData.enemydata[no].size * 0.01f;
				obj.transform.localScale = scale;
				
				// 画像変えたり、出現に合わせてマークの枠追加
				Texture2D image = (Texture2D)Resources.Load("Image/enemy/"+gm.playData.enemydata[no].image, typeof(Texture2D));
				obj.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Image/enemy/"+gm.playData.enemydata[no].image, typeof(Sprite));
				gm.playData.enemydata[no].obj = "enemy"+no;
				// In "totown" mode the sprite starts fully transparent, and the later "show"
				// message brings it in.
				if (mode == "totown") {
					Color objcolor = obj.GetComponent<SpriteRenderer>().color;
					objcolor.a = 0;
					obj.GetComponent<SpriteRenderer>().color = objcolor;
				}
				Vector3 pos = obj.transform.FindChild ("commandmark").gameObject.transform.position;
				// The command mark sits 16 above the top of the sprite, capped at 149. For
				// example, an object at y 0 with a 200-pixel-high image would put it at 116. The
				// arrow uses the same formula capped at 114, so the same image gives 114. EGG2
				// pins the mark at 110.
				pos.y = obj.transform.position.y + image.height / 2f + 16;
				if (pos.y > 149) pos.y = 149;
				if (gm.playData.enemydata[no].id == "EGG2") {
					pos.y = 110;
				}
				obj.transform.FindChild ("commandmark").gameObject.transform.position = pos;
				pos = obj.transform.FindChild ("arrow").gameObject.transform.position;
				pos.y = obj.transform.position.y + image.height / 2f + 16;
				if (pos.y > 114) pos.y = 114;
				obj.transform.FindChild ("arrow").gameObject.transform.position = pos;
				// In "totown" mode each escort waits 0.8 seconds and the boss waits 1.5 seconds
				// before its "show" message. Other modes place all enemies in the same frame.
				if (mode == "totown") {
					if (no == 0) {
						yield return new WaitForSeconds(1.0f);
					} else {
						yield return new WaitForSeconds(0.3f);
					}
					yield return new WaitForSeconds(0.5f);
					obj.SendMessage("show");
				}
			} else {
				// Empty or dead slots get a zero-sized collider.
				obj.GetComponent<BoxCollider2D>().size = new Vector2(0, 0);
			}
		}
	}

	/*
	 * ［showCommandChar］
	 * コマンドキャラを表示
	 */
	private void showCommandChar() {
		// Only alpha is changed, so the mark keeps its tint and just becomes visible.
		Color paint = GameObject.Find(commandchar.obj).transform.FindChild("commandmark").gameObject.GetComponent<SpriteRenderer>().color;
		paint.a = 1;
		GameObject.Find(commandchar.obj).transform.FindChild("commandmark").gameObject.GetComponent<SpriteRenderer>().color = paint;
	}

	/*
	 * ［hideCommandChar］
	 * コマンドキャラを非表示
	 */
	private void hideCommandChar() {
		// Clears the command mark on every non-null combatant, because startBattle does not know
		// who acted last.
		for (int i = 0; i < battlechardata.Length; i++) {
			if (battlechardata[i] != null) {
				Color paint = GameObject.Find(battlechardata[i].obj).transform.FindChild("commandmark").gameObject.GetComponent<SpriteRenderer>().color;
				paint.a = 0;
				GameObject.Find(battlechardata[i].obj).transform.FindChild("commandmark").gameObject.GetComponent<SpriteRenderer>().color = paint;
			}
		}
	}

	/*
	 * ［showTargetTeam］
	 * 対象の矢印を味方に表示
	 */
	private void showTargetTeam() {
		// Shows the arrows of living sortied members. Robots are not included because only team
		// data is walked.
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.battlestatus > -1 && chardata.sortiestatus > -1) {	// 出撃していて生きてる
				Color paint = transform.FindChild(chardata.obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color;
				paint.a = 1;
				transform.FindChild(chardata.obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color = paint;
			}
		}
	}

	/*
	 * ［hideTargetTeam］
	 * 対象の矢印を消す（味方）
	 */
	private void hideTargetTeam() {
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.sortiestatus > -1) {	// 出撃していて生きてる
				Color paint = transform.FindChild(chardata.obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color;
				paint.a = 0;
				transform.FindChild(chardata.obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color = paint;
			}
		}
	}

	/*
	 * ［showTargetEnemy］
	 * 対象の矢印を敵に表示
	 */
	private void showTargetEnemy() {
		// When only the boss remains, its arrow is shown too. Slots 1 and above are then handled
		// by the loop for whoever is alive.
		if (getIsBoss()) {	// ボス敵がいたらボス敵のみ表示
			Color paint = transform.FindChild(gm.playData.enemydata[0].obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color;
			paint.a = 1;
			transform.FindChild("enemy0/arrow").gameObject.GetComponent<SpriteRenderer>().color = paint;
		}
		for (int i=1; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null && gm.playData.enemydata[i].battlestatus > -1)  {
				Color paint = transform.FindChild(gm.playData.enemydata[i].obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color;
				paint.a = 1;
				transform.FindChild(gm.playData.enemydata[i].obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color = paint;
			}
		}
	}

	/*
	 * ［hideTargetEnemy］
	 * 対象の矢印を消す（敵）
	 */
	private void hideTargetEnemy() {
		// Hides the arrows of every non-null slot, whether alive or dead.
		for (int i=0; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null)  {
				Color paint = transform.FindChild(gm.playData.enemydata[i].obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color;
				paint.a = 0;
				transform.FindChild(gm.playData.enemydata[i].obj+"/arrow").gameObject.GetComponent<SpriteRenderer>().color = paint;
			}
		}
	}

	/*
	 * ［showSortieMark］
	 * 出撃マークを表示
	 */
	private void showSortieMark() {
		// Always touches six sortie slots, team0 through team5.
		for (int i=0; i<6; i++) {
			GameObject mark = transform.FindChild("team"+i+"/selectmark").gameObject;
			Color paint = mark.GetComponent<SpriteRenderer>().color;
			paint.a = 1;
			mark.GetComponent<SpriteRenderer>().color = paint;
		}
	}

	/*
	 * ［hideSortieMark］
	 * 出撃マークを消す
	 */
	private void hideSortieMark() {
		for (int i=0; i<6; i++) {
			GameObject mark = transform.FindChild("team"+i+"/selectmark").gameObject;
			Color paint = mark.GetComponent<SpriteRenderer>().color;
			paint.a = 0;
			mark.GetComponent<SpriteRenderer>().color = paint;
		}
	}
	
	/*
	 * ［showStatusInfo］
	 * ステータス情報を表示
	 */
	public void showStatusInfo() {
		// Starts the status info effect on all six sortie slots.
		for (int i=0; i<6; i++) {
			transform.FindChild("team"+i).GetComponent<effectTeam>().startStatusInfo();
		}
	}

	/*
	 * ［setBattleChar］
	 * バトルキャラデータを作成
	 */
	private void setBattleChar() {
		// Counts first to size battlechardata exactly. A robot is counted whenever it exists,
		// whatever its own battlestatus. Enemy slots are counted when non-null, alive or not.
		int charnum = 0;					// 格納数取得
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {	// 出撃していて生きてる
				charnum++;
				if (chardata.robot != null) {
					charnum++;
				}
			}
		}
		if (gm.playData.towerdata != null) {
			for (int i = 0; i < gm.playData.towerdata.Length; i++) {
				if (gm.playData.towerdata[i] != null) {
					charnum++;
				}
			}
		}
		for (int i=0; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null)  {
				charnum++;
			}
		}
		battlechardata = new CharDataField[charnum];	// 格納数で配列作成
		
		charnum = 0;		//キャラを突っ込む
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {	// 出撃していて生きてる
				battlechardata[charnum] = chardata;
				charnum++;
				if (chardata.robot != null) {
					battlechardata[charnum] = chardata.robot;
					charnum++;
				}
			}
		}
		if (gm.playData.towerdata != null) {
			for (int i = 0; i < gm.playData.towerdata.Length; i++) {
				if (gm.playData.towerdata[i] != null) {
					battlechardata[charnum] = gm.playData.towerdata[i];
					charnum++;
				}
			}
		}
		for (int i=0; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null)  {
				battlechardata[charnum] = gm.playData.enemydata[i];
				charnum++;
			}
		}
		
		// Sets each combatant's action count to actionnum and gives it a random starting actionsp
		// between 1 and its SPR bound. special[35] replaces the roll with ten times that bound.
		// startBattle uses actionsp as the order key.
		for (int i=0; i<battlechardata.Length; i++) {
			if (battlechardata[i] != null) {
				battlechardata[i].actionnp = battlechardata[i].actionnum;
				battlechardata[i].actionsp = Random.Range(1, battlechardata[i].getSpr(1));
				if (battlechardata[i].special[35] != 0) {
					battlechardata[i].actionsp = battlechardata[i].getSpr(1) * 10;
				}
			}
		}
	}
	
	/*
	 * ［startBattle］
	 * バトル開始、行動順決めたりとか
	 */
	public void startBattle() {
		// Runs once per action. Each call refreshes the visuals, resolves deaths, checks loss
		// before victory, and then either ends the turn or starts the next actor.
		gm.isSaved = true;		// セーブ可能フラグ
		// エフェクト
		showWall ();
		StartCoroutine (showEnemy (string.Empty));
		
		actionwindow.SetActive (false);
		hideCommandChar ();					// コマンドキャラを非表示
		commandchar = null;					// コマンドキャラを空に
		
		// Members at 0 HP stay at 1 while the undead-team flag is set. Otherwise they lose their
		// sortie slot and are marked out of battle, and their robot's HP is zeroed. A dead robot
		// is unlinked from its owner.
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if (chardata != null && chardata.sortiestatus > -1 && chardata.battlestatus > -1) {	// 出撃していて生きてる
				if (chardata.getHp () < 1 && gm.isUndeadteam) {
					chardata.setHp (1);
				}
				if (chardata.getHp() < 1) {
					gm.playData.sortieteam[chardata.sortiestatus] = string.Empty;	// 出撃リストから抜かす
					chardata.setHp (0);
					chardata.resetStatus ();
					chardata.sortiestatus = -1;
					chardata.battlestatus = -1;
					chardata.statusdown[0] = -1;
					if (chardata.robot != null) {
						chardata.robot.setHp (0);
					}
				}
				if (chardata.robot != null && chardata.robot.getHp() < 1) {
					chardata.robot.battlestatus = -1;
					chardata.robot = null;
				}
			}
		}
		// Enemies at 0 HP are kept at 1 while the undead-enemy flag is set. A defeated enemy then
		// takes one of three paths: transform, hatch, or award gold and exp before being removed.
		for (int i=0; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null) {
				if (gm.playData.enemydata[i].getHp () < 1 && gm.isUndeadenemy) {
					gm.playData.enemydata[i].setHp (1);
				}
				if (gm.playData.enemydata[i].battlestatus > -1 && gm.playData.enemydata[i].getHp() < 1) {
					// LASTBOSS1 is taken out of the battle and replaced in place by a fresh LASTBOSS2
					// clone without awarding gold or exp.
					if (gm.playData.enemydata[i].id == "LASTBOSS1") {
						// 第一形態がやられたので第２形態に移行
						gm.playData.enemydata[i].setHp(0);
						gm.playData.enemydata[i].resetStatus ();
						gm.playData.enemydata[i].statusdown[0] = -1;
						gm.playData.enemydata[i].battlestatus = -1;
						CharDataTable ct = new CharDataTable();
						// The replacement is a new clone in the same slot, built from the current
						// fame and difficulty. obj is set again so the existing enemy object and
						// its marks stay linked.
						gm.playData.enemydata[i] = ct.getEnemydata("LASTBOSS2", gm.playData.fame, gm.playData.difficulty).clone();
						gm.playData.enemydata[i].obj = "enemy"+i;
						transform.FindChild (gm.playData.enemydata[i].obj).gameObject.GetComponent<effectEnemy> ().changeboss ();
					} else if (gm.playData.enemydata[i].id == "EGG1") {
						// 卵の第１形態
						gm.playData.enemydata[i].setHp(0);
						gm.playData.enemydata[i].resetStatus ();
						gm.playData.enemydata[i].statusdown[0] = -1;
						gm.playData.enemydata[i].battlestatus = -1;
						gm.playData.enemydata[i] = null;
						CharDataTable ct = new CharDataTable();
						gm.playData.enemydata[i] = ct.getEnemydata("EGG2", gm.playData.fame, gm.playData.difficulty).clone();
						gm.playData.enemydata[i].obj = "enemy"+i;
						// EGG2 goes through change with its new data, while LASTBOSS2 uses
						// changeboss.
						transform.FindChild (gm.playData.enemydata[i].obj).gameObject.GetComponent<effectEnemy> ().change (gm.playData.enemydata[i]);
					} else {
						gm.playData.raidgold += gm.playData.enemydata[i].gold;
						gm.playData.raidexp += gm.playData.enemydata[i].exp;
						transform.FindChild(gm.playData.enemydata[i].obj).gameObject.GetComponent<effectEnemy>().lose();	// 消滅演出
						gm.playData.enemydata[i].setHp(0);
						gm.playData.enemydata[i].resetStatus ();
						gm.playData.enemydata[i].statusdown[0] = -1;
						gm.playData.enemydata[i].battlestatus = -1;
						gm.playData.enemydata[i] = null;
					}
				}
			}
		}
		// Runs once, when bossmode is still 0 and no escort is left alive. At fame 40 it moves to
		// bossmode 2 and drops the boss visual. Otherwise it moves to bossmode 1. The music is
		// then re-picked.
		if (gm.playData.bossmode == 0 && getIsBoss()) {
			// ボスを倒す演出
			if (gm.playData.fame == 40) {
				gm.playData.bossmode = 2;
				transform.FindChild("enemy0").gameObject.GetComponent<effectEnemy>().drop();	// 消滅演出
			} else {
				gm.playData.bossmode = 1;
			}
			playBattlesound ();
			for (int i=0; i<battlechardata.Length; i++) {
				if (battlechardata[i] != null && battlechardata[i].battlestatus > -1) {
					// Zeroing every actionsp means the selection below finds no actor, so this
					// call goes straight to turn end.
					battlechardata[i].actionsp = 0;		// 誰でもいいので勝利演出飛ばしを通す
				}
			}
		}

		// The castle is checked before enemies. A broken wall ends the battle as a loss even if
		// the last enemy fell in the same step, unless the unbreakable-wall flag holds it at 1 HP.
		if (gm.playData.castledata.getHp () < 1) {
			if (gm.isUndbrokenwall) {
				gm.playData.castledata.setHp (1);
			} else {
				StartCoroutine (showLose ());
				return;
			}
		}
		
		// Victory requires every enemy slot, the boss included, to be empty or dead.
		bool fin = true;
		for (int i=0; i<gm.playData.enemydata.Length; i++) {
			if (gm.playData.enemydata[i] != null && gm.playData.enemydata[i].battlestatus > -1)  {
				fin = false;
			}
		}
		if (fin) {
			StartCoroutine (showSuccess ());
			return;
		}
		
		// Pruning here stops dead combatants from being picked. Their slots stay as nulls, so the
		// array length does not change.
		for (int i=0; i<battlechardata.Length; i++) {
			if (battlechardata[i] != null && battlechardata[i].battlestatus == -1) {
				battlechardata[i] = null;		// バトルには参加しない
			}
		}
		
		// Picks the highest actionsp, and on a tie the earlier entry in battlechardata wins. A
		// combatant whose actionsp is 0 has finished for this turn. For example, actionsp values
		// of 0, 7, 12 and 12 pick the third entry.
		for (int i=0; i<battlechardata.Length; i++) {
			if (battlechardata[i] != null && battlechardata[i].battlestatus > -1) {
				if (commandchar == null && battlechardata[i].actionsp != 0) {
					commandchar = battlechardata[i];													// 一番手のみの処理
				} else if (commandchar != null && commandchar.actionsp < battlechardata[i].actionsp) {
					commandchar = battlechardata[i];													// 一番手のみの処理
				}
			}
		}

		// With nobody left to act, the turn ends. The turn number goes up, and characters in the
		// town, neither sortied nor on an expedition, recover.
		if (commandchar == null) {
			// 戻し
			gm.playData.battleturn++;	// 戦闘ターンを+1
			// キャラが全員行動したのでステータスとかを割り振る
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.sortiestatus != -1) {
					chardata.sortienum++;
				}
				// Resting characters drop their buffs, count their debuffs down by one, and lose
				// any robot. They are healed only when a hospital exists.
				if (chardata != null && chardata.sortiestatus == -1 && chardata.dungeonstatus == -1) {	// 出撃していない、遠征していないキャラの処理
					for (int j=0; j<chardata.statusup.Length; j++) {
						if (chardata.statusup[j] > 0) {
							chardata.statusup[j] = 0;
						}
					}
					for (int j=0; j<chardata.statusdown.Length; j++) {
						if (chardata.statusdown[j] > 0) {
							chardata.statusdown[j]--;
						}
					}
					chardata.robot = null;
					if (gm.playData.getTotalBuildLevel("hospital") > 0) {
						// Hospital level 3 gives healrate 1.2. special[28] doubles it and
						// special[29] halves it. A living rester heals 0.8–1.2 × STR × rate. A
						// downed one heals 0.4–0.6 × STR × rate and returns to battlestatus 0 only
						// when it reaches full HP.
						float healrate =  1.0f + 0.1f * (gm.playData.getTotalBuildLevel("hospital") - 1);	// 回復倍率を取得
						if (chardata.special[28] != 0) {
							healrate *= 2;
						}
						if (chardata.special[29] != 0) {
							healrate /= 2;
						}
						if (chardata.battlestatus > -1) {
							chardata.incHp((int)Random.Range(chardata.getStr(1) * 0.8f * healrate, chardata.getStr(1) * 1.2f * healrate));
						} else {
							chardata.incHp((int)Random.Range(chardata.getStr(1) * 0.4f * healrate, chardata.getStr(1) * 0.6f * healrate));
							if (chardata.getHp() == chardata.getMaxhp()) {
								chardata.statusdown[0] = 0;
								chardata.battlestatus = 0;
							}
						}
					}
					// SP recovery is a random amount based on ITL and never less than 1.
					int rand = (int)Random.Range(chardata.getItl(1) * 0.08f, chardata.getItl(1) * 0.012f);
					if (rand < 1) {
						rand = 1;
					}
					chardata.incSp(rand);
					chardata.perfection = 0;
				}
			}
			// No new turn banner is shown in bossmode 2.
			if (gm.playData.bossmode != 2) {
				StartCoroutine (showTurn (1f));
			}
		} else {
			// After the decrement, actions end only when actionnp + riseat is 0 or less. For
			// example, with actionnp 1 and riseat 0, it drops to 0 and actionsp is cleared. With
			// riseat 1, 0 + 1 is 1, so the character stays eligible and ends only when actionnp
			// reaches -1.
			commandchar.actionnp--;		// 行動回数を-1しとこ
			int riseat = 0;
			if (commandchar.getOrbDf ()[9] > 0 || commandchar.statusup[32] != 0) {
				// 素早い演舞持ち、連鎖リアクト中は行動１回で行動終了となる
				riseat = 1;
			}
			if (commandchar.actionnp+riseat <= 0) {
				delactionsp = commandchar.actionsp;
				commandchar.actionsp = 0;
			}
			if (commandchar.chartype == 1) {
				gm.SendMessage ("playSE", "commandteam");
			}
			// chartype 0, 1 and 2 act against the enemy slots with the team as their own side, and
			// a random target is preset. chartype 1 leaves teamchar untouched. chartype 3 and
			// above act against the team, including robots.
			if (commandchar.chartype == 0) {
				// エネミー行動
				targetgroup = getEnemyData ();
				teamgroup = getTeamData(0);
				targetchar = targetgroup[Random.Range(0, targetgroup.Length)];
				if (teamgroup != null) {
					teamchar = teamgroup[Random.Range(0, teamgroup.Length)];
				}
			} else if (commandchar.chartype == 1) {
				// 味方リアクト
				targetgroup = getEnemyData ();
				teamgroup = getTeamData(0);
				targetchar = targetgroup[Random.Range(0, targetgroup.Length)];
			} else if (commandchar.chartype == 2) {
				// ボスリアクト
				targetgroup = getEnemyData ();
				teamgroup = getTeamData(0);
				targetchar = targetgroup[Random.Range(0, targetgroup.Length)];
				if (teamgroup != null) {
					teamchar = teamgroup[Random.Range(0, teamgroup.Length)];
				}
			} else if (commandchar.chartype > 2) {
				// 敵
				targetgroup = getTeamData (1);
				teamgroup = getEnemyData ();
				// When no team member is fighting, the castle is the target.
				if (getIsCastle()) {
					targetchar = gm.playData.castledata;
				} else {
					targetchar = null;
					
					// The target is picked by weighted roll on each member's hate toward this
					// enemy slot. Each candidate wins if a roll below the remaining total falls
					// under its hate, and is otherwise subtracted from the total. For hates 2, 3
					// and 5, the chances come out to 2/10, then (8/10)(3/8) = 3/10, then 5/10.
					int enemyno = int.Parse(commandchar.obj.Replace("enemy", string.Empty));
					int totalhate = 0;
					for (int i=0; i<targetgroup.Length; i++) {
						totalhate += targetgroup[i].getHate(enemyno);
					}
					for (int i=0; i<targetgroup.Length; i++) {
						if (targetchar == null) {
							int roll = Random.Range(0, totalhate);
							if (roll < targetgroup[i].getHate(enemyno)) {
								targetchar = targetgroup[i];
							} else {
								totalhate -= targetgroup[i].getHate(enemyno);
							}
						}
					}
				}
				// An enemy's ally for TEAM skills is a random living enemy.
				teamchar = teamgroup[Random.Range(0, teamgroup.Length)];
			}
			
			int[] orbdf = commandchar.getOrbDf ();
			int riseactionnum = 0;
			// Turn-start passives come from orbs, buffs or the singing power with id 39. Each adds
			// one second to the command delay and contributes its skill's num hits.
			if (orbdf[5] > 0 || orbdf[6] > 0 || commandchar.statusup[5] != 0 || commandchar.statusup[6] != 0 || commandchar.getSingingPower (39) > 0) {
				int useskillnum = 0;
				if (orbdf[5] > 0 || commandchar.statusup[5] != 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-REGENE");
					useskillnum += sdata.num;
					riseactionnum++;
				}
				if (orbdf[6] > 0 || commandchar.statusup[6] != 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-FORCUS");
					useskillnum += sdata.num;
					riseactionnum++;
				}
				int singingpower = commandchar.getSingingPower (39);
				if (singingpower > 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-HEALING");
					useskillnum += sdata.num;
					riseactionnum++;
				}
				// The array is sized in the pass above and filled in the same skill order here, so
				// the two passes must stay in step.
				UseSkillData[] riseskill = new UseSkillData[useskillnum];	// スキルの数
				useskillnum = 0;
				if (orbdf[5] > 0 || commandchar.statusup[5] != 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-REGENE");
					for (int i=0; i<sdata.num; i++) {
						riseskill[useskillnum] = new UseSkillData();
						riseskill[useskillnum].skilldata = sdata;
						riseskill[useskillnum].targetchar = getTargetChar(riseskill[useskillnum].skilldata.target);
						useskillnum++;
					}
				}
				if (orbdf[6] > 0 || commandchar.statusup[6] != 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-FORCUS");
					for (int i=0; i<sdata.num; i++) {
						riseskill[useskillnum] = new UseSkillData();
						riseskill[useskillnum].skilldata = sdata;
						riseskill[useskillnum].targetchar = getTargetChar(riseskill[useskillnum].skilldata.target);
						useskillnum++;
					}
				}
				if (singingpower > 0) {
					SkillDataField sdata = gm.getFindSkillData ("TURN-HEALING");
					for (int i=0; i<sdata.num; i++) {
						riseskill[useskillnum] = new UseSkillData();
						riseskill[useskillnum].skilldata = sdata;
						riseskill[useskillnum].targetchar = getTargetChar(riseskill[useskillnum].skilldata.target);
						for (int j=0; j<riseskill[useskillnum].skilldata.power.Length; j++) {
							// The healing skill's power values are multiplied by the singing power
							// before the skills are queued.
							riseskill[useskillnum].skilldata.power[j] *= singingpower;
						}
						useskillnum++;
					}
				}
				// The passive skills are queued with false as the second argument, while attack
				// passes true.
				StartCoroutine (sm.loadSkill (riseskill, false));
			}
			
			showCommandChar ();	// コマンドキャラを表示
			
			// ステータス異常を減らしてく
			for (int i=0; i<commandchar.statusup.Length; i++) {
				if (commandchar.statusup[i] > 0) {
					commandchar.statusup[i]--;
				}
			}
			for (int i=0; i<commandchar.statusdown.Length; i++) {
				if (commandchar.statusdown[i] > 0) {
					commandchar.statusdown[i]--;
				}
			}
			// The command menu waits riseactionnum seconds so that turn-start passives can play
			// first.
			StartCoroutine(startCommand(riseactionnum));
		}
	}
	
	/*
	 * ［startCommand］
	 * コマンド入力開始
	 */
	private IEnumerator startCommand(int waittime) {
		// The int is used as seconds, so two passives give a 2-second wait.
		yield return new WaitForSeconds(waittime);	// リアクト待ち
		mm.menucommand.GetComponent<menucommand>().init();	// メニューはそのままでコマンド入力を表示
	}
	
	/*
	 * ［attack］
	 * 攻撃
	 */
	public void attack(int fixpower, int ratepower, SkillDataField subskilldata, int numdex) {
		// Builds one UseSkillData per hit from each equipped item that has an attack skill, then
		// sends the whole list to skillManager. commandchar and the target fields must already be
		// set by startBattle.
		int[] orbat = commandchar.getOrbAt();	// 装備習得スキルによる攻撃パッシブ取得
		int actionnum = -1;						// 使用スキル数取得
		int[] itemnum = new int[commandchar.equipment.Length];
		for (int i=0; i<commandchar.equipment.Length; i++) {
			ItemDataField item = commandchar.getEquip(i);
			if (item.atskill != "NONE") {
				// itemnum[i] records how much this item raised actionnum: the negated starting
				// value plus the new value. For example, one item with atnum 1, skill num 1 and
				// nothing else goes from -1 to 1. itemnum is then 1 + 1 = 2, but useskill has
				// length 1, so only one hit is created.
				itemnum[i] = -actionnum;
				actionnum += item.atnum;
				// 複数回攻撃の数分足す
				actionnum += gm.getFindSkillData (item.atskill).num;
				// 回数のプラス分足す
				actionnum += numdex;
				// Away from the castle, a chartype 3 attacker gains one extra hit per 20 levels on
				// difficulty 1, and one per 10 levels on difficulty 2.
				if (!getIsCastle () && commandchar.chartype == 3) {
					int bossnum = 0;
					if (gm.playData.difficulty == 1) {
						bossnum = Mathf.FloorToInt (commandchar.level / 20f);
					} else if (gm.playData.difficulty == 2) {
						bossnum = Mathf.FloorToInt (commandchar.level / 10f);
					}
					actionnum += bossnum;
				}
				if (subskilldata != null) {
					actionnum += subskilldata.num - 1;
				}
				if (orbat [6] > 0 || commandchar.statusup [28] != 0) {
					// フォーカス持ちの追加攻撃
					actionnum += 1;
				}
				if (orbat [7] > 0 || commandchar.statusup [29] != 0) {
					// 好戦的持ちの追加攻撃
					actionnum += 2;
				}
				if (commandchar.statusup [47] != 0) {
					// リマインダーの追加攻撃
					actionnum += 1;
				}
				// chartype 2 replaces the running total with its level, which drops every bonus
				// added above.
				if (commandchar.chartype == 2) {
					// プレイヤーの場合レベル回攻撃できる
					actionnum = commandchar.level;
				}
				itemnum[i] += actionnum;
			}
		}
		
		// The array must have at least one slot per hit; each attack item fills the next slots, as
		// many as it added to actionnum, so the last one loses the slot of the -1 start.
		useskill = new UseSkillData[actionnum];	// 攻撃回数の数
		int nownum = 0;
		for (int i=0; i<commandchar.equipment.Length; i++) {
			ItemDataField item = commandchar.getEquip(i);
			if (item.atskill != "NONE") {
				UseSkillData us = new UseSkillData();
				us.skilldata = gm.getFindSkillData (item.atskill);
				us.equipitem = item;
				// A sub-skill overrides target, attribute, the second effect slot, ch and num on
				// the fetched skill data.
				if (subskilldata != null) {
					us.skilldata.target = subskilldata.target;
					us.skilldata.attribute = subskilldata.attribute;
					us.skilldata.type[1] = subskilldata.type[1];
					us.skilldata.power[1] = subskilldata.power[1];
					us.skilldata.turn[1] = subskilldata.turn[1];
					us.skilldata.effect[1] = subskilldata.effect[1];
					us.skilldata.se[1] = subskilldata.se[1];
					us.skilldata.ch = subskilldata.ch;
					us.skilldata.num = subskilldata.num;
				}
				for (int j=0; j<us.skilldata.power.Length; j++) {
					if (us.skilldata.type[j] == "PHYSICAL-AT") {
						// Physical parts take fixpower as power, and their turn value is scaled by
						// ratepower percent, rounded up. For example, turn 3 at ratepower 150
						// gives 4.5, which rounds up to 5.
						int turndex = Mathf.CeilToInt(us.skilldata.turn[j] * ratepower * 0.01f);
						us.skilldata.power [j] = fixpower;
						us.skilldata.turn [j] = turndex;
					}
				}
				// Counts the orbs and nature orbs that carry an extra attack skill, then fills
				// addskill in that same order.
				int addnum = 0;
				for (int j=0; j<item.orb.Length; j++) {
					if (item.orb[j] != string.Empty) {
						ItemDataField orb = gm.getFindItemData(item.orb[j]);
						if (orb.addat != "NONE") {
							addnum++;
						}
					}
				}
				for (int j=0; j<item.natureorb.Length; j++) {
					if (item.natureorb[j] != string.Empty) {
						ItemDataField orb = gm.getFindItemData(item.natureorb[j]);
						if (orb.addat != "NONE") {
							addnum++;
						}
					}
				}
				if (addnum != 0) {
					us.addskill = new SkillDataField[addnum];
					addnum = 0;
					for (int j=0; j<item.orb.Length; j++) {
						if (item.orb[j] != string.Empty) {
							ItemDataField orb = gm.getFindItemData(item.orb[j]);
							if (orb.addat != "NONE") {
								us.addskill[addnum] = gm.getFindSkillData(orb.addat);
								addnum++;
							}
						}
					}
					for (int j=0; j<item.natureorb.Length; j++) {
						if (item.natureorb[j] != string.Empty) {
							ItemDataField orb = gm.getFindItemData(item.natureorb[j]);
							if (orb.addat != "NONE") {
								us.addskill[addnum] = gm.getFindSkillData(orb.addat);
								addnum++;
							}
						}
					}
				}
				// Fills this item's run of slots, starting where the previous item stopped and
				// never past actionnum. Each slot gets its own clone and its own target lookup, so
				// random targets re-roll per hit.
				for (int j=nownum; j<actionnum && j<nownum+itemnum[i]; j++) {	// 攻撃回数分だけ攻撃スキルを記憶する
					useskill[j] = us.clone ();
					useskill [j].targetchar = getTargetChar (useskill [j].skilldata.target);
					// Rampage switches the hit to the whole enemy group. Reminder is checked
					// afterwards, so when both apply, the hit goes to one random enemy.
					if (orbat [8] > 0 || commandchar.statusup [30] != 0) {
						// ランページをもってる場合ゴリ押し可能
						useskill [j].targetchar = getTargetChar ("ENEMYG");
					}
					if (commandchar.statusup [47] != 0) {
						// リマインダー
						useskill [j].targetchar = getTargetChar ("ENEMYR");
					}
				}
				nownum += itemnum[i];
			}
		}
		StartCoroutine (sm.loadSkill (useskill, true));
	}
	
	/*
	 * ［getTargetChar］
	 * スキル対象を取得
	 */
	public CharDataField[] getTargetChar(string targetstr) {
		// Returns null for any unknown key. Group keys return the shared targetgroup or teamgroup
		// arrays themselves, not copies.
		CharDataField[] retchardata = null;
		if (targetstr == "SELF") {
			retchardata = new CharDataField[1];
			retchardata[0] = commandchar;
		}
		if (targetstr == "ENEMY") {
			retchardata = new CharDataField[1];
			retchardata[0] = targetchar;
		}
		if (targetstr == "ENEMYG") {
			retchardata = targetgroup;
		}
		if (targetstr == "ENEMYR") {
			int pick = Random.Range(0, targetgroup.Length);
			retchardata = new CharDataField[1];
			retchardata[0] = targetgroup[pick];
		}
		// Uses the same hate-weighted roll as startBattle, or the castle when no team member is
		// fighting. The enemy index is parsed from commandchar.obj, so the actor is expected to be
		// an enemy slot.
		if (targetstr == "ENEMYH") {
			retchardata = null;
			if (getIsCastle()) {
				retchardata = new CharDataField[1];
				retchardata[0] = gm.playData.castledata;
			} else {
				int enemyno = int.Parse(commandchar.obj.Replace("enemy", string.Empty));
				int totalhate = 0;
				for (int i=0; i<targetgroup.Length; i++) {
					totalhate += targetgroup[i].getHate(enemyno);
				}
				for (int i=0; i<targetgroup.Length; i++) {
					if (retchardata == null) {
						int roll = Random.Range(0, totalhate);
						if (roll < targetgroup[i].getHate(enemyno)) {
							retchardata = new CharDataField[1];
							retchardata[0] = targetgroup[i];
						} else {
							totalhate -= targetgroup[i].getHate(enemyno);
						}
					}
				}
			}
		}
		if (targetstr == "TEAM") {
			retchardata = new CharDataField[1];
			retchardata[0] = teamchar;
		}
		if (targetstr == "TEAMG") {
			retchardata = teamgroup;
		}
		if (targetstr == "TEAMR") {
			int pick = Random.Range(0, teamgroup.Length);
			retchardata = new CharDataField[1];
			retchardata[0] = teamgroup[pick];
		}
		if (targetstr == "ALLR") {
			// The pick may land on a null entry, because startBattle nulls entries for combatants
			// that are out of battle.
			int pick = Random.Range(0, battlechardata.Length);
			retchardata = new CharDataField[1];
			retchardata[0] = battlechardata[pick];
		}
		return retchardata;
	}
	
	/*
	 * ［showCharInfo］
	 * キャラの情報を表示する
	 */
	public bool showCharInfo(GameObject infoobj, string mode) {
		// Finds the data behind the clicked object from its name: "teamN" matches the member whose
		// sortiestatus is N, "enemyN" matches a living enemy slot, and "robot" matches the robot
		// under a team object. It returns false when nothing matches.
		string infostr = infoobj.name.ToString();
		CharDataField chardata = null;
		if (infostr.IndexOf("team") > -1) {
			int teamno = int.Parse(infostr.Replace("team", string.Empty));
			foreach (CharDataField mychardata in gm.playData.getTeamData().Values) {
				if (mychardata != null && mychardata.sortiestatus == teamno) {
					chardata = mychardata;
				}
			}
		}
		if (infostr.IndexOf("enemy") > -1) {
			int enemyno = int.Parse(infostr.Replace("enemy", string.Empty));
			if (gm.playData.enemydata[enemyno] != null && gm.playData.enemydata[enemyno].battlestatus > -1) {
				chardata = gm.playData.enemydata[enemyno];
			}
		}
		if (infostr.IndexOf("robot") > -1) {
			// Robot objects sit under a team object, whose index is the member's sortiestatus.
			int teamno = int.Parse(infoobj.transform.parent.name.Replace("team", string.Empty));
			foreach (CharDataField mychardata in gm.playData.getTeamData().Values) {
				if (mychardata != null && mychardata.sortiestatus == teamno && mychardata.robot != null && mychardata.robot.battlestatus > -1) {
					chardata = mychardata.robot;
				}
			}
		}
		if (chardata != null) {
			// Allies and bosses use the character panel, as does every case while debug info is
			// on. Other enemies use the enemy panel.
			if (chardata.chartype == 1 || chardata.chartype == 2 || gm.isDebugInfo) {
				mm.menuinfochar.GetComponent<menuinfochar>().init(mode, chardata);
			} else {
				mm.menuinfoenemy.GetComponent<menuinfochar>().init(mode, chardata);
			}
			return true;
		}
		return false;
	}

	/*
	 * ［playBattlesound］
	 * バトルのBGM
	 */
	private void playBattlesound() {
		// When only the boss is left, bossmode 3 plays battle4, bossmode 2 plays bossshadow, and
		// anything else plays battle2. Otherwise, fame 40 plays battle3, or battle4 in bossmode 3,
		// and everything else plays battle1.
		if (getIsBoss ()) {
			if (gm.playData.bossmode == 3) {
				gm.SendMessage ("playBGM", "battle4");
			} else if (gm.playData.bossmode == 2) {
				gm.SendMessage ("playBGM", "bossshadow");
			} else {
				gm.SendMessage ("playBGM", "battle2");
			}
		} else {
			if (gm.playData.fame == 40) {
				if (gm.playData.bossmode == 3) {
					gm.SendMessage ("playBGM", "battle4");
				} else {
					gm.SendMessage ("playBGM", "battle3");
				}
			} else {
				gm.SendMessage ("playBGM", "battle1");
			}
		}
	}
}
