/*
 * Fills a character info panel. init moves the panel to the anchored origin, records the calling
 * menu mode and redraws. back plays a cancel sound, re-inits the menu that matches the mode and
 * moves the panel aside. Stats, experience and specials are drawn only on the object named
 * MenuInfoChar. Every instance shows the enemy image and up to nine status icons, each with a
 * button id that names its kind and index.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuinfochar : DefenseRPG2 {

	private string mode;
	private CharDataField selectchardata;
	private GameObject expbar;

	void Start () {
		base.Start ();
		// The Exp child is looked up only on the object named MenuInfoChar; elsewhere expbar stays
		// null and is not touched.
		if(this.gameObject.name == "MenuInfoChar"){
			this.expbar = this.transform.FindChild("Info/Capa/Exp").gameObject;
		}
	}

	public void init(string mode,CharDataField chardata){
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3 (0f, 0f, 0f);
		// bm is set here as well as in Start, and showCharInfo reads it for the hate display.
		this.bm = GameObject.Find("battle").GetComponent<battleManager>();
		this.mode = mode;
		this.selectchardata = chardata;
		this.showCharInfo ();
	}

	private void unload(){
		// Moves the panel 480 units along x from where init placed it.
		this.GetComponent<RectTransform>().anchoredPosition = new Vector3 (480f, 0f, 0f);
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void back(){
		this.gm.SendMessage("playSE","cancel");
		// Any mode other than menubattle or menucommand only plays the sound and leaves the panel
		// in place.
		if(this.mode == "menubattle"){
			this.mm.menubattle.GetComponent<menubattle>().init();
			this.unload();
		}
		if(this.mode == "menucommand"){
			this.mm.menucommand.GetComponent<menucommand>().init();
			this.unload();
		}
	}

	private void showCharInfo(){
		//キャラクター名
		this.transform.FindChild("Info/Capa/TextName").GetComponent<Text>().text = this.selectchardata.getName ();
		//すべての状態異常画像を消しておく
		for(int i=0;i<9;i++){
			// All nine status slots are cleared first, so icons from the character shown before do
			// not remain.
			this.transform.FindChild("Info/Status/ImageStatus"+i).GetComponent<Image> ().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
			this.transform.FindChild("Info/Status/ImageStatus"+i).GetComponent<button> ().buttonid = string.Empty;
		}
		//メニュー画面で確認するだけの場合は攻撃力や画像の処理を行う
		if(this.gameObject.name == "MenuInfoChar"){
			// Found again here, since init can run before Start.
			this.expbar = this.transform.FindChild("Info/Capa/Exp").gameObject;
			JobDataField jobdata = this.gm.getFindJobData (this.selectchardata.job);
			// Only chartype 1 gets the portrait, class, experience, age and sortie text; the sign
			// of sortiestatus chooses blank, sallying or searching. Other types get a blank
			// portrait and a hidden bar.
			if (this.selectchardata.chartype == 1) {
				//画像
				this.transform.FindChild("Info/Capa/Image").GetComponent<Image> ().sprite = Resources.LoadAll<Sprite> ("Image/char/" + this.selectchardata.image + "_" + this.selectchardata.sex)[0];
				//クラス名
				this.transform.FindChild("Info/Capa/TextJob").GetComponent<Text>().text = jobdata.name[this.gm.language];
				//経験値
				this.transform.FindChild("Info/Capa/Exp/Text").GetComponent<Text>().text = this.selectchardata.exp + " / " + this.selectchardata.getNextExp();
				//年齢
				this.transform.FindChild("Info/Capa/TextAge").GetComponent<Text>().text = this.gm.getTextData("age1") + this.selectchardata.age + this.gm.getTextData("age2");
				//サルベージ状態
				if(selectchardata.sortiestatus == 0){
					this.transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = string.Empty;
				}
				if(selectchardata.sortiestatus > 0){
					this.transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = this.gm.getTextData("sallying");
				}
				if(selectchardata.sortiestatus < 0){
					this.transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = this.gm.getTextData("searching");
				}
				//経験値バーを表示して値を計算
				this.expbar.SetActive(true);
				// The bar width is 136 times exp over next-level exp, capped at 1: exp 30 of 120
				// gives 0.25, so a width of 34.
				float percent = (float)this.selectchardata.exp/(float)this.selectchardata.getNextExp();
				if(percent > 1.0f){
					percent = 1.0f;
				}
				Vector2 size = this.transform.FindChild("Info/Capa/Exp/bar").GetComponent<RectTransform>().sizeDelta;
				size.x = 136f * percent;
				this.transform.FindChild("Info/Capa/Exp/bar").GetComponent<RectTransform>().sizeDelta = size;
			}else{
				this.transform.FindChild("Info/Capa/Image").GetComponent<Image> ().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
				this.expbar.SetActive(false);
			}
			//ヘイト値の表示
			if(this.gm.isDebugInfo && this.bm.commandchar != null){
				//敵の場合だけ
				if(this.selectchardata.chartype == 3 || this.selectchardata.chartype == 4){
					// Debug only: the enemy index comes from the obj name ("enemy2" gives 2) and
					// shows the command character's hate toward that enemy.
					int enemyno = int.Parse(this.selectchardata.obj.Replace("enemy",string.Empty));
					this.transform.FindChild("Info/Capa/TextHate").GetComponent<Text>().text = string.Empty + this.bm.commandchar.getHate(enemyno);
				}
			}
			//レベル
			this.transform.FindChild("Info/Capa/TextLevel").GetComponent<Text>().text = this.gm.getTextData ("level") + " " + this.selectchardata.level;
			//ステータス表示
			this.transform.FindChild("Info/Capa/TextAt").GetComponent<Text>().text =  string.Empty + this.selectchardata.getAt1(0) + "-" + this.selectchardata.getAt2(0);
			this.transform.FindChild("Info/Capa/TextDf").GetComponent<Text>().text = string.Empty + this.selectchardata.getDf(0);
			this.transform.FindChild("Info/Capa/TextHp").GetComponent<Text>().text = string.Empty + this.selectchardata.getHp() + " / " + this.selectchardata.getMaxhp();
			this.transform.FindChild("Info/Capa/TextSp").GetComponent<Text>().text = string.Empty + this.selectchardata.getSp() + " / " + this.selectchardata.getMaxsp();
			this.transform.FindChild("Info/Capa/TextStr").GetComponent<Text>().text = string.Empty + this.selectchardata.getStr(0);
			this.transform.FindChild("Info/Capa/TextDex").GetComponent<Text>().text = string.Empty + this.selectchardata.getDex(0);
			this.transform.FindChild("Info/Capa/TextInt").GetComponent<Text>().text = string.Empty + this.selectchardata.getItl(0);
			this.transform.FindChild("Info/Capa/TextSpr").GetComponent<Text>().text = string.Empty + this.selectchardata.getSpr(0);
			// In debug mode the same stats read with argument 1 are added in brackets after the
			// argument 0 values.
			if(this.gm.isDebugInfo){
				this.transform.FindChild("Info/Capa/TextStr").GetComponent<Text>().text += "(" + this.selectchardata.getStr(1) + ")";
				this.transform.FindChild("Info/Capa/TextDex").GetComponent<Text>().text += "(" + this.selectchardata.getDex(1) + ")";
				this.transform.FindChild("Info/Capa/TextInt").GetComponent<Text>().text += "(" + this.selectchardata.getItl(1) + ")";
				this.transform.FindChild("Info/Capa/TextSpr").GetComponent<Text>().text += "(" + this.selectchardata.getSpr(1) + ")";
			}
			for(int i=0;i<9;i++){
				this.transform.FindChild("Info/Special/ImageSpecial"+ i).GetComponent<Image> ().sprite = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
				this.transform.FindChild("Info/Special/ImageSpecial"+ i).GetComponent<button> ().buttonid = string.Empty;
			}
			// Non-zero specials fill the nine slots in order, but the icon and id use the original
			// index: special[5] in the first slot shows sprite 5 with id special5. Entries past
			// the ninth are dropped.
			int specialno = 0;
			for(int i=0;i<this.selectchardata.special.Length;i++){
				if(this.selectchardata.special[i] != 0 && specialno < 9){
					this.transform.FindChild("Info/Special/ImageSpecial"+ specialno).GetComponent<Image> ().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special") [i];
					this.transform.FindChild("Info/Special/ImageSpecial"+ specialno).GetComponent<button> ().buttonid = "special"+i;
					specialno++;
				}
			}
		}
		//敵の画像を表示
		if(this.selectchardata.chartype == 3){
			// Runs for every instance: chartype 3 shows the beast icon, 4 a blank, and other types
			// keep the portrait already set.
			this.transform.FindChild("Info/Capa/Image").GetComponent<Image> ().sprite = Resources.Load ("Image/icon/icon_beast", typeof(Sprite)) as Sprite;
		}else if(this.selectchardata.chartype == 4){
			this.transform.FindChild("Info/Capa/Image").GetComponent<Image>().sprite = 
				Resources.Load("Image/background/backclear",typeof(Sprite)) as Sprite;
		}
		//ステータスのアイコンを表示

		int statusno = 0;
		// Buffs and then debuffs share one counter over the nine slots, so with seven buffs only
		// the first two debuffs appear.
		for(int i=0;i<this.selectchardata.statusup.Length;i++){
			if(this.selectchardata.statusup[i] != 0 && statusno < 9){
				this.transform.FindChild("Info/Status/ImageStatus"+ statusno).GetComponent<Image> ().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_statusup") [i];
				this.transform.FindChild("Info/Status/ImageStatus"+ statusno).GetComponent<button> ().buttonid = "statusup"+i;
				statusno++;
			}
		}
		for(int i=0;i<this.selectchardata.statusdown.Length;i++){
			if(this.selectchardata.statusdown[i] != 0 && statusno < 9){
				this.transform.FindChild("Info/Status/ImageStatus"+ statusno).GetComponent<Image> ().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_statusdown") [i];
				this.transform.FindChild("Info/Status/ImageStatus"+ statusno).GetComponent<button> ().buttonid = "statusdown"+i;
				statusno++;
			}
		}
	}
}
