/*
 * Drives the panel for one selected town building or the castle wall: it shows that place's name,
 * up to five caption/value pairs and a scrolling list of action buttons, then handles the ids
 * those buttons carry. init reads gm.selectbuildid, moves the panel on screen and clears the info
 * slots, then fills it through initBuild for ids containing "build" or initGate for ids containing
 * "Wall". initButton makes each list entry from the buttonobj prefab and tags it with the string
 * id that click compares against. Most click branches check a condition or money, play a sound,
 * open another menu through its init, and then call unload. unload moves the panel off screen and
 * destroys the list buttons. Start has to run before init, because init and the fill methods use
 * the Text arrays and child objects that Start caches.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Start calls base.Start and then caches its own child objects, so the base class's setup runs
/// first.
/// </summary>
public class menubuild : DefenseRPG2
{
	/// <summary>
	/// Made again on every init, and the source of the localized names and of the rebuild and
	/// recruit costs.
	/// </summary>
	private BuildDataTable builddattable;
	/// <summary>
	/// Copy of gm.selectbuildid taken at init, such as "build3". click tests it for "build" or
	/// "Wall" to choose between the building and wall rebuild paths.
	/// </summary>
	private string buildid;
	/// <summary>
	/// Number parsed from buildid in initBuild, such as "build3" giving 3. It indexes
	/// gm.playData.builddata and is passed as a string to the demolition dialog.
	/// </summary>
	private int buildno;
	/// <summary>
	/// Entry of gm.playData.builddata for buildno. click reads and changes its level and isaction
	/// when rebuilding.
	/// </summary>
	private TownBuildData builddata;

	/// <summary>
	/// The prefab needs ImageIcon, TextAction and TextActionCost children and a button component,
	/// because initButton looks all of them up.
	/// </summary>
	public GameObject buttonobj;

	private string selectbuttonid;

	/// <summary>
	/// init makes it visible again each time. initGate and the guild branch hide it.
	/// </summary>
	private GameObject buttondemolition;

	/// <summary>
	/// Five caption/value slots under Info, indexed 0 to 4. Each building type fills only the slots
	/// it uses.
	/// </summary>
	private Text[] infocaption;
	private Text[] infotext;

	/// <summary>
	/// Job grid, shown only for the school and hidden again by every init.
	/// </summary>
	private GameObject panelschool;

	void Start ()
	{
		base.Start ();
		buttondemolition = transform.FindChild ("ButtonDemolition").gameObject;
		infocaption = new Text[5];
		infotext = new Text[5];
		for (int i=0; i < 5; i++) {
			// Child names are 1-based, so slot 0 maps to Info/CapText1 and Info/Text1.
			infocaption [i] = transform.FindChild ("Info/CapText" + (i + 1)).GetComponent<Text> ();
			infotext [i] = transform.FindChild ("Info/Text" + (i + 1)).GetComponent<Text> ();
		}
		panelschool = transform.FindChild ("Info/PanelSchool").gameObject;
	}

	public void init ()
	{
		// オブジェクト有効化
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		// 自身のメニュー名称保存
		gm.selectmenu = this.gameObject.name;
		// 建物Data初期化
		builddattable = new BuildDataTable ();
		// 選択建物ID保存
		buildid = gm.selectbuildid;
		// 選択キャラクタ削除
		gm.selectcharid = "";
		// ボタンリソース読込
		buttondemolition.SetActive (true);
		// Every slot is reset to empty text and dark grey. Without this, values from the last
		// building opened would stay, and so would the red colour the tower sets when a raid comes
		// this turn.
		for (int i=0; i < 5; i++) {
			infocaption [i].text = "";
			infotext [i].text = "";
			infocaption [i].color = new Color (0.2f, 0.2f, 0.2f);
			infotext [i].color = new Color (0.2f, 0.2f, 0.2f);
		}
		panelschool.SetActive (false);

		// The two checks are separate and case-sensitive. An id with neither substring leaves the
		// panel with only its reset info slots.
		if (gm.selectbuildid.IndexOf ("build") >= 0) {
			// 建物情報表示
			initBuild ();
		}
		if (gm.selectbuildid.IndexOf ("Wall") >= 0) {
			// 城壁情報表示
			initGate ();
		}
	}

	public void unload ()
	{
		// The panel is moved off screen to x 480 instead of being deactivated; init moves it back
		// to 0.
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		// Destroy removes objects at the end of the frame, so the old buttons still exist while
		// the caller goes on in the same frame.
		foreach (Transform child in transform.FindChild ("ScrollView/Vertical")) {
			Destroy (child.gameObject);
		}
	}

	void Update ()
	{
	}

	private void demolition ()
	{
		// Gives the dialog buildno as a string and this panel's object.
		gm.SendMessage ("playSE", "click");
		mm.dialogdemolition.GetComponent<dialogdemolition> ().init ("" + buildno, gameObject);
	}

	private void back ()
	{
		// The town menu is opened first, then this panel moves away and its buttons are cleared.
		gm.SendMessage ("playSE", "cancel");
		mm.menutown.GetComponent<menutown> ().init ();
		unload ();
	}

	private void initButton (string imageicon, string name, string cost, bool ap, string id)
	{
		GameObject vertical = transform.FindChild ("ScrollView/Vertical").gameObject;
		// SetParent keeps world scale by default, so localScale is set back to 1 afterwards;
		// otherwise the button would take on the scale change from its new parent.
		GameObject act = Instantiate (buttonobj);
		act.transform.SetParent (vertical.transform);
		act.transform.localScale = new Vector3 (1f, 1f, 1f);
		act.transform.FindChild ("ImageIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/icon/" + imageicon);
		act.transform.FindChild ("TextAction").GetComponent<Text> ().text = gm.getTextData (name);
		// The cost string picks the label: "" shows nothing, "-0" shows dashes and the gold word,
		// anything else shows the number. For example "150" becomes "150 " followed by the gold
		// text.
		if (cost == "") {
			act.transform.FindChild ("TextActionCost").GetComponent<Text> ().text = "";
		} else if (cost == "-0") {
			act.transform.FindChild ("TextActionCost").GetComponent<Text> ().text = "----- " + gm.getTextData ("gold");
		} else {
			act.transform.FindChild ("TextActionCost").GetComponent<Text> ().text = cost + " " + gm.getTextData ("gold");
		}
		// buttonid holds the exact strings click checks, such as "serch" or "rebuild".
		act.GetComponent<button> ().menuobject = gameObject;
		act.GetComponent<button> ().buttonid = id;
	}

	// ===================================
	// 城壁メニュー情報初期設定
	// ===================================
	private void initGate ()
	{
		// ボタン初期化
		foreach (Transform child in transform.FindChild ("ScrollView/Vertical")) {
			// Clears the list before the wall's four buttons are added; initGate is also called
			// again after a repair.
			Destroy (child.gameObject);
		}
		// The wall tutorial opens only when tutorial is 2 and tutorial_wall is 1. Every building
		// branch uses the same pattern with its own flag.
		if (gm.playData.tutorial == 2 && gm.playData.tutorial_wall == 1) {
			mm.tutorial.GetComponent<tutorialManager> ().init ("wall");
		}
		// The caption joins "LV", the wall level and the localized name, which is picked by
		// gm.language.
		transform.FindChild ("Info/TextCaption").GetComponent<Text> ().text = "LV" + gm.playData.getWallLevel () + " " + builddattable.getFieldData ("wall").name [gm.language];
		// 城壁の修復
		initButton ("icon_repair", "repair", "" + gm.playData.getRepairCost (), true, "repair");
		// The ids "serch" and "serchcheck" are spelled this way to match the branches in click.
		initButton ("icon_search", "search", "", true, "serch");
		initButton ("icon_search", "searchcheck", "", true, "serchcheck");
		// 城壁の建て替え
		initButton ("icon_build", "buildlevelup", "" + gm.playData.getWallRebuildcost (), true, "rebuild");
		// The wall never offers demolition.
		buttondemolition.SetActive (false);
		infocaption [0].text = gm.getTextData ("wall");
		// Shows wall HP as current over max, such as "550 / 900".
		infotext [0].text = gm.playData.castledata.getHp () + " / " + gm.playData.castledata.getMaxhp ();
	}

	// ===================================
	// 施設メニュー情報初期設定
	// ===================================
	private void initBuild ()
	{
		// "build12" becomes 12. int.Parse throws if what remains after removing "build" is not a
		// whole number.
		buildno = int.Parse (buildid.Replace ("build", ""));
		builddata = gm.playData.builddata [buildno];
		// ボタン初期化
		foreach (Transform child in transform.FindChild ("ScrollView/Vertical")) {
			// Old list buttons are removed before this building's set is added.
			Destroy (child.gameObject);
		}

		// 建物名表示
		transform.FindChild ("Info/TextCaption").GetComponent<Text> ().text = "LV" + builddata.level + " " + builddattable.getFieldData (builddata.id).name [gm.language];
		// The branches below are separate ifs on builddata.id. An id none of them matches gets
		// only the caption and an empty button list.
		if (builddata.id == "guild") {
			// ギルド
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_guild == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("guild");
			}
			// ボタン生成
			if (gm.playData.isrecruit) {
				initButton ("icon_recruit", "recruit2", "0", false, "recruit");
			} else {
				initButton ("icon_recruit", "recruit", "" + builddattable.getCostRecruit (builddata), true, "recruit");
			}
			initButton ("icon_checkteam", "checkteam", "", false, "checkteam");
			initButton ("icon_equipment", "equipteam", "", false, "equipteam");
			initButton ("icon_member", "memberteam", "", false, "memberteam");
			initButton ("icon_retire", "retireteam", "", false, "retireteam");
			initButton ("icon_item", "checkitem", "", false, "checkitem");
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// Only the guild and the wall hide demolition; other buildings keep the button init
			// made visible.
			buttondemolition.SetActive (false);
			// 情報表示
			infocaption [0].text = gm.getTextData ("teamnum");
			infotext [0].text = gm.playData.getTeamDataNum () + " / " + gm.playData.getMaxteamNum ();
			infocaption [1].text = gm.getTextData ("teammember");
			infotext [1].text = "" + gm.playData.getTotalTeamMember ();
			infocaption [2].text = gm.getTextData ("itemnum");
			infotext [2].text = gm.playData.getItemNum () + " / " + gm.playData.getDepotableNum ();
			gm.selectitemid = "";
			gm.selectcategoryid = "all";
		}
		if (builddata.id == "house") {
			// 幽霊屋敷
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_house == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("house");
			}
			// ボタン生成
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			infocaption [0].text = gm.getTextData ("residentnum");
			// Current residents over the maximum this house allows.
			infotext [0].text = builddata.people + " / " + builddata.getMaxResident ();
		}
		if (builddata.id == "tower") {
			// タワー
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_tower == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("tower");
			}
			// ボタン生成
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			if (builddata.level > gm.playData.raidturn) {
				infocaption [0].text = gm.getTextData ("raidinfo");
				if (gm.playData.raidturn == 0) {
					infotext [1].color = new Color (1, 0, 0);
					infotext [1].text = gm.getTextData ("raidthisturn");
				} else {
					infotext [1].text = gm.playData.raidturn + gm.getTextData ("raidturn");
				}
			} else {
				infocaption [0].text = gm.getTextData ("raidinfo");
				infotext [1].text = gm.getTextData ("noraid");
			}
			CharDataTable characterdata = new CharDataTable ();
			// Copies the "TOWER" enemy record and scales two of its capa values by the building
			// level. For example, capa[2] of 10 at level 3 shows 30.
			CharDataField towerdata = characterdata.getEnemydata ("TOWER", 1, 2).clone ();
			infocaption [3].text = gm.getTextData ("at_tower");
			infotext [3].text = "" + (towerdata.capa [2] * builddata.level);
			infocaption [4].text = gm.getTextData ("spr_tower");
			infotext [4].text = "" + (towerdata.capa [3] * builddata.level);
		}
		if (builddata.id == "shop") {
			// よろず屋
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_shop == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("shop");
			}
			// ボタン生成
			initButton ("icon_buy", "buyequip", "", false, "buyequip");
			initButton ("icon_buy", "buyitem", "", false, "buyitem");
			initButton ("icon_sell", "sell", "", false, "sell");
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			int itemnum = 0;
			// Counts items whose shop value is non-zero and whose dep is strictly below the total
			// shop level. With a total of 2, items with dep 0 and 1 count.
			foreach (ItemDataField item in gm.getItemDataBase().Values) {
				if (item != null && item.shop != 0 && item.dep < gm.playData.getTotalBuildLevel ("shop")) {
					itemnum++;
				}
			}
			infocaption [0].text = gm.getTextData ("shopitemnum");
			infotext [0].text = "" + itemnum;
			infocaption [1].text = gm.getTextData ("itemnum");
			infotext [1].text = gm.playData.getItemNum () + " / " + gm.playData.getDepotableNum ();
			// The shop, depot, guild and workshop clear the selected item and set the category to
			// "all" so the item menus they open begin unfiltered.
			gm.selectitemid = "";
			gm.selectcategoryid = "all";
		}
		if (builddata.id == "market") {
			// 市場
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_market == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("market");
			}
			// ボタン生成
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
		}
		if (builddata.id == "farm") {
			// 農場
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_farm == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("farm");
			}
			// ボタン生成
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
		}
		if (builddata.id == "factory") {
			// 工房
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_factory == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("factory");
			}
			// ボタン生成
			initButton ("icon_remodeling", "remodeling", "", true, "remodeling");
			initButton ("icon_dissolution", "dissolution", "", true, "dissolution");
			initButton ("icon_powerup", "powerup", "", true, "powerup");
			gm.selectitemid = "";
			gm.selectcategoryid = "all";

			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
		}
		if (builddata.id == "training") {
			// 修練場
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_training == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("training");
			}
			// ボタン生成
			initButton ("icon_training", "training", "", true, "training");
			string cost = "";
			if (gm.playData.getJointTrainingCost () > 0) {
				cost = "" + gm.playData.getJointTrainingCost ();
			}
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			int membernum = 0;
			int totallevel = 0;
			// Counts the team entries that are not null and adds up their levels, for the average
			// shown below.
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					membernum = membernum + 1;
					totallevel = totallevel + chardata.level;
				}
			}
			infocaption [0].text = gm.getTextData ("trainingpoint");
			infotext [0].text = "" + gm.playData.trainingnum + " " + gm.getTextData ("point");
			infocaption [1].text = gm.getTextData ("teamnum");
			infotext [1].text = "" + gm.playData.getTeamDataNum ();
			if (membernum > 0) {
				// Integer division rounds the average down, such as levels 3 and 4 giving 3; with
				// no team, membernum stays 0 and the average is not shown.
				int avelevel = totallevel / membernum;
				infocaption [2].text = gm.getTextData ("avelevel");
				infotext [2].text = "" + avelevel;
			}
		}
		if (builddata.id == "laboratory") {
			// 研究所
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_laboratory == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("laboratory");
			}
			// addSkillData runs every time the laboratory panel opens, and again in click just
			// before a laboratory rebuild.
			gm.playData.addSkillData ();
			// ボタン生成
			initButton ("icon_research", "research", "", true, "research");
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			infocaption [0].text = gm.getTextData ("labopoint");
			infotext [0].text = "" + gm.playData.getSkillPowPoint () + " " + gm.getTextData ("point");
			infocaption [1].text = gm.getTextData ("skillnum");
			infotext [1].text = "" + gm.playData.getSkillNum ();
		}
		if (builddata.id == "school") {
			// 学校
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_school == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("school");
			}
			// ボタン生成
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			infocaption [0].text = gm.getTextData ("jobnum");
			infotext [0].text = "" + gm.playData.getSchoolLevel ();

			panelschool.SetActive (true);
			JobDataField[] jobdata = gm.playData.getSchoolJob ();
			// 表示リソース初期化
			for (int i=0; i < 14; i++) {
				// All 14 job slots are cleared to the backclear sprite and empty text first, so
				// jobs from an earlier opening do not remain. The fill loop below expects
				// getSchoolJob to return at most 14 jobs, since it looks up Image and job children
				// by index.
				panelschool.transform.FindChild ("Image" + i).GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/background/backclear");
				panelschool.transform.FindChild ("job" + i).GetComponent<Text> ().text = "";
			}
			// 表示リソース設定
			for (int i=0; i < jobdata.Length; i++) {
				// Loads every sprite under "Image/char/<job id>_m" and uses the first one.
				panelschool.transform.FindChild ("Image" + i).GetComponent<Image> ().sprite = Resources.LoadAll<Sprite> ("Image/char/" + jobdata [i].id + "_m") [0];
				Text job = panelschool.transform.FindChild ("job" + i).GetComponent<Text> ();
				// The text was just cleared, so this leaves only the localized job name.
				job.text = job.text + "" + jobdata [i].name [gm.language];
			}
		}
		if (builddata.id == "hospital") {
			// 病院
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_hospital == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("hospital");
			}
			// ボタン生成
			initButton ("icon_cure", "cure", "", true, "cure");
			initButton ("icon_cure", "allcure", "" + gm.playData.getAllCureCost (), true, "allcure");
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			int damagednum = 0;
			int totalnum = 0;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				// Counts only members with dungeonstatus -1 who are below max HP, and adds up
				// their missing HP. Members at 80/100 and 50/60 give 2 damaged and 30 in total.
				if (chardata != null && chardata.getHp () < chardata.getMaxhp () && chardata.dungeonstatus == -1) {
					damagednum = damagednum + 1;
					totalnum = totalnum + (chardata.getMaxhp () - chardata.getHp ());
				}
			}
			infocaption [0].text = gm.getTextData ("damageteam");
			infotext [0].text = "" + damagednum;
			infocaption [1].text = gm.getTextData ("damagenum");
			infotext [1].text = "" + totalnum;
		}
		if (builddata.id == "depot") {
			// 倉庫
			if (gm.playData.tutorial == 2 && gm.playData.tutorial_depot == 1) {
				mm.tutorial.GetComponent<tutorialManager> ().init ("depot");
			}
			// ボタン生成
			initButton ("icon_item", "checkitem", "", false, "checkitem");
			initButton ("icon_build", "buildlevelup", "" + builddattable.getCostRebuild (builddata), true, "rebuild");
			// 情報表示
			infocaption [0].text = gm.getTextData ("itemnum");
			infotext [0].text = gm.playData.getItemNum () + " / " + gm.playData.getDepotableNum ();
			gm.selectitemid = "";
			gm.selectcategoryid = "all";
		}
	}

	/// <summary>
	/// Each button id has its own if. A failed check shows an alert and returns, leaving the panel
	/// and the data unchanged.
	/// </summary>
	private void click (string buttonid)
	{
		// 建て替えを行った場合
		if (buttonid == "rebuild") {
			if (buildid.IndexOf ("build") >= 0) {
				// 建て替え可能判定
				if (!builddata.isaction && !gm.isFreebuild) {
					mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData ("alert_cantrebuildturn"), "", "error");
					return;
				}
				// お金が足りているか判定
				if (gm.playData.getMoney () < builddattable.getCostRebuild (builddata) && !gm.isFreebuild) {
					mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_coin"), gm.getTextData ("alert_shortmoney"), "", "error");
					return;
				}
				gm.SendMessage ("playSE", "build");
				// For the laboratory, addSkillData is called before the level goes up.
				if (builddata.id == "laboratory") {
					gm.playData.addSkillData ();
				}
				builddata.isaction = false;
				if (!gm.isFreebuild) {
					// The cost is taken before level++, so the charge is the price at the current
					// level, the same figure the button showed.
					gm.playData.decMoney (builddattable.getCostRebuild (builddata));
				}
				builddata.level++;
				// The town menu opens and this panel unloads before the effect is made, so the
				// effect reads the new level.
				mm.menutown.GetComponent<menutown> ().init ();
				unload ();

				// エフェクト表示
				GameObject eff = gm.instancePrefab ("effectRebuild");
				eff.transform.SetParent (GameObject.Find ("town").transform);
				// Shows text such as "Lv 4" at the position of gm.selectbuildobj.
				eff.GetComponent<effectIncome> ().init ("Lv " + builddata.level, gm.selectbuildobj.transform.position);
			}
			if (buildid.IndexOf ("Wall") >= 0) {
				// お金が足りているか判定
				if (gm.playData.getMoney () < gm.playData.getWallRebuildcost () && !gm.isFreebuild) {
					mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_coin"), gm.getTextData ("alert_shortmoney"), "", "error");
					return;
				}
				gm.SendMessage ("playSE", "build");
				if (!gm.isFreebuild) {
					gm.playData.decMoney (gm.playData.getWallRebuildcost ());
				}
				gm.playData.castledata.level++;
				// Max HP becomes level × 300 and HP goes up by 300. Going from level 2 to 3 sets
				// the max to 900 and raises HP by 300.
				gm.playData.castledata.setMaxhp (gm.playData.castledata.level * 300);
				gm.playData.castledata.incHp (300);
				// 城画像更新
				GameObject.Find ("town").GetComponent<town> ().showBuild ();
				mm.menutown.GetComponent<menutown> ().init ();
				unload ();

				// エフェクト表示
				GameObject eff = gm.instancePrefab ("effectRebuild");
				eff.transform.SetParent (GameObject.Find ("town").transform);
				// The wall effect appears at a fixed position (0,120,0), not at a selected object.
				eff.GetComponent<effectIncome> ().init ("Lv " + gm.playData.castledata.level,new Vector3(0,120,0));
			}
		}
		// 城壁を修復した場合
		if (buttonid == "repair") {
			// お金が足りているか判定
			if (gm.playData.getMoney () < gm.playData.getRepairCost ()) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_coin"), gm.getTextData ("alert_shortmoney"), "", "error");
				return;
			}
			if (gm.playData.castledata.getHp () >= gm.playData.castledata.getMaxhp ()) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_repair"), gm.getTextData ("alert_fullwall"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "build");
			// The cost is read before HP is restored, so the charge matches the damage as it was
			// shown.
			gm.playData.decMoney (gm.playData.getRepairCost ());
			gm.playData.castledata.setHp (gm.playData.castledata.getMaxhp ());
			infocaption [0].text = gm.getTextData ("wall");
			infotext [0].text = gm.playData.castledata.getHp () + " / " + gm.playData.castledata.getMaxhp ();
			// After repair the wall's list is rebuilt, so the repair button shows the new cost.
			initGate ();
		}

		// 潜入を行った場合
		if (buttonid == "serch") {
			// A member with dungeonstatus -1 counts as available. At least one is needed before
			// the dungeon menu opens.
			bool haswaiting = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.dungeonstatus == -1) {
					haswaiting = true;
				}
			}
			if (!haswaiting) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_search"), gm.getTextData ("alert_noserchableteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menudungeon.GetComponent<menudungeon> ().init ();
			unload ();
		}
		// 潜入状況確認を行った場合
		if (buttonid == "serchcheck") {
			// serchcheck needs the opposite: at least one member with dungeonstatus above -1.
			bool hasaway = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.dungeonstatus > -1) {
					hasaway = true;
				}
			}
			if (!hasaway) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_search"), gm.getTextData ("alert_nodungeonteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menudungeoncheck.GetComponent<menudungeoncheck> ().init ();
			unload ();
		}

		// 職業紹介を行った場合
		if (buttonid == "recruit") {
			// お金が足りているか判定
			if (!gm.playData.isrecruit && gm.playData.getMoney () < builddattable.getCostRecruit (builddata)) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_coin"), gm.getTextData ("alert_shortmoney"), "", "error");
				return;
			}
			// 人口が足りているか判定
			if (!gm.playData.isrecruit && gm.playData.getPopulation () < 100) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_population"), gm.getTextData ("alert_norecruit"), "", "error");
				return;
			}
			// メンバー紹介のSEを鳴らす
			if (!gm.playData.isrecruit) {
				gm.SendMessage ("playSE", "recruit");
				gm.playData.decMoney (builddattable.getCostRecruit (builddata));
			} else {
				gm.SendMessage ("playSE", "click");
			}
			mm.menujob.GetComponent<menujob> ().init ();
			unload ();
		}

		// チーム確認を行った場合
		if (buttonid == "checkteam") {
			// checkteam, equipteam, memberteam and retireteam share this check: at least one team
			// entry that is not null. Each then opens the character menu in its own mode.
			bool hasmember = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					hasmember = true;
				}
			}
			if (!hasmember) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_checkteam"), gm.getTextData ("alert_noteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("checkteam");
			unload ();
		}
		// チーム編成を行った場合
		if (buttonid == "equipteam") {
			bool hasmember = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					hasmember = true;
				}
			}
			if (!hasmember) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_checkteam"), gm.getTextData ("alert_noteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("equipteam");
			unload ();
		}
		// メンバー交代を行った場合
		if (buttonid == "memberteam") {
			bool hasmember = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					hasmember = true;
				}
			}
			if (!hasmember) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_checkteam"), gm.getTextData ("alert_noteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("memberteam");
			unload ();
		}
		// チーム解散を行った場合
		if (buttonid == "retireteam") {
			bool hasmember = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					hasmember = true;
				}
			}
			if (!hasmember) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_checkteam"), gm.getTextData ("alert_noteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("retireteam");
			unload ();
		}

		// アイテム確認を行った場合
		if (buttonid == "checkitem") {
			// Opens the item menu with no check, even when there are no items.
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem> ().init ("checkitem");
			unload ();
		}

		// 装備購入を行った場合
		if (buttonid == "buyequip") {
			gm.SendMessage ("playSE", "click");
			// Sets the category to WEP before the purchase menu opens, replacing the "all" the
			// shop set.
			gm.selectcategoryid = "WEP";
			mm.menuchar.GetComponent<menuchar> ().init ("buy");
			unload ();
		}
		// アイテム購入を行った場合
		if (buttonid == "buyitem") {
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem> ().init ("buyitem");
			unload ();
		}
		// アイテム売却を行った場合
		if (buttonid == "sell") {
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem> ().init ("sell");
			unload ();
		}
		// 修錬を行った場合
		if (buttonid == "training") {
			// Training needs at least one member with dungeonstatus -1, the same test as serch,
			// but it shows a different alert.
			bool haswaiting = false;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.dungeonstatus == -1) {
					haswaiting = true;
				}
			}
			if (!haswaiting) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_checkteam"), gm.getTextData ("alert_nowaitingteam"), "", "error");
				return;
			}
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("training");
			unload ();
		}
		// 研究を行った場合
		if (buttonid == "research") {
			gm.SendMessage ("playSE", "click");
			mm.menuskill.GetComponent<menuskill> ().init ("labo");
			unload ();
		}
		// 改造を行った場合
		if (buttonid == "remodeling") {
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem>().init("remodeling");
			unload ();
		}
		// 分解を行った場合
		if (buttonid == "dissolution") {
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem>().init("dissolution");
			unload ();
		}
		// パワーアップを行った場合
		if (buttonid == "powerup") {
			gm.SendMessage ("playSE", "click");
			mm.menuitem.GetComponent<menuitem>().init("powerup");
			unload ();
		}
		// 治療を行った場合
		if (buttonid == "cure") {
			gm.SendMessage ("playSE", "click");
			mm.menuchar.GetComponent<menuchar> ().init ("cure");
			unload ();
		}
		// 全員の治療を行った場合
		if (buttonid == "allcure") {
			// お金が足りているか判定
			if (gm.playData.getMoney () < gm.playData.getAllCureCost ()) {
				mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), "", gm.getTextData ("alert_shortmoney"), "error");
				return;
			}
			gm.SendMessage ("playSE", "cure");
			gm.playData.decMoney (gm.playData.getAllCureCost ());
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.dungeonstatus == -1) {
					chardata.setHp (chardata.getMaxhp ());
					chardata.setSp (chardata.getMaxsp ());
				}
			}
			int damagednum = 0;
			int totalnum = 0;
			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null && chardata.getHp () < chardata.getMaxhp ()) {
					damagednum = damagednum + 1;
					totalnum = totalnum + (chardata.getMaxhp () - chardata.getHp ());
				}
			}
			infocaption [0].text = gm.getTextData ("damageteam");
			infotext [0].text = "" + damagednum;
			infocaption [1].text = gm.getTextData ("damagenum");
			infotext [1].text = "" + totalnum;
			// initBuild rebuilds the hospital buttons so the allcure cost is current, and it
			// recounts slots 0 and 1 with its own in-town filter.
			initBuild ();
		}
	}
}
