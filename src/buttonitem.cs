/*
 * Fills one item row in a list whose layout depends on mode. The buy modes show icon, name and
 * purchase price; every other mode also shows the equipped marker, then decides which text field
 * holds the name and which price, if any, is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonitem : DefenseRPG2{

	// Use this for initialization
	void Start () {
		base.Start ();

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Mode names the screen: buyequip and buyitem show the full price in grey; sell and checkitem
	/// show a red resale price; orb and powerup show a cost; any other mode moves the name to
	/// TextButton2, hides the coin with backclear and leaves the price empty.
	/// </summary>
	public void init(ItemDataField itemdata,string mode){
		if( mode == "buyequip" || mode == "buyitem"){
			Sprite sprite = Resources.Load<Sprite>("Image/Icon/Item/"+itemdata.icon);
			this.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = sprite;
			this.transform.FindChild("ImageCoin").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/icon_coin");

			this.transform.FindChild("TextButton1").gameObject.GetComponent<Text>().text = itemdata.name[gm.language];
			this.transform.FindChild("TextButton2").gameObject.GetComponent<Text>().text = string.Empty;

			this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().color = new Color(0.2f,0.2f,0.2f);
			this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().text = string.Empty + itemdata.price;

		} else {

			Sprite sprite = Resources.Load<Sprite>("Image/Icon/Item/"+itemdata.icon);
			this.transform.FindChild("ImageIcon").GetComponent<Image>().sprite = sprite;
			
			if( itemdata.equiper != "-1" ){
				this.transform.FindChild("ImageEquiped").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/icon_equiped");
			} else {
				this.transform.FindChild("ImageEquiped").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/icon_none");
			}

			if( mode == "sell" || mode == "checkitem"  || mode == "orb" || mode == "powerup"){
				this.transform.FindChild("ImageCoin").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/icon_coin");
				this.transform.FindChild("TextButton1").gameObject.GetComponent<Text>().text = itemdata.name[gm.language];
				// With gm.isDebugInfo set, the item's bag value is appended after the name, before
				// any pow suffix.
				if( gm.isDebugInfo ){
					this.transform.FindChild("TextButton1").gameObject.GetComponent<Text>().text +=  " BAG:"+itemdata.bag;
				}
				this.transform.FindChild("TextButton2").gameObject.GetComponent<Text>().text = string.Empty;
				if( itemdata.pow > 0 ){
					this.transform.FindChild("TextButton1").gameObject.GetComponent<Text>().text 
					+= " + " + itemdata.pow;
				}
			} else {
				this.transform.FindChild("ImageCoin").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
				this.transform.FindChild("TextButton1").gameObject.GetComponent<Text>().text = string.Empty;
				this.transform.FindChild("TextButton2").gameObject.GetComponent<Text>().text = itemdata.name[gm.language];
				if( itemdata.pow > 0 ){
					this.transform.FindChild("TextButton2").gameObject.GetComponent<Text>().text 
					+= " + " + itemdata.pow;
				}
			}

			if( mode == "sell" || mode == "checkitem" ){
				this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().color = new Color(1f,0f,0f);
				
				// Resale is a quarter of the price, rounded down by integer division: 250 gives
				// 62, and any price below 4 gives 0.
				int price = itemdata.price/4;
				this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().text = string.Empty + price;
			} else if ( mode == "orb") {
				// The orb cost comes from the depot item currently selected for remodeling
				// (gm.selectremodeling), not from this row's item, so every row in orb mode shows
				// the same number.
				ItemDataField selectitemdata = gm.playData.getFindDepotData(gm.selectremodeling);
				int cost = selectitemdata.getRemodelingCost();
				this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().text = string.Empty + cost;
			} else if ( mode == "powerup") {
				int cost = itemdata.getPowerupCost();
				this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().text = string.Empty + cost;
			} else {
				this.transform.FindChild("TextPrice").gameObject.GetComponent<Text>().text = string.Empty;
			}
		}
	}
}
