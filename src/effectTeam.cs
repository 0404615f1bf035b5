/*
 * Shows one sortie slot of the team in battle, with the slot parsed from a name such as "team3". A
 * half-second coroutine fills the HP/SP labels and, while the battle manager requests status
 * display, cycles buff and debuff icons with blanks between them. The public coroutine
 * showCharChip positions the slot and draws up to ten HP chips. Both find the member through
 * sortieteam and getFindTeamData, and treat no member, zero HP or a non-zero first debuff as
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class effectTeam : DefenseRPG2 {

	private GameObject statusobj;
	private bool isreshow;
	private bool isstatus;
	private bool isshowturn;
	private int sortieno;
	private int counttime;
	private int statusno;
	private List<Sprite> statusicons;
	private Text[] hpobj;
	private Text[] spobj;
	private Image iconobj;
	private int basemember;
	private SpriteRenderer[] chipobj;
	private Sprite clearimage;

	// Use this for initialization
	void Start () {
		base.Start ();
		this.isreshow = true;
		this.statusobj = this.transform.FindChild ("Canvas").gameObject;
		this.statusobj.SetActive (false);
		this.isstatus = false;
		this.sortieno = int.Parse (this.gameObject.name.Replace ("team", string.Empty));
		this.isshowturn = true;
		this.counttime = 0;
		this.statusno = 0;
		this.hpobj = new Text[5];
		this.spobj = new Text[5];
		int i = 0;
		int j = 0;
		// Fills hpobj with children of Canvas/HPSP whose names contain Hp and spobj with those
		// containing Sp, in child order, five of each.
		foreach (Transform child in this.transform.FindChild ("Canvas/HPSP").gameObject.transform) {
			if (child.name.IndexOf ("Hp") > -1) {
				this.hpobj [i] = child.gameObject.GetComponent<Text> ();
				i++;
			}
			if (child.name.IndexOf ("Sp") > -1) {
				this.spobj [j] = child.gameObject.GetComponent<Text> ();
				j++;
			}
		}
		this.iconobj = this.transform.FindChild ("Canvas/Status").GetComponent<Image> ();
		this.basemember = 0;
		this.chipobj = new SpriteRenderer[10];
		for (int k = 0; k < 10; k++) {
			this.chipobj[k] = this.transform.FindChild("char"+k).GetComponent<SpriteRenderer>();
		}
		this.clearimage = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
		StartCoroutine(this.showStatusIcon ());
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void startStatusInfo(){
		// Makes the next polling tick rebuild the icons and HP/SP text even while display stays
		// on.
		this.isreshow = true;
	}

	private IEnumerator showStatusIcon(){
		while (true) {
			CharDataField chardata = null;
			if(this.gm.playData.sortieteam[this.sortieno] != string.Empty){
				chardata = this.gm.playData.getFindTeamData(this.gm.playData.sortieteam[this.sortieno]);
			}
			// A set statusdown entry 0 hides the panel, as death or an empty slot does.
			if(chardata != null && chardata.getHp() > 0 && chardata.statusdown[0] == 0){
				if(this.bm.isShowStatus1 || this.bm.isShowStatus2){
					this.statusobj.SetActive(true);
					if(this.isreshow){
						this.isreshow = false;
						//ステータスリストを取得
						Sprite[] iconup = Resources.LoadAll<Sprite>("Image/icon/icon_statusup");
						Sprite[] icondown = Resources.LoadAll<Sprite>("Image/icon/icon_statusdown");
						this.statusicons = new List<Sprite>();
						for(int i = 0; i < chardata.statusup.Length; i++){
							if(chardata.statusup[i] != 0){
								this.statusicons.Add(iconup[i]);
							}
						}
						for(int i = 0; i < chardata.statusdown.Length; i++){
							if(chardata.statusdown[i] != 0){
								this.statusicons.Add(icondown[i]);
							}
						}
						//表示できるものがあるならisstatusをtrue
						if(this.statusicons.Count > 0){
							this.isstatus = true;
						}
						//HP/SP
						if(chardata != null){
							// All five HP labels and all five SP labels get the same current/max
							// text.
							for(int i = 0; i < 5; i++){
								this.hpobj[i].text = string.Empty + chardata.getHp() + "/" + chardata.getMaxhp();
								this.spobj[i].text = string.Empty + chardata.getSp() + "/" + chardata.getMaxsp();
							}
						}
					}
					//ステータスアイコン
					if(isstatus){
						// As for enemies, an icon on one tick and a blank on the next.
						if(this.isshowturn && this.statusicons.Count > 0){
							//表示するターン
							if(statusno >= this.statusicons.Count){
								statusno = 0;
							}
							this.iconobj.sprite = this.statusicons[this.statusno];
							this.statusno++;
							this.isshowturn = false;
						}else{
							//表示しないターン
							this.iconobj.sprite = this.clearimage;
							this.isshowturn = true;
						}
					}
				}else{
					this.isreshow = true;
					this.statusobj.SetActive (false);
				}
			}else{
				this.isreshow = true;
				this.statusobj.SetActive (false);
			}
			yield return new WaitForSeconds (0.5f);
		}
	}

	public IEnumerator showCharChip(){
		//チーム状態を反映
		yield return null;
		CharDataField chardata = null;
		if(this.gm.playData.sortieteam[this.sortieno] != string.Empty){
			chardata = this.gm.playData.getFindTeamData(this.gm.playData.sortieteam[this.sortieno]);
		}
		if(chardata != null && chardata.getHp() > 0 && chardata.statusdown[0] == 0){
			Vector3 pos = this.transform.position;
			// battlestatus 1 raises the slot to y -5, any other value puts it at -25, and an empty
			// slot sits at -15.
			if(chardata.battlestatus == 1){
				pos.y = -5.0f;
			}else{
				pos.y = -25.0f;
			}
			this.transform.position = pos;
			// The chip count is the HP ratio times ten, rounded up: 35 of 100 gives 3.5, so 4
			// chips; 1 of 100 gives 1, so any living member shows at least one.
			int charchipnum = Mathf.CeilToInt((float)chardata.getHp () / (float)chardata.getMaxhp () * 10.0f);
			Sprite chipimage = Resources.LoadAll<Sprite> ("Image/char/" + chardata.image + "_" + chardata.sex)[12];
			// One chip changes per frame, so the row is drawn over ten frames.
			for(int j = 0; j < 10; j++){
				if(j < charchipnum){
					this.chipobj[j].sprite = chipimage;
				}else{
					this.chipobj[j].sprite = this.clearimage;
				}
				yield return null;
			}
			// The robot sprite shows only when the member has a robot whose battlestatus is above
			// -1.
			if(chardata.robot != null && chardata.robot.battlestatus > -1){
				this.transform.FindChild("robot").GetComponent<SpriteRenderer>().sprite = Resources.LoadAll<Sprite>("Image/char/robot")[1];
			}else{
				this.transform.FindChild("robot").GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
			}
			this.basemember = chardata.getHp();
		}else{
			//メンバーがいない時
			Vector3 pos = this.transform.position;
			pos.y = -15.0f;
			this.transform.position = pos;
			for(int j = 0; j < 10; j++){
				this.chipobj[j].sprite = this.clearimage;
				yield return null;
			}
			
			this.transform.FindChild("robot").GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
		}
	}
}
