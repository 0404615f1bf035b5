/*
 * Equipment screen for the character in gm.selectcharid: it lists depot items of one category as
 * buttons, shows the character's stats and equipped items, and applies equip or unequip choices.
 * init opens the panel, clears the selected item, highlights a category button and starts the
 * showButton coroutine. Category handlers rebuild the list, and click stores the chosen button id
 * in gm.selectitemid. actionEquipment and disarm then change the slots, redraw the stats and rerun
 * showButton with isrenew false so the existing buttons are re-initialised in place. Selection
 * state lives on gm, where other menus read and write it too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class menuequip : DefenseRPG2 {

	private string mode;
	private GameObject buttonobj;
	private CharDataField chardata;

	void Start () {
		base.Start ();
		// The template child that setButton clones for every list entry, so the list can only be
		// built once Start has run.
		buttonobj = transform.FindChild ("ButtonEquipitem").gameObject;
	}

	public void init (string mode) {
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		this.mode = mode;
		//該当キャラListを取得
		chardata = gm.playData.getFindTeamData (gm.selectcharid);
		// Nothing is selected until click stores a button id.
		gm.selectitemid = string.Empty;
		//メイン武器を初期選択
		if ((mode == "equipteam") || (mode == "equipbattle")) {
			gm.selectcategoryid = "WEP";
		}
		// All four tabs are reset to white and the matching one is tinted red; if selectcategoryid
		// matches none of them, no tab is highlighted and gm.selectcategory keeps its old object.
		transform.FindChild ("ButtonWeapons").gameObject.GetComponent<Image> ().color = new Color (1, 1, 1);
		transform.FindChild ("ButtonArmors").gameObject.GetComponent<Image> ().color = new Color (1, 1, 1);
		transform.FindChild ("ButtonShields").gameObject.GetComponent<Image> ().color = new Color (1, 1, 1);
		transform.FindChild ("ButtonRings").gameObject.GetComponent<Image> ().color = new Color (1, 1, 1);
		if (gm.selectcategoryid == "WEP") {
			gm.selectcategory = transform.FindChild ("ButtonWeapons").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		}
		if (gm.selectcategoryid == "ARMOR") {
			gm.selectcategory = transform.FindChild ("ButtonArmors").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		}
		if (gm.selectcategoryid == "SHIELD") {
			gm.selectcategory = transform.FindChild ("ButtonShields").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		}
		if (gm.selectcategoryid == "RING") {
			gm.selectcategory = transform.FindChild ("ButtonRings").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		}
		//選択ボタン取得
		StopAllCoroutines ();
		StartCoroutine (showButton (true));
		//情報取得
		showCharInfo ();
	}

	void unload () {
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		//取得したボタン開放
		foreach (Transform child in gameObject.transform.FindChild ("ScrollView/Vertical")) {
			GameObject.Destroy (child.gameObject);
		}
	}

	void Update () {

	}
	//装備外す
	private void disarm () {
		// After setDisarm the list is refreshed with isrenew false, which re-inits the buttons
		// already shown instead of recreating them.
		gm.SendMessage ("playSE", "equip");
		chardata.setDisarm ();
		showCharInfo ();
		StartCoroutine (showButton (false));
	}
	//ボタンアクション
	private void back () {
		gm.SendMessage ("playSE", "cancel");
		// "equipshop" returns to menuchar in "buy" mode; any other unknown mode only plays the
		// sound and leaves this panel open.
		if (mode == "equipteam") {
			mm.menuchar.GetComponent<menuchar> ().init ("equipteam");
			unload ();
		}
		if (mode == "equipbattle") {
			mm.menuchar.GetComponent<menuchar> ().init ("equipbattle");
			unload ();
		}
		if (mode == "equipshop") {
			mm.menuchar.GetComponent<menuchar> ().init ("buy");
			unload ();
		}
	}
	//メイン武器カテゴリへ
	private void actionWeapons () {
		// All four category handlers follow the same steps: un-tint the previous tab, clear the
		// item selection, tint the new tab and restart the list for that category.
		gm.SendMessage ("playSE", "click");
		gm.selectcategoryid = "WEP";
		gm.selectitemid = string.Empty;
		if (gm.selectcategory != null) {
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 1, 1);
		}
		gm.selectcategory = transform.FindChild ("ButtonWeapons").gameObject;
		gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		StopAllCoroutines ();
		StartCoroutine (showButton (true));
	}
	//防具カテゴリへ
	private void actionArmors () {
		gm.SendMessage ("playSE", "click");
		gm.selectcategoryid = "ARMOR";
		gm.selectitemid = string.Empty;
		if (gm.selectcategory != null) {
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 1, 1);
		}
		gm.selectcategory = transform.FindChild ("ButtonArmors").gameObject;
		gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		StopAllCoroutines ();
		StartCoroutine (showButton (true));
	}
	//サブ武器カテゴリへ
	private void actionShields () {
		gm.SendMessage ("playSE", "click");
		gm.selectcategoryid = "SHIELD";
		gm.selectitemid = string.Empty;
		if (gm.selectcategory != null) {
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 1, 1);
		}
		gm.selectcategory = transform.FindChild ("ButtonShields").gameObject;
		gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		StopAllCoroutines ();
		StartCoroutine (showButton (true));
	}
	//指カテゴリへ
	private void actionRings () {
		gm.SendMessage ("playSE", "click");
		gm.selectcategoryid = "RING";
		gm.selectitemid = string.Empty;
		if (gm.selectcategory != null) {
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 1, 1);
		}
		gm.selectcategory = transform.FindChild ("ButtonRings").gameObject;
		gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1, 0, 0);
		StopAllCoroutines ();
		StartCoroutine (showButton (true));
	}
	//装備アクション
	private void actionEquipment () {
		gm.SendMessage ("playSE", "equip");
		ItemDataField data = new ItemDataField();
		// Ids containing "NONE" are the unequip placeholders looked up in master item data; any
		// other id is looked up among the player's depot items.
		if (gm.selectitemid.IndexOf ("NONE") > -1) {
			data = gm.getFindItemData (gm.selectitemid);
		} else {
			data = gm.playData.getFindDepotData (gm.selectitemid);
		}
		//0武器 1盾 2防具 3指
		//使いたいアイテムが武器なら
		if ((data.equiping == 0) || (data.equiping == 2)) {
			//武器スロットに何か装備してるなら
			if (chardata.equipment [0].IndexOf ("NONE") == -1) {
				// Setting equiper to "-1" makes the released item pass showButton's filter again,
				// so it can reappear as available.
				ItemDataField weapon = gm.playData.getFindDepotData (chardata.equipment [0]);
				weapon.equiper = "-1";
			}
			//「両手武器」なら盾スロットの装備を外す
			if ((data.equiping == 2) && (chardata.equipment [1].IndexOf ("NONE") == -1)) {
				// A two-handed weapon (equiping 2) also empties the shield slot.
				ItemDataField sield = gm.playData.getFindDepotData (chardata.equipment [1]);
				sield.equiper = "-1";
				chardata.equipment [1] = "SHIELD-NONE";
			}
			chardata.equipment [0] = data.bag;
		}
		//使いたいアイテムが盾なら
		if (data.equiping == 1) {
			//盾スロットに何か装備しているなら外す
			if (chardata.equipment [1].IndexOf ("NONE") == -1) {
				ItemDataField sield = gm.playData.getFindDepotData (chardata.equipment [1]);
				sield.equiper = "-1";
			}
			//武器スロットに「両手武器」が装備されていたら外す
			if ((chardata.equipment [0].IndexOf ("NONE") == -1) && (gm.playData.getFindDepotData (chardata.equipment [0]).equiping == 2)) {
				// Example: a character holding a two-handed sword equips a shield. The sword's
				// equiper becomes "-1", slot 0 becomes "WEP-NONE", and slot 1 takes the shield's
				// bag value.
				ItemDataField weapon = gm.playData.getFindDepotData (chardata.equipment [0]);
				weapon.equiper = "-1";
				chardata.equipment [0] = "WEP-NONE";
			}
			chardata.equipment [1] = data.bag;
		}
		// equiping 3 fills slot 2 and equiping 4 fills slot 3, each releasing the previous depot
		// item first.
		if (data.equiping == 3) {
			if (chardata.equipment [2].IndexOf ("NONE") == -1) {
				ItemDataField ring = gm.playData.getFindDepotData (chardata.equipment [2]);
				ring.equiper = "-1";
			}
			chardata.equipment [2] = data.bag;
		}
		if (data.equiping == 4) {
			if (chardata.equipment [3].IndexOf ("NONE") == -1) {
				ItemDataField ring = gm.playData.getFindDepotData (chardata.equipment [3]);
				ring.equiper = "-1";
			}
			chardata.equipment [3] = data.bag;
		}

		// Placeholder items never receive an equiper; only depot items are tied to this character.
		if (gm.selectitemid.IndexOf ("NONE") == -1) {
			data.equiper = gm.selectcharid;
		}
		showCharInfo ();
		StartCoroutine (showButton (false));
	}
	//選択ボタン
	void click (string buttonid) {
		gm.SendMessage ("playSE", "click");
		// buttonid is the item's bag value assigned in setButton, so selectitemid holds a bag
		// value that actionEquipment looks up.
		gm.selectitemid = buttonid;
	}

	//ボタン取得
	IEnumerator showButton (bool isrenew) {
		// Destroy takes effect at the end of the frame, so the old buttons are gone before the
		// next frame is drawn.
		if (isrenew == true) {
			//前に取得したボタンを削除
			foreach (Transform child in gameObject.transform.FindChild ("ScrollView/Vertical")) {
				GameObject.Destroy (child.gameObject);
			}
		}
		// The job number indexes each item's job array; an item is listed only where that entry is
		// above 0.
		int jobno = gm.getFindJobData (chardata.job).no;
		// The category's unequip placeholder is placed first so that it heads the list.
		if (gm.selectcategoryid == "WEP") {
			//武器を外すボタンの設置
			setButton (gm.getFindItemData ("WEP-NONE"),isrenew);
		}
		if (gm.selectcategoryid == "ARMOR") {
			//防具を外すボタンの設置
			setButton (gm.getFindItemData ("ARMOR-NONE"),isrenew);
		}
		if (gm.selectcategoryid == "SHIELD") {
			//サブ武器を外すボタンの設置
			setButton (gm.getFindItemData ("SHIELD-NONE"),isrenew);
		}
		if (gm.selectcategoryid == "RING") {
			//リングを外すボタンの設置
			setButton (gm.getFindItemData ("RING-NONE"),isrenew);
		}
		foreach(ItemDataField itemdic in gm.playData.getDepotData().Values){
			//カテゴリが合って対応している職種、未装備or対照キャラが装備している場合に表示
			if(itemdic != null){
				// The category test is a substring match on the item id, e.g. "WEP" matches any id
				// containing WEP. The item must also be unowned ("-1") or owned by this character.
				if((itemdic.id.IndexOf(gm.selectcategoryid)>-1) && (itemdic.job[jobno]>0) && ((itemdic.equiper == "-1")||(itemdic.equiper == gm.selectcharid))){
					// Execution pauses one frame after each listed item, spreading a large depot
					// over several frames.
					setButton (itemdic,isrenew);
					//覚えきれないのでひとコマ挟む
					yield return null;
				}
			}
		}
	}
	//ボタン設置
	private void setButton (ItemDataField itemdata,bool isrenew) {
		// With isrenew true a new clone is created under ScrollView/Vertical and its scale is
		// reset to 1; otherwise the button named for the item's bag value must already exist from
		// an earlier full build.
		GameObject parent = gameObject.transform.FindChild ("ScrollView/Vertical").gameObject;
		GameObject button = null;
		if (isrenew == true) {
			button = Instantiate (buttonobj);
			button.transform.SetParent (parent.transform);
			button.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			button = parent.transform.FindChild ("Button_"+itemdata.bag).gameObject;
		}
		button.GetComponent<buttonequipitem> ().init (chardata, itemdata);
		// This name is what the non-renew path searches for, so it has to match "Button_" plus the
		// bag value.
		button.name = "Button_"+itemdata.bag;
		button.GetComponent<button> ().buttonid = itemdata.bag;
		button.GetComponent<button> ().menuobject = gameObject;
	}
	//キャラ情報表示
	private void showCharInfo () {
		// Every stat getter is called with argument 0; SP is shown as current over max and attack
		// as a range.
		transform.FindChild ("Info/Capa/Image").GetComponent<Image> ().sprite = Resources.LoadAll<Sprite>("Image/char/"+chardata.image + "_" + chardata.sex)[0];
		transform.FindChild ("Info/Capa/TextName").GetComponent<Text> ().text =  chardata.getName ();
		transform.FindChild ("Info/Capa/TextSp").GetComponent<Text> ().text =  ""+chardata.getSp ()+" / "+chardata.getMaxsp ();
		transform.FindChild ("Info/Capa/TextAt").GetComponent<Text> ().text =  ""+chardata.getAt1 (0)+"-"+chardata.getAt2 (0);
		transform.FindChild ("Info/Capa/TextDf").GetComponent<Text> ().text = ""+chardata.getDf (0);
		transform.FindChild ("Info/Capa/TextMt").GetComponent<Text> ().text = ""+chardata.getMt (0);
		transform.FindChild ("Info/Capa/TextAv").GetComponent<Text> ().text = ""+chardata.getAv (0);
		transform.FindChild ("Info/Capa/TextStr").GetComponent<Text> ().text = "" + chardata.getStr (0);
		transform.FindChild ("Info/Capa/TextDex").GetComponent<Text> ().text = "" + chardata.getDex (0);
		transform.FindChild ("Info/Capa/TextInt").GetComponent<Text> ().text = "" + chardata.getItl (0);
		transform.FindChild ("Info/Capa/TextSpr").GetComponent<Text> ().text = "" + chardata.getSpr (0);
		// For an empty slot the placeholder's master data is shown, except slot 1 while slot 0
		// holds a two-handed weapon, where the weapon's icon and name appear instead.
		for (int i = 0; i < chardata.equipment.Length; i++) {
			ItemDataField equipitem = new ItemDataField ();
			if (chardata.equipment [i].IndexOf ("NONE") > -1) {
				//もし盾所の装備なし用画像で「両手武器」をもっていたらその画像を表示する
				if ((i == 1) && (chardata.equipment [0].IndexOf ("NONE") == -1) && (gm.playData.getFindDepotData (chardata.equipment [0]).equiping == 2)) {
					equipitem = gm.playData.getFindDepotData (chardata.equipment [0]);
				} else {
					equipitem = gm.getFindItemData (chardata.equipment [i]);
				}
			} else {
				equipitem = gm.playData.getFindDepotData (chardata.equipment [i]);
			}
			transform.FindChild ("Info/ImageEquip"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/icon/item/" + equipitem.icon);
			transform.FindChild ("Info/TextEquipName"+i).GetComponent<Text>().text =  equipitem.name[gm.language];
			// A positive pow is appended to the name, e.g. pow 3 shows "Name + 3".
			if (equipitem.pow > 0) {
				Text text = transform.FindChild ("Info/TextEquipName"+i).gameObject.GetComponent<Text>();
				text.text += " + " + equipitem.pow;
			}
		}
	}
}
