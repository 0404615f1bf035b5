/*
 * Fills one equipment-choice row: given a character and a candidate item, it finds what that
 * character currently wears in the candidate's slot. It then shows the candidate's icon, its
 * equipped marker, its localized name with any pow bonus, up to four stat rows and its orb
 * sockets. Stat rows are filled in a fixed order (attack range, df, mt, av, str, dex, itl, spr,
 * sp), each only when the candidate has that stat. Each value is coloured against the worn item:
 * blue when the candidate is higher, red when lower, black when equal. Rows left over are blanked.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonequipitem : DefenseRPG2{

	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Reads child objects by fixed names (ImageIcon, ImageEquiped, TextButton, TextCap0-3,
	/// TextData0-3, Orb/ImageOrb0..n), so the prefab must contain all of them; a missing child
	/// makes FindChild return null and the following GetComponent call throw.
	/// </summary>
	public void init(CharDataField chardata,ItemDataField equipitemdata ){
	
		ItemDataField equipeditemdata = null;
		string eqid = string.Empty;
		// equiping picks the character's equipment slot: 0 and 2 both map to slot 0, 1 to slot 1,
		// 3 to slot 2 and 4 to slot 3. Any other value leaves eqid empty, which then takes the
		// depot branch below with an empty id.
		if( equipitemdata.equiping == 0 || equipitemdata.equiping == 2 ){
			eqid = chardata.equipment[0];
		}
		if( equipitemdata.equiping == 1){
			eqid = chardata.equipment[1];
		}
		if( equipitemdata.equiping == 3){
			eqid = chardata.equipment[2];
		}
		if( equipitemdata.equiping == 4){
			eqid = chardata.equipment[3];
		}

		// An id without NONE is looked up among owned items in playData's depot; an id containing
		// NONE is looked up in gm's item table instead.
		if (eqid.IndexOf("NONE") == -1) {
			equipeditemdata = gm.playData.getFindDepotData (eqid);
		} else {
			equipeditemdata = gm.getFindItemData (eqid);
		}

		this.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/"+equipitemdata.icon);
		// An equiper of "-1" shows icon_none; any other value shows the equipped marker.
		if( equipitemdata.equiper != "-1" ){
			this.transform.FindChild("ImageEquiped").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/icon_equiped");
		} else {
			this.transform.FindChild("ImageEquiped").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/icon_none");
		}

		this.transform.FindChild("TextButton").gameObject.GetComponent<Text>().text = equipitemdata.name[gm.language];

		if( equipitemdata.pow > 0 ){
			this.transform.FindChild("TextButton").gameObject.GetComponent<Text>().text 
			+= " + " + equipitemdata.pow;
		}


		// j is the next free stat row, 0 to 3. Every block below writes row j and advances it, and
		// the j < 4 test drops any stat once four rows are used, so with five positive stats the
		// fifth in the order is not shown.
		int j = 0;
		// Attack is shown as the range at1-at2 but compared by its integer midpoint: at1 3 and at2
		// 6 give (3+6)/2 = 4, so a worn item of 2-7 (midpoint 4) colours the row black even though
		// the ranges differ.
		if( equipitemdata.getAt2() > 0 && j < 4 ){
			// When no worn item was found the colour is not touched, so the row keeps whatever
			// colour it had before.
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getAt1 () + equipeditemdata.getAt2 ())/2;
				int itemvalue = (equipitemdata.getAt1 () + equipitemdata.getAt2 ())/2;
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("at_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty + equipitemdata.getAt1()+ "-" +equipitemdata.getAt2();
			j++;
		}
		// Each remaining block gates on the raw field (df, mt, and so on) being positive but
		// compares and displays the getter's value, so the number shown can differ from the field
		// that decided whether the row appears.
		if( equipitemdata.df > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getDf ());
				int itemvalue = (equipitemdata.getDf ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("df_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getDf();
			j++;
		}
		if( equipitemdata.mt > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getMt ());
				int itemvalue = (equipitemdata.getMt ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("mt_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getMt();
			j++;
		}
		if( equipitemdata.av > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getAv ());
				int itemvalue = (equipitemdata.getAv ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("av_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getAv();
			j++;
		}
		if( equipitemdata.str > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getStr ());
				int itemvalue = (equipitemdata.getStr ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("str_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getStr();
			j++;
		}
		if( equipitemdata.dex > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getDex ());
				int itemvalue = (equipitemdata.getDex ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("dex_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getDex();
			j++;
		}
		if( equipitemdata.itl > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getItl ());
				int itemvalue = (equipitemdata.getItl ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("int_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getItl();
			j++;
		}
		if( equipitemdata.spr > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getSpr ());
				int itemvalue = (equipitemdata.getSpr ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}

			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = gm.getTextData("spr_s");
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty+ equipitemdata.getSpr();
			j++;
		}
		if( equipitemdata.sp > 0 && j < 4 ){
			if (equipeditemdata != null) {
				int eqvalue = (equipeditemdata.getSp ());
				int itemvalue = (equipitemdata.getSp ());
				if (eqvalue < itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 1f);
				} else if ( eqvalue > itemvalue) {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (1f, 0f, 0f);
				} else {
					this.transform.FindChild ("TextData" + j).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
				}
			}
			// sp uses the literal caption SP rather than a localized text key.
			this.transform.FindChild("TextCap"+j).GetComponent<Text>().text = "SP";
			this.transform.FindChild("TextData"+j).GetComponent<Text>().text = string.Empty + equipitemdata.getSp();
			j++;
		}

		// Clears rows j through 3 and resets their colour to black; with two stats shown, for
		// example, rows 2 and 3 are emptied.
		for( int i=j; i<4; i++){
			this.transform.FindChild("TextCap"+i).GetComponent<Text>().text = string.Empty;
			this.transform.FindChild("TextData"+i).GetComponent<Text>().text = string.Empty;
			this.transform.FindChild ("TextData" + i).GetComponent<Text> ().color = new Color (0f, 0f, 0f);
		}

		// One image per orb entry: an empty entry below maxorb is an open socket shown with the
		// ORB-NONE item's icon, an empty entry at or above maxorb gets the backclear image, and a
		// filled entry shows that orb's icon.
		for( int i=0; i < equipitemdata.orb.Length ; i++){
			if( equipitemdata.orb[i] == string.Empty ){
				if( i < equipitemdata.maxorb ){
					ItemDataField itemdata = gm.getFindItemData("ORB-NONE");
					this.transform.FindChild("Orb/ImageOrb"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/"+itemdata.icon);
				} else {
					this.transform.FindChild("Orb/ImageOrb"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
				}
			} else {
				ItemDataField itemdata = gm.getFindItemData(equipitemdata.orb[i]);
				// If the orb id is not found, the image keeps its previous sprite.
				if( itemdata != null ){
					this.transform.FindChild("Orb/ImageOrb"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/"+itemdata.icon);
				}
			}
		}
	}
}
