/*
 * Animates one battle enemy whose slot index comes from its object name. lose, change, drop and
 * changeboss only set flags; Update plays each flagged effect frame by frame (fades, a cross-fade
 * to a new sprite, a descent) and clears the flag when it finishes. A coroutine polls every half
 * second and, while the battle manager requests status display, shows this enemy's buff and debuff
 * icons one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class effectEnemy : DefenseRPG2 {

	private bool isshow;
	private bool islose;
	private bool ischange;
	private bool isdrop;
	private bool ischangeboss;
	private int changetype;
	private GameObject statusobj;
	private bool isrestart;
	private bool isstatus;
	private bool isshowturn;
	private int enemyno;
	private int counttime;
	private int statusno;
	private List<Sprite> statusicons;
	private Image iconobj;
	private CharDataField changedata;
	private Vector3 basepos;
	private Sprite clearimage;
	
	// Use this for initialization
	void Start () {
		base.Start ();
		this.isshow = false;
		this.islose = false;
		this.ischange = false;
		this.ischangeboss = false;
		this.statusobj = this.transform.FindChild ("Canvas").gameObject;
		this.statusobj.SetActive (false);
		this.isrestart = false;
		this.isstatus = false;
		// The name must be "enemy" plus a number; "enemy2" gives 2. That number indexes
		// playData.enemydata, and index 0 gets the boss sounds and the slower fade.
		this.enemyno = int.Parse (this.gameObject.name.Replace ("enemy", string.Empty));
		this.isshowturn = true;
		this.counttime = 0;
		this.statusno = 0;
		this.iconobj = this.transform.FindChild ("Canvas/Status").GetComponent<Image> ();
		this.clearimage = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
		StartCoroutine(this.showStatusIcon ());
	}

	private IEnumerator showStatusIcon(){
		while (true) {
			CharDataField chardata = this.gm.playData.enemydata[this.enemyno];
			if(chardata != null){
				if(this.bm.isShowStatus1 || this.bm.isShowStatus2){
					this.statusobj.SetActive(true);
					// The icon list is built once when display turns on and kept until display
					// turns off or the slot empties, so later status changes appear only after
					// that reset.
					if(!this.isrestart){
						this.isrestart = true;
						//ステータスリストを取得
						this.statusicons = new List<Sprite>();
						for(int i = 0; i < chardata.statusup.Length; i++){
							if(chardata.statusup[i] != 0){
								// Entry i of statusup maps to sprite i of the icon sheet, so a
								// non-zero entry at index 3 adds the sheet's fourth sprite.
								this.statusicons.Add(Resources.LoadAll<Sprite>("Image/icon/icon_statusup")[i]);
							}
						}
						for(int i = 0; i < chardata.statusdown.Length; i++){
							if(chardata.statusdown[i] != 0){
								this.statusicons.Add(Resources.LoadAll<Sprite>("Image/icon/icon_statusdown")[i]);
							}
						}
						//表示できるものがあるならisstatusをtrue
						if(this.statusicons.Count > 0){
							this.isstatus = true;
						}
					}
					//ステータスアイコン
					if(this.isstatus){
						// Each half-second tick alternates an icon with a blank: with two icons
						// the sequence is icon 0, blank, icon 1, blank, icon 0.
						if(this.isshowturn && this.statusicons.Count > 0){
							//表示するターン
							if(this.statusno >= this.statusicons.Count){
								this.statusno = 0;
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
					this.isrestart = false;
					this.statusobj.SetActive (false);
				}
			}else{
				this.isrestart = false;
				this.statusobj.SetActive (false);
			}
			yield return new WaitForSeconds (0.5f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Fade out: the boss (index 0) loses 0.5 alpha per second, about two seconds from full,
		// and the others lose 1.0 per second, about one second.
		if (this.islose) {
			//だんだん消えていく
			Color color = this.GetComponent<SpriteRenderer>().color;
			if (color.a <= 0.0f) {
				// Once invisible, the sprite becomes the clear image and alpha returns to 1, so
				// the renderer is opaque but empty and a later fade starts from full.
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
				color.a = 1.0f;
				this.GetComponent<SpriteRenderer>().color = color;
				this.islose = false;
			} else {
				if(this.enemyno == 0){
					color.a -= 0.5f * Time.deltaTime;
				}else{
					color.a -= 1.0f * Time.deltaTime;
				}
				this.GetComponent<SpriteRenderer>().color = color;
			}
		}
		if (this.isshow) {
			//だんだん表示していく
			Color color = this.GetComponent<SpriteRenderer>().color;
			if (color.a >= 1.0f) {
				color.a = 1.0f;
				this.GetComponent<SpriteRenderer>().color = color;
				this.isshow = false;
			} else {
				// Fades in at 0.5 alpha per second, about two seconds from zero, and is clamped to
				// 1 on the frame it reaches full.
				color.a += 0.5f * Time.deltaTime;
				this.GetComponent<SpriteRenderer>().color = color;
			}
		}
		// Cross-fade: the main sprite fades out while the child named change, given the new sprite
		// by change(), fades in at the same rate.
		if (this.ischange) {
			//だんだん表示していく
			Color color = this.GetComponent<SpriteRenderer>().color;
			Color changecolor = this.transform.FindChild("change").GetComponent<SpriteRenderer>().color;
			// At zero alpha the new image moves onto the main renderer at full alpha, the child is
			// cleared, the object goes to basepos with y set to 59, and the collider is resized.
			if (color.a <= 0.0f) {
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
				this.basepos.y = 59f;
				this.transform.position = this.basepos;
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/enemy/" + this.changedata.image, typeof(Sprite)) as Sprite;
				color.a = 1.0f;
				changecolor.a = 0.0f;
				this.GetComponent<SpriteRenderer>().color = color;
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().color = changecolor;
				this.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(80.0f,120.0f);
				this.gm.SendMessage("playSE","eggvoice");
				this.ischange = false;
			} else {
				color.a -= 0.5f * Time.deltaTime;
				changecolor.a += 0.5f * Time.deltaTime;
				if(color.a < 0.0f){
					color.a = 0f;
				}
				if(changecolor.a > 1.0f){
					changecolor.a = 1f;
				}
				this.GetComponent<SpriteRenderer>().color = color;
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().color = changecolor;
			}
		}
		// Descends 10 units per second while fading in battleback2 at 0.2 per second; at y 38 it
		// snaps to (0, 38, 0), sets bossmode to 3, stops the music and starts showTurn with 2.0.
		if (this.isdrop) {
			//シンギュラーポイントがゆっくり降りてくる
			Vector3 pos = this.transform.position;
			if(pos.y <= 38.0f){
				this.transform.position = new Vector3(0.0f,38.0f,0.0f);
				this.gm.SendMessage("playSE","lastbossvoice1");
				this.isdrop = false;
				this.gm.playData.bossmode = 3;
				this.gm.SendMessage("stopBGM");
				StartCoroutine(this.bm.showTurn(2.0f));
			}else{
				pos.y -= 10.0f*Time.deltaTime;
				this.transform.position = pos;
				if(bm.transform.FindChild("battleback2").GetComponent<SpriteRenderer>().color.a < 1.0f){
					Color clr = bm.transform.FindChild("battleback2").GetComponent<SpriteRenderer>().color;
					clr.a += 0.2f*Time.deltaTime;
					bm.transform.FindChild("battleback2").GetComponent<SpriteRenderer>().color = clr;
				}
			}
		}
		// Fades in the change child at 0.5 per second; once it is opaque its sprite becomes the
		// main sprite and the child is emptied and made transparent.
		if (ischangeboss) {
			//だんだん表示していく
			Color color = this.transform.FindChild("change").GetComponent<SpriteRenderer>().color;
			if (color.a >= 1.0f) {
				this.transform.GetComponent<SpriteRenderer>().sprite = this.transform.FindChild("change").GetComponent<SpriteRenderer>().sprite;
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.0f);
				this.ischangeboss = false;
			} else {
				color.a += 0.5f * Time.deltaTime;
				this.transform.FindChild("change").GetComponent<SpriteRenderer>().color = color;
			}
		}
	}

	private void show(){
		if(this.enemyno == 0){
			this.gm.SendMessage("playSE","showboss");
		}else{
			this.gm.SendMessage("playSE","showbeast");
		}
		isshow = true;
	}

	public void lose(){
		if(this.enemyno == 0){
			// For the boss, a fame of exactly 40 plays a different voice than the usual defeat
			// sound.
			if(this.gm.playData.fame == 40){
				this.gm.SendMessage("playSE","lastbossvoice2");
			}else{
				this.gm.SendMessage("playSE","loseboss");
			}
		}else{
			this.gm.SendMessage("playSE","lose");
		}
		this.islose = true;
	}

	public void change(CharDataField changedata){
		this.changedata = changedata;
		this.transform.FindChild("change").GetComponent<SpriteRenderer>().sprite = Resources.Load ("Image/enemy/" + changedata.image, typeof(Sprite)) as Sprite;
		// Stores the current position so that Update keeps x and z after the change and overrides
		// only y.
		this.basepos = this.transform.position;
		// The LASTBOSS2 id plays no sound when the change starts; every other id plays eggsprit.
		if(changedata.id == "LASTBOSS2"){
		}else{
			this.gm.SendMessage("playSE","eggsprit");
		}
		this.ischange = true;
	}

	public void drop(){
		this.isdrop = true;
	}

	public void changeboss(){
		this.ischangeboss = true;
	}
}
