/*
 * Shows an alert panel: init fills its images and texts, turns on mm.dialogfilter_w, plays a sound
 * and the "dialog1" animation; after half a second a mouse release calls unload, which hides the
 * filter and moves the panel to x 480.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dialogalert : DefenseRPG2 {

	Animator anime;
	bool istouch;


	// Use this for initialization
	void Start () {
		base.Start ();
		this.anime = this.GetComponent<Animator> ();
		this.istouch = false;
	}

	public void init (Sprite icon, string text1, string text2, string sound) {

		mm.dialogfilter_w.SetActive (true);
		// Starts at zero height; unload puts the scale back to 1.
		this.transform.localScale = new Vector3(1f, 0f, 1f);
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0f, 0f, 0f);
		if (icon != null) {
			// The "newteam" sound key puts the icon in ImageChar instead of ImageIcon and clears
			// the other image; a null icon leaves both images unchanged.
			if (sound == "newteam") {
				this.transform.FindChild("Alert/ImageChar").GetComponent<Image> ().sprite = icon;
				this.transform.FindChild("Alert/ImageIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/background/backclear");
			} else {
				this.transform.FindChild("Alert/ImageIcon").GetComponent<Image> ().sprite = icon;
				this.transform.FindChild("Alert/ImageChar").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/background/backclear");
			}
		}
		this.transform.FindChild("Alert/Text1").GetComponent<Text> ().text = text1;
		this.transform.FindChild("Alert/Text2").GetComponent<Text> ().text = text2;
		if (sound != null) {
			this.gm.SendMessage ("playSE",sound);
		}
		this.anime.Play ("dialog1");
		this.StartCoroutine (this.setTouch ());
	}
	IEnumerator setTouch(){
		// Until then a mouse release, such as the end of the tap that opened the alert, is
		// ignored.
		yield return new WaitForSeconds(0.5f);
		this.istouch = true;
	}
	void unload(){
		this.mm.dialogfilter_w.SetActive (false);
		this.anime.Play ("dialog0");
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480f, 0f, 0f);
		this.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	// Update is called once per frame
	void Update () {

		if (this.istouch && Input.GetMouseButtonUp (0)) {
			this.gm.SendMessage ("playSE","cancel");
			this.istouch = false;
			this.unload ();
		}

	}
}
