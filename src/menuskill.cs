/*
 * Lists skills as buttons for picking one, then using it in battle or raising and lowering its
 * power level in the lab. init sets the mode, moves the panel on screen, enables the matching
 * action button and rebuilds the list through showButton and setButton. setButton hands each
 * button the skill id and this object, and click stores an id in gm.selectskillid and refreshes
 * the info pane. actionUse either hands off to menutarget for ENEMY or TEAM skills or starts the
 * skill at once; it and back finish with unload, which moves the panel to x 480.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuskill : DefenseRPG2 {

	/// <summary>
	/// Found by name in Start and hidden; init enables Use or Up by mode, and showSkillInfo toggles
	/// Down.
	/// </summary>
	GameObject buttonuse;
	GameObject buttonup;
	GameObject buttondown;
	public GameObject buttonobj;
	/// <summary>
	/// "check", "labo" or "battle"; it picks the list filter in showButton, the enabled buttons and
	/// the menu that back reopens.
	/// </summary>
	string mode;
	SkillDataField[] skilldata;
	string selectbutton;

	// Use this for initialization
	void Start () {
		base.Start ();
		this.buttonuse = this.transform.FindChild ("ButtonUse").gameObject;
		this.buttonup = this.transform.FindChild ("ButtonUp").gameObject;
		this.buttondown = this.transform.FindChild ("ButtonDown").gameObject;
		this.buttonuse.SetActive (false);
		this.buttonup.SetActive (false);
		this.buttondown.SetActive (false);
	}

	public void init(string mode){
		this.delSkillInfo ();
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0f, 0f, 0f);
		this.mode = mode;
		// bm and sm are refreshed only when a "battle" object exists; otherwise they keep whatever
		// they held.
		if (GameObject.Find ("battle") != null) {
			this.bm = GameObject.Find ("battle").GetComponent<battleManager> ();
			this.sm = GameObject.Find ("battle").GetComponent<skillManager> ();
		}
		if (mode == "labo") {
			this.buttonup.SetActive (true);
		}
		if (mode == "battle") {
			this.buttonuse.SetActive (true);
		}
		this.showButton ();
		// With the selection cleared, actionUse and actionUp show the not-selected alert until a
		// skill button is clicked.
		this.gm.selectskillid = string.Empty;
	}
	void unload(){
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480f, 0f, 0f);
		this.buttonuse.SetActive (false);
		this.buttonup.SetActive (false);
		this.buttondown.SetActive (false);
	}

	// Update is called once per frame
	void Update () {

	}
	void back(){
		this.gm.SendMessage ("playSE","cancel");
		if (this.mode == "check") {
			this.mm.menuchar.GetComponent<menuchar> ().init ("checkteam");
			this.unload ();
		}
		if (this.mode == "labo") {
			this.mm.menubuild.GetComponent<menubuild> ().init ();
			this.unload ();
		}
		if (this.mode == "battle") {
			this.mm.menucommand.GetComponent<menucommand> ().init ();
			this.unload ();
		}
	}
	void actionUse(){
		// Checks run in order, each stopping with an error alert: no selection, missing required
		// equipment, then too little SP; gm.isFreeskill skips the last two.
		if (this.gm.selectskillid == string.Empty) {
			this.mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), this.gm.getTextData ("alert_notselectskill"), string.Empty, "error");
			return;
		}
		this.gm.SendMessage ("playSE","click");
		int[] orbvalues = this.bm.commandchar.getOrbAt();
		SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
		if (skilldata.needid != string.Empty && !this.gm.isFreeskill) {
			bool isequip = false;
			for (int i=0; i<4; i++) {
				// A slot counts when its equipment id contains needid as a substring and does not
				// contain "NONE"; all four slots are scanned.
				if (this.bm.commandchar.getEquip (i).id.IndexOf (skilldata.needid) > -1 && this.bm.commandchar.getEquip (i).id.IndexOf ("NONE") == -1) {
					isequip = true;
				}
			}
			if (!isequip) {
				this.mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), this.gm.getTextData ("alert_needequip"), string.Empty, "error");
				return;
			}
		}
		if(this.bm.commandchar.getSp() < skilldata.getSP() && !this.gm.isFreeskill){
			this.mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), this.gm.getTextData ("alert_shortsp"), string.Empty, "error");
			return;
		}
		// ENEMY and TEAM skills wait for a target in menutarget, which takes the SP once one is
		// picked; any other target string runs the skill now.
		if(skilldata.target == "ENEMY"){
			this.mm.menutarget.GetComponent<menutarget> ().init ("attackskill");
			this.unload ();
		}else if(skilldata.target == "TEAM"){
			this.mm.menutarget.GetComponent<menutarget> ().init ("teamskill");
			this.unload ();
		}else{
			SkillDataField skis = this.gm.getFindSkillData (this.gm.selectskillid);
			int skillnum = skis.num;
			// Example: num 2, numdex 10 and getDex(1) of 25 give a bonus of 2, so 4 uses; a
			// CHEMICAL-AT type with orb slot 9 or statusup[31] set adds one, making 5.
			if (skis.numdex > 0) {
				int bonus = Mathf.FloorToInt (this.bm.commandchar.getDex (1) / skis.numdex);
				skillnum += bonus;
			}
			if (orbvalues [9] > 0 || this.bm.commandchar.statusup[31] !=0) {
				if (skis.type [0] == "CHEMICAL-AT" || skis.type [1] == "CHEMICAL-AT") {
					skillnum++;
				}
			}
			// One UseSkillData per use, each targeted by bm.getTargetChar from the skill's target
			// string; SP is paid once whatever the count.
			UseSkillData[] usedata = new UseSkillData[skillnum];
			for (int i=0; i<usedata.Length; i++) {
				usedata [i] = new UseSkillData ();
				usedata [i].skilldata = skis;
				usedata [i].targetchar = this.bm.getTargetChar (usedata [i].skilldata.target);
			}
			this.bm.commandchar.decSp (skis.getSP ());
			this.bm.isShowStatus2 = false;
			this.bm.showStatusInfo ();
			// The coroutine runs on this object, and unload only moves the panel rather than
			// deactivating it, so the skill keeps running.
			this.StartCoroutine (this.sm.loadSkill (usedata,true));
			this.unload ();
		}
	}
	void actionUp(){
		if (this.gm.selectskillid == string.Empty) {
			this.mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), this.gm.getTextData ("alert_notselectskill"), string.Empty, "error");
			return;
		}
		// Raising the level requires getSkillPowPoint() of at least 1.
		if (this.gm.playData.getSkillPowPoint() < 1) {
			this.mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), this.gm.getTextData ("alert_shortskillpowpoint"), string.Empty, "error");
			return;
		}
		this.gm.SendMessage ("playSE","save");
		SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
		// In labo mode only skills with a level record are listed, so the selected skill has one
		// here.
		SkillLevelData skilllvdata = this.gm.playData.getFindSkillLevelData (this.gm.selectskillid);
		skilllvdata.powerlv++;
		// Finds the list button by the "Button_" + id name setButton gave it and relabels it as
		// the name followed by " + " and the level.
		GameObject button = GameObject.Find ("Button_" + skilldata.id);
		button.transform.FindChild("TextButton").gameObject.GetComponent<Text>().text = skilldata.name[this.gm.language] + " + " + skilllvdata.powerlv;
		this.showSkillInfo ();
	}
	void actionDown(){
		this.gm.SendMessage ("playSE","cancel");
		SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
		SkillLevelData skilllvdata = this.gm.playData.getFindSkillLevelData (this.gm.selectskillid);
		// Down is shown only while the level is above 0 and showSkillInfo hides it once the level
		// reaches 0, so the button cannot push it below 0.
		skilllvdata.powerlv--;
		GameObject button = GameObject.Find ("Button_" + skilldata.id);
		if (skilllvdata.powerlv > 0) {
			button.transform.FindChild("TextButton").gameObject.GetComponent<Text>().text = skilldata.name[this.gm.language] + " + " + skilllvdata.powerlv;
		} else {
			button.transform.FindChild("TextButton").gameObject.GetComponent<Text>().text = skilldata.name[this.gm.language];
		}
		this.showSkillInfo ();
	}

	void click(string buttonid){
		this.gm.SendMessage ("playSE","click");
		this.gm.selectskillid = buttonid;
		this.showSkillInfo ();
	}

	void showButton(){
		// Clears the earlier buttons but keeps the child named ButtonList.
		foreach (Transform n in this.transform.FindChild ("ScrollView/Vertical").gameObject.transform) {
			if (n.name != "ButtonList") {
				Destroy (n.gameObject);
			}
		}
		CharDataField charData = null;
		// jobno stays -1 in labo mode, where the job entry is never read.
		int jobno = -1;
		if (this.mode == "check") {
			charData = this.gm.playData.getFindTeamData (this.gm.selectcharid);
			jobno = this.gm.getFindJobData (charData.job).no;
		}
		if (this.mode == "battle") {
			this.bm = GameObject.Find ("battle").GetComponent<battleManager> ();
			charData = this.bm.commandchar;
			jobno = this.gm.getFindJobData (charData.job).no;
		}
		foreach (SkillDataField setdata in this.gm.getSkillDataBase().Values) {
			// A skill shows when its job entry is nonzero and no higher than the character's
			// level: at level 12, entries 5 and 12 show, while 0 and 13 do not.
			if (this.mode == "check" && setdata != null && setdata.job [jobno] != 0 && setdata.job [jobno] <= charData.level) {
				this.setButton(setdata);
			}
			// Labo lists skills that have a level record and a num above 0, whatever the job.
			if (this.mode == "labo" && setdata != null && this.gm.playData.getFindSkillLevelData (setdata.id) != null && setdata.num >0) {
				this.setButton (setdata);
			}
			// In battle, isFreeskill lists every skill whatever the job and level.
			if (this.mode == "battle" && setdata != null && (setdata.job [jobno] > 0 && setdata.job [jobno] <= charData.level || this.gm.isFreeskill)) {
				this.setButton (setdata);
			}
		}
	}
	void setButton(SkillDataField skilldata){
		GameObject buttonobj = Instantiate(this.buttonobj);
		buttonobj.transform.SetParent (this.transform.FindChild("ScrollView/Vertical").transform);
		buttonobj.transform.localScale = new Vector3(1f, 1f, 1f);
		buttonobj.transform.FindChild ("ImageIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite>("Image/Icon/Skill/" + skilldata.icon);
		SkillLevelData skilllvdata = this.gm.playData.getFindSkillLevelData (skilldata.id);
		// A missing level record counts as level 0 and shows the plain name.
		int lv = 0;
		if (skilllvdata != null) {
			lv = skilllvdata.powerlv;
		}
		if (lv > 0) {
			buttonobj.transform.FindChild ("TextButton").gameObject.GetComponent<Text> ().text = skilldata.name [this.gm.language] + " + " + lv;
		} else {
			buttonobj.transform.FindChild ("TextButton").gameObject.GetComponent<Text> ().text = skilldata.name [this.gm.language];
		}
		buttonobj.transform.FindChild ("TextSp").gameObject.GetComponent<Text> ().text = string.Empty + skilldata.sp;
		// This name lets actionUp and actionDown find the button with GameObject.Find.
		buttonobj.name = "Button_" + skilldata.id;
		buttonobj.GetComponent<button>().buttonid = skilldata.id;
		buttonobj.GetComponent<button>().menuobject = this.gameObject;
	}
	void showSkillInfo(){
		SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
		SkillLevelData skilllvdata = this.gm.playData.getFindSkillLevelData (this.gm.selectskillid);
		int lv = 0;
		if (skilllvdata != null) {
			lv = this.gm.playData.getFindSkillLevelData (this.gm.selectskillid).powerlv;
		}
		this.transform.FindChild ("Info/Image").GetComponent<Image> ().sprite = Resources.Load<Sprite>("Image/Icon/skill/" + skilldata.icon);
		if (lv > 0) {
			this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text = skilldata.name [this.gm.language] + " + " + lv;
			if (this.mode == "labo") {
				this.buttondown.SetActive (true);
			}
		} else {
			this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text = skilldata.name [this.gm.language];
			if (this.mode == "labo") {
				this.buttondown.SetActive (false);
			}
		}
		this.transform.FindChild ("Info/Text").GetComponent<Text> ().text = skilldata.text [this.gm.language];
		this.transform.FindChild ("Info/TextSp").GetComponent<Text> ().text = string.Empty + skilldata.getSP ();
	}
	void delSkillInfo(){
		// Empties the info pane so no earlier selection stays on show after init.
		this.transform.FindChild ("Info/Image").GetComponent<Image> ().sprite = Resources.Load<Sprite>("Image/background/backclear");
		this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text = string.Empty;
		this.transform.FindChild ("Info/Text").GetComponent<Text> ().text = string.Empty;
		this.transform.FindChild ("Info/TextSp").GetComponent<Text> ().text = string.Empty;
	}
}
