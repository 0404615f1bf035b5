/*
 * Fills one character list entry from a CharDataField and shows one of three sub-panels, picked by
 * a mode string. init first finds the three panel children, then sets the portrait, status icon,
 * name and level. It then hides the two panels that do not match the mode and writes the texts of
 * the one that stays. "training" and "age" pick their own panels, and any other mode, including
 * null, falls through to the info panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonchar : DefenseRPG2 {
	GameObject panelinfo;
	GameObject paneltraining;
	GameObject panelage;

	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(CharDataField chardata, string mode){
		panelinfo = transform.FindChild ("Panelinfo").gameObject;
		paneltraining = transform.FindChild ("Paneltraining").gameObject;
		panelage = transform.FindChild ("Panelage").gameObject;

		// The sprite path joins image and sex with an underscore (image "a", sex 1 gives
		// "Image/char/a_1"). The first sprite of LoadAll is taken, so a path with no sprites
		// throws at index 0.
		transform.FindChild ("Image").GetComponent<Image> ().sprite = Resources.LoadAll<Sprite> ("Image/char/" + chardata.image +"_"+ chardata.sex)[0];
		// Only statusdown[0] decides the icon: any nonzero value shows the status-down icon, and 0
		// swaps in a clear background sprite.
		if (chardata.statusdown [0] != 0) {
			transform.FindChild ("Status").GetComponent<Image> ().sprite = Resources.LoadAll<Sprite> ("Image/Icon/icon_statusdown") [0];
		} else {
			transform.FindChild ("Status").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/background/backclear");
		}
		transform.FindChild ("Name").gameObject.GetComponent<Text> ().text = chardata.getName ();
		transform.FindChild ("Lv").gameObject.GetComponent<Text> ().text = "" + chardata.level;
		// Panels are only set inactive here and never reactivated, so reusing one entry with a
		// different mode leaves extra panels hidden.
		if (mode == "training") {
			panelinfo.SetActive(false);
			panelage.SetActive(false);
			transform.FindChild ("Paneltraining/cost").gameObject.GetComponent<Text> ().text = "" + chardata.getTrainingCost ();
		} else if (mode == "age"){
			panelinfo.SetActive(false);
			paneltraining.SetActive(false);
			transform.FindChild ("Panelage/Age").gameObject.GetComponent<Text> ().text = "" + chardata.age;
			transform.FindChild ("Panelage/Enroll").gameObject.GetComponent<Text> ().text = "" + chardata.enroll;
		} else {
			paneltraining.SetActive(false);
			panelage.SetActive(false);
			transform.FindChild ("Panelinfo/hp").gameObject.GetComponent<Text> ().text = "" + chardata.getHp () + " / " + chardata.getMaxhp ();
			transform.FindChild ("Panelinfo/sp").gameObject.GetComponent<Text> ().text = "" + chardata.getSp ();
		}
	}

}
