/*
 * Holds one save slot's game state: calendar, money and fame, an 18-plot town grid, character
 * rosters, depot items, skill levels, raid and dungeon records and tutorial flags. init fills in a
 * new game. Most other methods derive limits by scanning builddata: population from houses, team
 * cap from guilds, school jobs from schools, skill points from laboratories and depot slots from
 * depots. The counters teamid and nextbagid become the string keys of teamdata and depotdata. The
 * scene's gameManager is found by object name and supplies the version string and the job and
 * skill databases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayData {
	public DateTime datetime;					// cSave
	public int slotno;
	public string versionstr;					// cSave
	public string scene;						// cSave
	public int bossmode;
	public int difficulty;
	public int turn;							// cSave
	public int year;							// cSave
	public int month;							// cSave
	public int season;							// cSave
	public int townsize;						// cSave
	public int money;							// cSave
	public int fame;							// cSave
	public int trainingnum;						// cSave
	public int raidnum;
	public int repelnum;
	public int raidgold;						// cSave
	public int raidexp;							// cSave
	public int beforewall;						// cSave
	public int beforeteam;						// cSave
	public TownBuildData [] builddata;			// cSave
	public CharDataField castledata;			// cSave
	public CharDataField [] towerdata;
	// キャラデータ
	public Dictionary<string, CharDataField> recruitdata;	// cSave 採用候補キャラ
	/// <summary>
	/// Keys are decimal strings compared as text, so member "10" sorts before member "2".
	/// </summary>
	public SortedDictionary<string, CharDataField> teamdata; // cSave パーティ編成キャラ
	public Dictionary<string, CharDataField> retiredata;	// cSave 引退キャラ
	// アイテムデータ
	public SortedDictionary<string, ItemDataField> depotdata;	// cSave
	// スキルデータ
	public Dictionary<string, SkillLevelData> skillleveldata;	// cSave
	/// <summary>
	/// Next key handed out by addTeamData; it only ever increases, so removed members leave gaps
	/// rather than freed ids.
	/// </summary>
	public int teamid;
	/// <summary>
	/// Next depot key handed out by addItem, counted the same way as teamid.
	/// </summary>
	public int nextbagid;
	// 採用確認
	public bool isrecruit;
	// 出撃前チーム、レイド撃退
	public CharDataField returnteam;			// cSave
	// 戦闘
	public int battleturn;						// cSave
	// パーティ編成
	public string[] sortieteam;
	// 職業学校
	public string[] jobschool;
	// 素材調達
	public int sortitem;
	// 襲撃
	public int raidturn;
	public string[] enemyid;					// cSave
	public CharDataField[] enemydata;			// cSave
	public int result;							// cSave
	// ダンジョン
	public int dungeonlevel;					// cSave
	public Dictionary<string, DungeonSuccess> dungeonsuccess; // cSave
	// クエスト
	public QuestData quest;						// cSave

	#region チュートリアル

	// チュートリアルフラグ
	public int tutorial;						// cSave
	public int tutorial_town, tutorial_town2, tutorial_town3, tutorial_vancatlot;
	public int tutorial_income, tutorial_team, tutorial_guild, tutorial_job, tutorial_recruit, tutorial_char;
	public int tutorial_house, tutorial_tower, tutorial_shop, tutorial_market;
	public int tutorial_farm, tutorial_factory, tutorial_remodeling, tutorial_orb;
	public int tutorial_dissolution, tutorial_powerup, tutorial_training, tutorial_laboratory;
	public int tutorial_school, tutorial_hospital, tutorial_depot, tutorial_wall, tutorial_battle, tutorial_battle2, tutorial_sortie;
	#endregion

	// ゲーム評価
	public int review;							// cSave

	public PlayData() {
	}

	// データ初期化
	public void init(int no, int difficultyno) {
		// init overwrites every field it sets and rebuilds the collections, so anything held from
		// an earlier game is discarded.
		datetime = System.DateTime.Now;
		versionstr = getGm().getVersion();
		slotno = no;
		scene = "town";						// cSave
		difficulty = difficultyno;
		turn = 1;							//【ターン】cSave
		year = 1;							//【年】cSave
		month = 0;							//【月】cSave
		season = 0;							//【四季】cSave
		townsize = 20;						//【街の広さ】cSave
		fame = 1;							//【街の名声】cSave

		// 町建物配列
		builddata = new TownBuildData[18];
		// Every plot starts as "vancatlot"; getBuildingNum counts any other id as a finished
		// building, so this id marks an empty plot.
		for (int i=0; i < builddata.Length; i++) {
			builddata[i] = new TownBuildData();
			builddata[i].id = "vancatlot";	// バンキャットロット
			builddata[i].isaction = true;

		}
		// 初期建物
		builddata[5].id = "guild";		// ゆうけんしゃギルド
		builddata[5].level = 1;			// レベル
		builddata[12].id = "house";		// いえ
		builddata[12].level = 2;		// レベル2
		builddata[12].people = 600;		// 居住者600人

		// Each of the three difficulty values sets the same starting money; any other value leaves
		// money at its default of 0.
		if (difficulty == 0) {
			money = 78787878;				// おかね
		}
		else if (difficulty == 1) {
			money = 78787878;
		}
		else if (difficulty == 2) {
			money = 78787878;
		}
		// A new town has no "training" plot, so the summed level and this limit start at 0.
		trainingnum = getTrainingableNum();	//【訓練回数上限値】cSave
		raidnum = 0;						//【襲撃回数】cSave
		repelnum = 0;						//【改造レイド撃退回数】cSave
		raidexp = 0;						//【襲撃経験値】cSave
		recruitdata = new Dictionary<string, CharDataField>();
		teamdata = new SortedDictionary<string, CharDataField>();
		retiredata = new Dictionary<string, CharDataField>();
		// アイテムデータ
		depotdata = new SortedDictionary<string, ItemDataField>();
		skillleveldata = new Dictionary<string, SkillLevelData>();
		teamid = 0;
		nextbagid = 0;
		isrecruit = false;
		sortieteam = new string[6]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
		// jobschool is sized to the job database, but slots 0 to 12 are written below. The
		// database needs at least 13 entries, and any slots past 12 stay null.
		jobschool = new string[getGm().getJobDataBase().Count];
		jobschool[0] = "blacksmith";		// 鍛冶職人
		jobschool[1] = "doctor";			// ヒーラー
		string[] jobarray = new string[]{"carpenter","lumberjack","fisherman","hunter","tinker","singer","chemist"};
		System.Random randI = new System.Random();
		int n = jobarray.Length;
		// Fisher-Yates shuffle: walking n down from the last index, each element is swapped with a
		// random index k in [0, n]. This gives slots 2 to 8 a random order of the seven jobs.
		while (n > 1) {
			n--;
			int k = randI.Next(n + 1);
			var temp = jobarray [k];
			jobarray [k] = jobarray [n];
			jobarray [n] = temp;
		}
		for (int i=0; i < jobarray.Length; i++) {
			jobschool[i+2] = jobarray[i];
		}
		string[] jobarray2 = new string[]{"engineer","architect","tamer","savant"};
		randI = new System.Random();
		n = jobarray2.Length;
		while (n > 1) {
			n--;
			int k = randI.Next(n + 1);
			var temp = jobarray2 [k];
			jobarray2 [k] = jobarray2 [n];
			jobarray2 [n] = temp;
		}
		// The second shuffled group fills slots 9 to 12, so these jobs only appear once the school
		// level reaches 10 or more.
		for (int i=0; i < jobarray2.Length; i++) {
			jobschool[i+9] = jobarray2[i];
		}

		raidturn = 8;
		EnemyDataTable enemytable = new EnemyDataTable ();
		// The first raid's enemy group is picked for the starting fame of 1.
		enemyid = enemytable.getEnemyId(fame);//【襲撃で来る敵グループID】cSave
		dungeonlevel = 0;						//【ダンジョンレベル】cSave
		dungeonsuccess = new Dictionary<string, DungeonSuccess>();

		// 城壁
		castledata = new CharDataTable().getEnemydata ("CASTLE", 0, 2).clone();
		castledata.obj = "wall";
		castledata.level = 1;
		castledata.setMaxhp (300);
		castledata.setHp (castledata.getMaxhp ());
		
		tutorial = 0;						//【チュートリアルフラグ】cSave
	}

	/// <summary>
	/// Returns null when no object named "GameManager" exists; the callers here use the result
	/// directly, so they need that object in the scene.
	/// </summary>
	private gameManager getGm() {
		gameManager goGMScript = null;
		if (GameObject.Find("GameManager")) {
			goGMScript = GameObject.Find ("GameManager").GetComponent<gameManager> ();
		}
		return goGMScript;
	}

	#region 資金

	// お金
	public int getMoney() {
		return money;
	}
	/// <summary>
	/// Money is clamped at 9999999: 9999000 + 5000 gives 9999999, not 10004000.
	/// </summary>
	public void incMoney(int gold) {
		money = money + gold;
		if (money > 9999999) {
			money = 9999999;
		}
	}
	/// <summary>
	/// Money never goes negative; a cost larger than the balance leaves 0.
	/// </summary>
	public void decMoney(int gold) {
		money = money - gold;
		if (money < 0) {
			money = 0;
		}
	}

	#endregion 

	#region 町画面

	// 建物完成数
	public int getBuildingNum() {
		int no = 0;
		for (int i=0; i < builddata.Length; i++) {
			if (builddata [i].id != "vancatlot")
				no++;
		}
		return no;
	}
	
	// アイテム置き場+候補地
	public int getBuildableNum() {
		// One plot per 100 population, at most 18, minus the plots already built. For example,
		// 1250 people and 5 buildings give 12 - 5 = 7.
		int max = getPopulation() / 100;
		if (max > 18) max = 18;
		int buildingnum = getBuildingNum ();
		int no = max - buildingnum;
		if (no < 0) no = 0;
		return no;
	}
	
	#endregion

	#region パーティ編成キャラデータ

	// パーティ編成キャラ
	public SortedDictionary<string, CharDataField> getTeamData() {
		return teamdata;
	}
	public CharDataField getFindTeamData(string id) {
		CharDataField chardata = null;
		if (teamdata.TryGetValue (id, out chardata)) return chardata;
		else return null;
	}
	/// <summary>
	/// The caller's id is replaced by the counter value, so the same object ends up keyed and
	/// labelled "0", "1" and so on.
	/// </summary>
	public string addTeamData(CharDataField chardata) {
		chardata.id = string.Empty + teamid;
		teamid++;
		teamdata.Add(chardata.id, chardata);
		return chardata.id;
	}
	public void delTeamData(string id) {
		if (id != null && teamdata.ContainsKey(id)) {
			teamdata.Remove(id);
		}
	}
	// 引退キャラ
	public string addRetireTeamData(CharDataField chardata) {
		// The retired character keeps its current id as the key; Dictionary.Add throws if that id
		// is already in retiredata.
		chardata.maxage = 80;
		retiredata.Add(chardata.id, chardata);
		return chardata.id;
	}
	public void delRetireTeamData(string id) {
		if (id != null && retiredata.ContainsKey(id)) {
			retiredata.Remove(id);
		}
	}

	// パーティ編成キャラ数
	public int getTeamDataNum() {
		return teamdata.Count;
	}
	// パーティチーム上限値
	public int getMaxteamNum() {
		// Base of 3 plus the summed guild levels; the starting level-1 guild gives 4.
		int no = 3;
		for(int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == "guild") {
				no = no + builddata[i].level;
			}
		}
		return no;
	}
	// チームの全キャラの最大HP、HP
	public int getTotalTeamMember() {
		// Sums max HP over the team; delPopulation compares this total with the resident count.
		// getTeamMember below sums current HP the same way.
		int total = 0;
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				total = total + chardata.getMaxhp();
			}
		}
		return total;
	}
	public int getTeamMember() {
		int total = 0;
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				total = total + chardata.getHp();
			}
		}
		return total;
	}

	#endregion

	#region 保管庫アイテムデータ

	// 保管庫アイテム数
	public int getItemNum() {
		return depotdata.Count;
	}
	// アイテム保管庫
	public SortedDictionary<string, ItemDataField> getDepotData() {
		return depotdata;
	}
	public ItemDataField getFindDepotData(string itemid) {
		ItemDataField itemdata = null;
		if (depotdata.TryGetValue(itemid, out itemdata)) {
			return itemdata;
		}
		return null;
	}
	/// <summary>
	/// What is stored is itemdata.clone() with its bag set to the new key. The returned key is what
	/// delItem and getFindDepotData expect.
	/// </summary>
	public string addItem(ItemDataField itemdata) {
		string bagid = string.Empty + nextbagid;
		ItemDataField addbagitemdata = itemdata.clone ();
		addbagitemdata.bag = bagid;
		depotdata.Add(bagid, addbagitemdata);
		nextbagid++;
		return addbagitemdata.bag;
	}
	public void delItem(string bagid) {
		if (depotdata.ContainsKey(bagid)) {
			depotdata.Remove(bagid);
		}
	}

	#endregion

	#region 城壁

	// 城壁LV
	public int getWallLevel() {
		return castledata.level;
	}

	// 城壁再建費用
	public int getWallRebuildcost() {
		// Rebuild cost grows with the square of the level: level 3 costs 3 * 3 * 1000 = 9000.
		return castledata.level * castledata.level * 1000;
	}

	// 城壁改修金額
	public int getRepairCost() {
		// Missing HP times level: max 300, HP 120, level 2 costs 180 * 2 = 360.
		return (castledata.getMaxhp() - castledata.getHp()) * castledata.level;
	}

	#endregion

	#region 人口

	// キャラクター最大人口
	public int getMaxpopulation() {
		// Capacity is the sum of each plot's getMaxResident, raised to 100 per team member if that
		// is larger. The starting level-2 house gives 1000.
		int no = 0;
		for (int i=0; i < builddata.Length; i++) {
			no = no + builddata[i].getMaxResident();
		}
		if (getTeamDataNum() * 100 > no) {
			no = getTeamDataNum() * 100;
		}
		return no;
	}

	// キャラクター人口
	public int getPopulation() {
		// Counts actual house occupants under the same 100-per-member floor, so a team of 8 keeps
		// the population at 800 or more.
		int no = 0;
		for (int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == "house") {
				no = no + builddata[i].people;
			}
		}
		if (getTeamDataNum() * 100 > no) {
			no = getTeamDataNum() * 100;
		}
		return no;
	}
	// キャラクター人口を減らす
	public void delPopulation() {
		// Integer division already drops the remainder, so 1250 residents become 1200.
		int resident = Mathf.FloorToInt( (getPopulation() / 100)) * 100;
		if (getTeamDataNum() * 100 > resident) {
			resident = getTeamDataNum() * 100;
		}
		int totalmember = getTotalTeamMember();
		if (resident < totalmember) {
			int excess = totalmember - resident;
			// This loop makes repeated passes over the team, taking 100 max HP from each member
			// above 100 and clamping HP, until the excess is used up. For example, with 300
			// residents and max HP of 200, 180 and 140, the excess is 220. One pass leaves them at
			// 100, 80 and 40, and the excess at -80.
			while (true) {
				foreach (CharDataField chardata in teamdata.Values) {
					if (excess > 0) {
						if (chardata != null) {
							if (chardata.getMaxhp() > 100) {
								chardata.setMaxhp (chardata.getMaxhp() - 100);
								if (chardata.getHp() > chardata.getMaxhp()) {
									chardata.setHp (chardata.getMaxhp());
								}
								excess = excess - 100;
							}
						}
					}
				}
				if (excess <= 0) break;
			}
		}
	}

	#endregion

	#region 職業

	// 職業学校レベル
	public int getSchoolLevel() {
		// Base of 2 plus school levels. A new town offers only jobschool[0] and [1], blacksmith
		// and doctor.
		int no = 2;
		for (int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == "school") {
				no = no + builddata[i].level;
			}
		}
		return no;
	}
	// 職業リスト
	public JobDataField[] getSchoolJob() {
		int jobnum = getSchoolLevel();
		// The job count is capped at the database size. An empty-string entry leaves a null slot
		// in the returned array.
		if (jobnum > getGm().getJobDataBase().Count) {
			jobnum = getGm().getJobDataBase().Count;
		}
		JobDataField[] jobdata = new JobDataField[jobnum];
		for (int i=0; i < jobnum; i++) {
			if (jobschool[i] != string.Empty) {
				jobdata[i] = getGm().getFindJobData(jobschool[i]);
			}
		}
		return jobdata;
	}

	#endregion

	#region スキル

	// スキル数
	public int getSkillNum() {
		return skillleveldata.Count;
	}
	// スキルデータ追加
	public void addSkillData() {
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				// Each skill's job array, indexed by the job's no, holds the character level that
				// unlocks it, with 0 meaning never. A skill already present is not added again, so
				// one SkillLevelData exists per skill id.
				int jobno = getGm().getFindJobData(chardata.job).no;
				foreach (SkillDataField skilldata in  getGm().getSkillDataBase().Values) {
					if (skilldata != null && skilldata.job[jobno] != 0 && skilldata.job[jobno] <= chardata.level && ! skillleveldata.ContainsKey(skilldata.id)) {
						SkillLevelData tmpskillleveldata = new SkillLevelData();
						tmpskillleveldata.skillid = skilldata.id;
						skillleveldata.Add(skilldata.id, tmpskillleveldata);
					}
				}	
			}
		}
	}
	public SkillLevelData getFindSkillLevelData(string skillid) {
		SkillLevelData skilllvdata = null;
		if (skillleveldata.TryGetValue(skillid, out skilllvdata)) {
			return skilllvdata;
		}
		return null;
	}
	// スキルポイント
	public int getSkillPowPoint() {
		int allskillpoint = 0;
		// Points earned are the summed laboratory levels; the spent points are the summed powerlv.
		// Labs at 3 and 2 with 4 points spent leave 1, and the result can go below 0.
		for (int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == "laboratory") {
				allskillpoint = allskillpoint + builddata[i].level;
			}
		}
		int skillpoint = 0;
		if (skillleveldata != null) {
			foreach (SkillLevelData skilllv in skillleveldata.Values) {
				if (skilllv != null && skilllv.powerlv > 0) {
					skillpoint = skillpoint + skilllv.powerlv;
				}
			}			
		}
		return allskillpoint - skillpoint;
	}
	/// <summary>
	/// Takes one level from each skill in turn, until the points left unspent cover the points
	/// removed.
	/// </summary>
	public void delSkillPowPoint(int point) {
		// With 1 point left and point = 3, excess is 2: one level comes off each of the first two
		// skills that have powerlv above 0.
		int excess = point - getSkillPowPoint();
		while(true) {
			foreach (SkillLevelData skilllv in skillleveldata.Values) {
				if (excess > 0) {
					if (skilllv != null) {
						if (skilllv.powerlv > 0) {
							skilllv.powerlv--;
							excess--;
						}
					}
				}
			}
			if (excess <= 0) {
				break;
			}
		}
	}

	#endregion

	#region 雇用キャラ一覧

	// 雇用候補リセット
	public void resetRecruitChar() {
		recruitdata = new Dictionary<string, CharDataField>();
	}
	public void addRecruitChar(CharDataField chardata) {
		// Duplicate ids are ignored, so the first character added under an id is kept.
		if (! recruitdata.ContainsKey(chardata.id)) {
			recruitdata.Add(chardata.id, chardata);
		}
	}
	public void delRecruitChar(string id) {
		if (recruitdata.ContainsKey(id)) {
			recruitdata.Remove(id);
		}
	}
	public int getRecruitCharNum() {
		return recruitdata.Count;
	}
	public Dictionary<string, CharDataField> getRecruitData() {
		return recruitdata;
	}
	public CharDataField getFindRecruitCharData(string id) {
		CharDataField chardata = null;
		if (recruitdata.TryGetValue (id, out chardata)) {
			return chardata;
		}
		return null;
	}
	/// <summary>
	/// Coroutine that fills recruitdata for the school jobs, yields a frame per recruit to show the
	/// count on Textnum1 to Textnum5, then hides the panel after one second.
	/// </summary>
	public System.Collections.IEnumerator setRecruitChar(GameObject panel) {
		
		for (int ac=1; ac < 6; ac++) {
			panel.transform.FindChild("Textnum"+ac).GetComponent<Text>().text = "0";
		}
		// Recruits per job are floor(sqrt(population) * 0.1): 600 people give floor(2.449) = 2,
		// and under 100 people give none.
		int recruitnum = (int)(Mathf.Sqrt(getPopulation()) * 0.1f);
		JobDataField [] jobdata = getSchoolJob();
		int no = 0;
		for (int i=0; i < jobdata.Length; i++) {
			for (int j=0; j < recruitnum; j++) {
				yield return null;
				CharDataField recruitchar = new CharDataField();
				recruitchar.createNewchar(jobdata[i].id, false);
				// Ids restart at "0" on each call, and addRecruitChar skips ids already present,
				// so entries from an earlier call are kept rather than replaced.
				recruitchar.id = string.Empty + no;
				int traininglevel = getTotalBuildLevel("training");
				// Each training level grants one level: exp is set to the next threshold before
				// upLevel.
				for (int k=0; k < traininglevel; k++) {
					recruitchar.exp = recruitchar.getNextExp();
					recruitchar.upLevel();
				}
				addRecruitChar(recruitchar);
				no++;
				for (int ac=1; ac < 6; ac++) {
					panel.transform.FindChild("Textnum"+ac).GetComponent<Text>().text = string.Empty + no;
				}
			}
		}
		yield return new WaitForSeconds(1);
		panel.SetActive(false);
	}

	#endregion

	#region 倉庫、訓練場、歓迎会

	// 倉庫
	public int getDepotableNum() {
		int no = 0;
		for (int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == "depot") {
				no = no + builddata[i].level;
			}
		}
		// 20 base slots plus 10 per depot level: a level-2 depot gives 40.
		int slotnum = no * 10 + 20;
		return slotnum;
	}
	// 訓練場
	public int getTrainingableNum() {
		int no = getTotalBuildLevel("training");
		return no;
	}
	// パーティー全体への訓練
	public int getJointTrainingCost() {
		// Only members with dungeonstatus -1 count. The cost covers the lowest-level such members,
		// taking at most trainingnum of them in key order. For example, levels 3, 3 and 5 with
		// trainingnum 1 cost one level-3 member's training. The method returns 0 when no member
		// qualifies.
		int trainingleft = trainingnum;
		int minlevel = -1;
		int cost = 0;
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				if (chardata.dungeonstatus == -1) {
					if (minlevel == -1 || minlevel > chardata.level) {
						minlevel = chardata.level;
					}
				}
			}
		}
		if (minlevel == -1) return 0;
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				if (chardata.dungeonstatus == -1) {
					if (trainingleft > 0) {
						if (minlevel == chardata.level) {
							cost = cost + chardata.getTrainingCost();
							trainingleft--;
						}
					}
				}
			}
		}
		return cost;
	}
	// パーティーの病気を治す
	public int getAllCureCost() {
		// Members with any dungeonstatus other than -1 are left out of the cure total.
		int cost = 0;
		foreach (CharDataField chardata in getTeamData().Values) {
			if (chardata != null) {
				if (chardata.dungeonstatus == -1) {
					cost = cost + chardata.getCureCost();
				}
			}
		}
		return cost;
	}
	public int getTotalBuildLevel(string id) {
		int no = 0;
		for (int i=0; i < builddata.Length; i++) {
			if (builddata[i].id == id) {
				no = no + builddata[i].level;
			}
		}
		return no;
	}

	#endregion

	#region ダンジョン成功

	/// <summary>
	/// On a miss, a new record is created and stored, so this never returns null.
	/// </summary>
	public DungeonSuccess getFindDungeonData(string dungeonid) {
		if (dungeonsuccess == null) dungeonsuccess = new Dictionary<string, DungeonSuccess>();
		DungeonSuccess successdata = null;
		if (dungeonsuccess.TryGetValue(dungeonid, out successdata)) {
			return successdata;
		}
		successdata = new DungeonSuccess();
		successdata.id = dungeonid;
		dungeonsuccess.Add(successdata.id, successdata);
		return successdata;
	}
	public void incDungeonnum(string id) {
		DungeonSuccess successdata = getFindDungeonData(id);
		successdata.num++;
	}

	/// <summary>
	/// minlv and minturn use 0 as "not set yet". Successes at levels 5 then 3 end with maxlv 5 and
	/// minlv 3.
	/// </summary>
	public void setDungeonsuccess(string id, CharDataField chardata) {
		DungeonSuccess successdata = getFindDungeonData(id);
		successdata.success++;
		if (successdata.maxlv < chardata.level) successdata.maxlv = chardata.level;
		if (successdata.minlv == 0 || successdata.minlv > chardata.level) successdata.minlv = chardata.level;
		if (successdata.maxturn < chardata.dungeonturn) successdata.maxturn = chardata.dungeonturn;
		if (successdata.minturn == 0 || successdata.minturn > chardata.dungeonturn) successdata.minturn = chardata.dungeonturn;
	}
	#endregion
	
}
