/*
 * Asks for confirmation before starting a new game, with opening and closing played through the
 * Animator states "dialog1" and "dialog0" rather than in Update. On OK it opens menudifficulty
 * with the title object handed on, tells the menu object to unload, and then parks itself at x 480
 * with the dialog filter hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class dialognewgame : DefenseRPG2 {

	private Animator anime;
	private GameObject menudata;
	private GameObject titleobj;

	void Start () {
		base.Start ();
		anime = GetComponent<Animator> ();
	}

	public void init (GameObject menudata,GameObject titleobj) {
		mm.dialogfilter_w.SetActive (true);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 0, 1);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		this.menudata = menudata;
		this.titleobj = titleobj;
		anime.Play ("dialog1");
		
	}

	void unload () {
		mm.dialogfilter_w.SetActive (false);
		anime.Play ("dialog0");

		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		
	}

	void Update () {
		
	}

	private void actionOk () {
		gm.SendMessage ("playSE", "click");
		//dialogから出したmenudifficulty呼び出し
		mm.dialogdifficulty.GetComponent<menudifficulty>().init (titleobj);
		//メニューを消す
		menudata.SendMessage ("unload");
		unload ();
	}

	private void actionCancel () {
		gm.SendMessage ("playSE", "cancel");
		unload ();
	}
}
