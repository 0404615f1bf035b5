/*
 * Shows the dungeon report: the population change and, when positive, the number of lost items.
 * After a half-second delay, the next mouse release closes it and opens the dungeon result dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class dialogreport : DefenseRPG2{
	private Animator anime;
	private bool istouch;

	// Use this for initialization
	void Start () {
		base.Start ();
		
		anime = this.GetComponent<Animator>();
		istouch = false;
	}

	/// <summary>
	/// anime is set in Start, so init relies on Start having run. A positive addpop gets an
	/// explicit plus: 3 shows +3, -2 shows -2 and 0 shows 0.
	/// </summary>
	public void init(int addpop,int lostitemnum){

		this.transform.FindChild("Alert/Text").gameObject.GetComponent<Text>().text = gm.getTextData("pop") +"  ";
		if( addpop > 0 ){
			this.transform.FindChild("Alert/Text").gameObject.GetComponent<Text>().text += "+";
		}
		this.transform.FindChild("Alert/Text").gameObject.GetComponent<Text>().text += addpop;

		if( lostitemnum > 0 ){
			this.transform.FindChild("Alert/Text").gameObject.GetComponent<Text>().text += "\n"
			+ gm.getTextData("lostitem") +"  "+lostitemnum;
		}
		anime.Play("dialog2");

		this.StartCoroutine(setTouch());
	}

	private IEnumerator setTouch(){
		yield return new WaitForSeconds (0.5f);
		istouch = true;
	}

	void unload(){
		mm.dialogfilter_w.SetActive (false);
		anime.Play("dialog0");
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
	}

	// Update is called once per frame
	void Update () {
		// istouch is cleared first, so one release closes the dialog only once.
		if (istouch && Input.GetMouseButtonUp(0)) {
			gm.SendMessage("playSE","cancel");
			istouch = false;
			mm.dialogdungeonresult.GetComponent<dialogdungeonresult>().init();
			unload();
		}
	}
}
