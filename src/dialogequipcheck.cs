/*
 * Confirms equipping an item on the character in gm.selectcharid and applies the change to that
 * character's equipment slots. init fills in the icon and message and starts the open animation.
 * Update grows the panel's vertical scale to 1; once actionOk or actionCancel sets ishide, it
 * shrinks the scale back to 0 and unload hides the dialog filter and parks the panel at x 480. A
 * slot string containing "NONE" counts as empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class dialogequipcheck : DefenseRPG2 {

	private bool isshow;
	private bool ishide;
	private bool istouch;
	private GameObject menuitem;
	private ItemDataField itemdata;

	void Start () {
		base.Start ();
		isshow = false;
		ishide = false;
		istouch = false;
	}

	public void init (GameObject menuitem,ItemDataField equipitemdata) {
		mm.dialogfilter_w.SetActive (true);
		this.menuitem = menuitem;
		// Scale y starts at 0 so Update can grow the dialog open, and the anchored position of 0,0
		// brings it back on screen from where unload parks it.
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 0, 1);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		transform.FindChild ("Alert/ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/icon/item/" + equipitemdata.icon);
		transform.FindChild ("Alert/Text").GetComponent<Text>().text = gm.getTextData("equipcheck_en")+equipitemdata.name[gm.language]+gm.getTextData("equipcheck_ja");
		CharDataField chardata = gm.playData.getFindTeamData (gm.selectcharid);
		// When a shield (equiping 1) is about to go on while slot 0 holds a depot item with
		// equiping 2, a warning line is appended, because actionOk will then empty the weapon
		// slot.
		if ((chardata.equipment [0].IndexOf ("NONE") == -1) && (equipitemdata.equiping == 1) && (gm.playData.getFindDepotData (chardata.equipment [0]).equiping == 2)) {
			Text alerttext = transform.FindChild ("Alert/Text").GetComponent<Text>();
			alerttext.text += "\n"+gm.getTextData ("equipcheck_arm");
		}
		itemdata = equipitemdata;
		isshow = true;
	}

	void unload () {
		mm.dialogfilter_w.SetActive (false);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		istouch = false;
	}

	void Update () {
		if (isshow == true) {
			if (gameObject.GetComponent<RectTransform> ().localScale.y >= 1) {
				isshow = false;
				istouch = true;
			} else {
				Vector3 v = gameObject.GetComponent<RectTransform> ().localScale;
				// Growth is 5 per second, so opening takes about 0.2 s; at 60 fps each frame adds
				// about 0.083. Clamping to 1 lets the next frame's >= 1 check end the animation.
				v.y += 5 * Time.deltaTime;
				if (v.y > 1) {
					v.y = 1;
				}
				gameObject.GetComponent<RectTransform> ().localScale = v;
			}
		}
		if (ishide == true) {
			if (gameObject.GetComponent<RectTransform> ().localScale.y <= 0) {
				ishide = false;
				unload ();
			} else {
				Vector3 v = gameObject.GetComponent<RectTransform> ().localScale;
				v.y -= 5 * Time.deltaTime;
				gameObject.GetComponent<RectTransform> ().localScale = v;
			}
		}
	}

	private void actionOk () {
		gm.SendMessage ("playSE", "equip");
		// equiping 0 and 2 go to slot 0, 1 to slot 1, 3 to slot 2 and 4 to slot 3; any displaced
		// depot item gets equiper "-1" before the slot is overwritten with the new bag value.
		CharDataField chardata = gm.playData.getFindTeamData (gm.selectcharid);
		//0武器 1盾 2防具 3指
		//使いたいアイテムが武器なら
		if ((itemdata.equiping == 0) || (itemdata.equiping == 2)) {
			//武器スロットに何か装備してるなら
			if (chardata.equipment [0].IndexOf ("NONE") == -1) {
				ItemDataField weapon = gm.playData.getFindDepotData (chardata.equipment [0]);
				weapon.equiper = "-1";
			}
			//「両手武器」なら盾スロットの装備を外す
			if ((itemdata.equiping == 2) && (chardata.equipment [1].IndexOf ("NONE") == -1)) {
				ItemDataField sield = gm.playData.getFindDepotData (chardata.equipment [1]);
				sield.equiper = "-1";
				chardata.equipment [1] = "SHIELD-NONE";
			}
			chardata.equipment [0] = itemdata.bag;
		}
		//使いたいアイテムが盾なら
		if (itemdata.equiping == 1) {
			//盾スロットに何か装備しているなら外す
			if (chardata.equipment [1].IndexOf ("NONE") == -1) {
				ItemDataField sield = gm.playData.getFindDepotData (chardata.equipment [1]);
				sield.equiper = "-1";
			}
			//武器スロットに「両手武器」が装備されていたら外す
			if ((chardata.equipment [0].IndexOf ("NONE") == -1) && (gm.playData.getFindDepotData (chardata.equipment [0]).equiping == 2)) {
				ItemDataField weapon = gm.playData.getFindDepotData (chardata.equipment [0]);
				weapon.equiper = "-1";
				chardata.equipment [0] = "WEP-NONE";
			}
			chardata.equipment [1] = itemdata.bag;
		}
		if (itemdata.equiping == 3) {
			if (chardata.equipment [2].IndexOf ("NONE") == -1) {
				ItemDataField armor = gm.playData.getFindDepotData (chardata.equipment [2]);
				armor.equiper = "-1";
			}
			chardata.equipment [2] = itemdata.bag;
		}
		if (itemdata.equiping == 4) {
			if (chardata.equipment [3].IndexOf ("NONE") == -1) {
				ItemDataField ring = gm.playData.getFindDepotData (chardata.equipment [3]);
				ring.equiper = "-1";
			}
			chardata.equipment [3] = itemdata.bag;
		}

		// Ownership is recorded only when gm.selectitemid is a real item; for an id containing
		// NONE the slot still takes itemdata.bag, but nothing is marked as equipped.
		if (gm.selectitemid.IndexOf ("NONE") == -1) {
			itemdata.equiper = gm.selectcharid;
		}
		menuitem.SendMessage ("showItemInfo");
		ishide = true;
	}

	private void actionCancel () {
		gm.SendMessage ("playSE", "cancel");
		ishide = true;
	}
}
