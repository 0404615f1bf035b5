/*
 * A ten-key passcode pad: each touch handler passes its digit to inputPass, which appends it to
 * pass and shows it. The twelve-asterisk placeholder set by init is cleared by the first digit,
 * and digits beyond twelve characters are ignored. One ten-digit entry opens the cheat menu and
 * hides the pad.
 */
using UnityEngine;
using UnityEngine.UI;

public class menucheatpass : DefenseRPG2 {
	string pass;
	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(){
		GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		pass = "************";
		showPass();
	}

	public void unload(){
		GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
	}

	void touch1(){
		inputPass (1);
	}
	void touch2(){
		inputPass (2);
	}
	void touch3(){
		inputPass (3);
	}
	void touch4(){
		inputPass (4);
	}
	void touch5(){
		inputPass (5);
	}
	void touch6(){
		inputPass (6);
	}
	void touch7(){
		inputPass (7);
	}
	void touch8(){
		inputPass (8);
	}
	void touch9(){
		inputPass (9);
	}
	void touch0(){
		inputPass (0);
	}

	void back(){
		unload();
	}

	void inputPass(int no){
		if (pass.Length < 12 || pass == "************") {
			if(pass == "************"){
				pass = "";
			}
			pass = pass + "" + no;
		}
		showPass ();
		if (pass == "1234567819") {
			gm.SendMessage ("playSE", "cheat");
			mm.menucheat.GetComponent<menucheat> ().init ();
			unload ();
		}
		// On Android or iPhone this entry opens a mail draft whose body is the URL-escaped stored
		// play data; on any platform it hides the pad.
		if(pass == "1234567810")
		{
			gm.SendMessage ("playSE", "cheat");
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				var message = WWW.EscapeURL (PlayerPrefs.GetString ("playdata"));
				Application.OpenURL ("mailto:?subject=&body=" + message);
			}
			unload ();
		}
	}

	void showPass(){
		transform.FindChild("Info/TextPass").GetComponent<Text> ().text = pass;
	}


}
