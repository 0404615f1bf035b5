/*
 * Waits for a target to be tapped in battle, then carries out the chosen action. init records the
 * mode, moves the panel on screen, fetches the battle components and sends bm showTargetEnemy or
 * showTargetTeam. Update hit-tests each mouse press against 2D colliders, reads the target number
 * from the collider's name, and for the matching mode attacks, runs a skill or uses an item before
 * calling unload. back hides the targets and reopens menucommand, menuskill or menuitem for the
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class menutarget : DefenseRPG2 {

	/// <summary>
	/// attack, attackskill, attackitem, teamskill or teamitem; each Update branch and each back
	/// case matches one.
	/// </summary>
	string targetmode;
	/// <summary>
	/// True from init until unload, so presses are handled only while the panel is shown.
	/// </summary>
	bool istouch;


	// Use this for initialization
	void Start () {
		base.Start ();
		this.istouch = false;
	}

	public void init(string mode){
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0f, 0f, 0f);
		this.istouch = true;
		// Requires a GameObject named "battle" carrying battleManager and skillManager.
		this.bm = GameObject.Find ("battle").GetComponent<battleManager> ();
		this.sm = GameObject.Find ("battle").GetComponent<skillManager> ();
		this.targetmode = mode;
		if (this.targetmode == "attack") {
			this.bm.SendMessage ("showTargetEnemy");
		}
		if (this.targetmode == "attackskill" || this.targetmode == "attackitem") {
			this.bm.SendMessage ("showTargetEnemy");
		}
		if (this.targetmode == "teamskill" || this.targetmode == "teamitem") {
			this.bm.SendMessage ("showTargetTeam");
		}
	}
	void unload(){
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480f, 0f, 0f);
		this.istouch = false;
	}


	// Update is called once per frame
	void Update () {

		if (this.istouch && Input.GetMouseButtonDown (0)) {
			// OverlapPoint returns a collider at the world point, if any, so only objects with a
			// 2D collider can be picked.
			Vector2 touchPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D touchObject = Physics2D.OverlapPoint (touchPos);
			if (touchObject) {
				string touchname = touchObject.gameObject.name.ToString ();
				if (this.targetmode == "attack" && touchname.IndexOf ("enemy") > -1) {
					// A name like "enemy3" gives index 3 into enemydata; what follows the prefix
					// must parse as an int.
					int enemyno = int.Parse (touchname.Replace ("enemy", string.Empty));
					// Empty slots and enemies with battlestatus -1 are ignored and the press does
					// nothing.
					if (this.gm.playData.enemydata [enemyno] == null || this.gm.playData.enemydata [enemyno].battlestatus == -1) {
						return;
					}
					// Slot 0 can be picked only when getIsBoss() is true.
					if (!this.bm.getIsBoss () && enemyno == 0) {
						return;
					}
					this.gm.SendMessage ("playSE","click");
					this.bm.targetchar = this.gm.playData.enemydata [enemyno];
					this.bm.SendMessage ("hideTargetEnemy");
					this.bm.isShowStatus2 = false;
					this.bm.showStatusInfo ();
					this.bm.attack (0, 100, null, 0);
					this.unload ();
				}

				if (this.targetmode == "attackskill" && touchname.IndexOf ("enemy") > -1) {
					int enemyno = int.Parse (touchname.Replace ("enemy", string.Empty));
					if (this.gm.playData.enemydata [enemyno] == null || this.gm.playData.enemydata [enemyno].battlestatus == -1) {
						return;
					}
					if (!this.bm.getIsBoss () && enemyno == 0) {
						return;
					}
					this.gm.SendMessage ("playSE","click");
					this.bm.targetchar = this.gm.playData.enemydata [enemyno];
					this.bm.SendMessage ("hideTargetEnemy");
					// The use count is worked out as in menuskill.actionUse: num, plus getDex(1) /
					// numdex rounded down, plus one for a CHEMICAL-AT type.
					int[] orbvalues = this.bm.commandchar.getOrbAt ();
					SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
					int skillnum = skilldata.num;
					if (skilldata.numdex > 0) {
						int bonus = Mathf.FloorToInt (this.bm.commandchar.getDex (1) / skilldata.numdex);
						skillnum += bonus;
					}
					if (orbvalues [9] > 0 || this.bm.commandchar.statusup [31] != 0) {
						if (skilldata.type [0] == "CHEMICAL-AT" || skilldata.type [1] == "CHEMICAL-AT") {
							skillnum++;
						}
					}
					UseSkillData[] usedata = new UseSkillData[skillnum];
					for (int s=0; s<usedata.Length; s++) {
						usedata [s] = new UseSkillData ();
						usedata [s].skilldata = skilldata;
						usedata [s].targetchar = this.bm.getTargetChar (usedata [s].skilldata.target);
					}
					// The SP that menuskill left unpaid for targeted skills is taken here, once.
					this.bm.commandchar.decSp (skilldata.getSP ());
					this.bm.isShowStatus2 = false;
					this.bm.showStatusInfo ();
					this.StartCoroutine (this.sm.loadSkill (usedata,true));
					this.unload ();
				}
				if (this.targetmode == "attackitem" && touchname.IndexOf ("enemy") > -1) {
					int enemyno = int.Parse (touchname.Replace ("enemy", string.Empty));
					if (this.gm.playData.enemydata [enemyno] == null || this.gm.playData.enemydata [enemyno].battlestatus == -1) {
						return;
					}
					if (!this.bm.getIsBoss () && enemyno == 0) {
						return;
					}
					this.gm.SendMessage ("playSE","click");
					this.bm.targetchar = this.gm.playData.enemydata [enemyno];
					this.bm.SendMessage ("hideTargetEnemy");
					ItemDataField itemdata = this.gm.playData.getFindDepotData (this.gm.selectitemid);
					SkillDataField skilldata = this.gm.getFindSkillData (itemdata.useskill);
					// Example: usenum 1 drops to 0 and the item is deleted; a usenum already 0
					// also deletes it, while a negative one is left alone and the item kept.
					if (itemdata.usenum > 0) {
						itemdata.usenum--;
					}
					if (itemdata.usenum == 0) {
						this.gm.playData.delItem (this.gm.selectitemid);
					}
					// Items use the skill's num alone, with no dex or CHEMICAL-AT bonus, and cost
					// no SP.
					int skillnum = skilldata.num;
					UseSkillData[] usedata = new UseSkillData[skillnum];
					for (int i=0; i<usedata.Length; i++) {
						usedata [i] = new UseSkillData ();
						usedata [i].skilldata = skilldata;
						usedata [i].targetchar = this.bm.getTargetChar (usedata [i].skilldata.target);
					}
					this.bm.isShowStatus2 = false;
					this.bm.showStatusInfo ();
					this.StartCoroutine (this.sm.loadSkill (usedata,true));
					this.unload ();
				}
				if (this.targetmode == "teamskill" && touchname.IndexOf ("team") > -1) {
					// A name like "team2" is matched against each character's sortiestatus; if
					// several match, the last one enumerated wins, and no match ignores the press.
					int teamid = int.Parse (touchname.Replace ("team", string.Empty));
					CharDataField targetchar = null;
					foreach (CharDataField charData in this.gm.playData.getTeamData().Values) {
						if (charData != null) {
							if (charData.sortiestatus == teamid) {
								targetchar = charData;
							}
						}
					}
					if (targetchar == null) {
						return;
					}
					this.gm.SendMessage ("playSE","click");
					this.bm.teamchar = targetchar;
					this.bm.SendMessage ("hideTargetTeam");
					SkillDataField skilldata = this.gm.getFindSkillData (this.gm.selectskillid);
					// Unlike the enemy branch, the team skill count is num alone, with no dex or
					// CHEMICAL-AT bonus.
					int skillnum = skilldata.num;
					UseSkillData[] usedata = new UseSkillData[skillnum];
					for (int i=0; i<usedata.Length; i++) {
						usedata [i] = new UseSkillData ();
						usedata [i].skilldata = skilldata;
						usedata [i].targetchar = this.bm.getTargetChar (usedata [i].skilldata.target);
					}
					this.bm.commandchar.decSp (skilldata.getSP ());
					this.bm.isShowStatus2 = false;
					this.bm.showStatusInfo ();
					this.StartCoroutine (this.sm.loadSkill (usedata,true));
					this.unload ();
				}
				if (this.targetmode == "teamitem" && touchname.IndexOf ("team") > -1) {
					int teamid = int.Parse (touchname.Replace ("team", string.Empty));
					CharDataField targetchar = null;
					foreach (CharDataField charData in this.gm.playData.getTeamData().Values) {
						if (charData != null) {
							if (charData.sortiestatus == teamid) {
								targetchar = charData;
							}
						}
					}
					if (targetchar == null) {
						return;
					}
					this.gm.SendMessage ("playSE","click");
					this.bm.teamchar = targetchar;
					this.bm.SendMessage ("hideTargetTeam");
					// Item handling matches the enemy branch: one use is spent and a count at 0
					// deletes the item.
					ItemDataField itemdata = this.gm.playData.getFindDepotData (this.gm.selectitemid);
					SkillDataField skilldata = this.gm.getFindSkillData (itemdata.useskill);
					if (itemdata.usenum > 0) {
						itemdata.usenum--;
					}
					if (itemdata.usenum == 0) {
						this.gm.playData.delItem (this.gm.selectitemid);
					}
					int skillnum = skilldata.num;
					UseSkillData[] usedata = new UseSkillData[skillnum];
					for (int i=0; i<usedata.Length; i++) {
						usedata [i] = new UseSkillData ();
						usedata [i].skilldata = skilldata;
						usedata [i].targetchar = this.bm.getTargetChar (usedata [i].skilldata.target);
					}
					this.bm.isShowStatus2 = false;
					this.bm.showStatusInfo ();
					this.StartCoroutine (this.sm.loadSkill (usedata,true));
					this.unload ();
				}
			}
		}
	}
	/// <summary>
	/// Each mode hides its own targets and reopens its menu: skills go back to menuskill in
	/// "battle" mode and items to menuitem in "use" mode.
	/// </summary>
	void back(){
		this.gm.SendMessage ("playSE","cancel");
		if(this.targetmode == "attack"){
			this.bm.SendMessage ("hideTargetEnemy");
			this.mm.menucommand.GetComponent<menucommand> ().init ();
			this.unload ();
		}
		if(this.targetmode == "attackskill"){
			this.bm.SendMessage ("hideTargetEnemy");
			this.mm.menuskill.GetComponent<menuskill> ().init ("battle");
			this.unload ();
		}
		if(this.targetmode == "teamskill"){
			this.bm.SendMessage ("hideTargetTeam");
			this.mm.menuskill.GetComponent<menuskill> ().init ("battle");
			this.unload ();
		}
		if(this.targetmode == "attackitem"){
			this.bm.SendMessage ("hideTargetEnemy");
			this.mm.menuitem.GetComponent<menuitem> ().init ("use");
			this.unload ();
		}
		if(this.targetmode == "teamitem"){
			this.bm.SendMessage ("hideTargetTeam");
			this.mm.menuitem.GetComponent<menuitem> ().init ("use");
			this.unload ();
		}
	}
}
