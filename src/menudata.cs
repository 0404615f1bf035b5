using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Save-slot menu opened from the title, one button per slot of the stored play data; an empty
/// slot starts a new game through dialognewgame, a used slot is loaded and resumed in its scene.
/// </summary>
public class menudata : DefenseRPG2 {

	//ボタンオブジェクト
	public GameObject buttonobj;

	private GameObject titleobj;
	private PlayData[] playdatas;

	void Start () {
		base.Start ();
	}

	/// <summary>
	/// A null titleobj keeps the title given before, so the difficulty menu's back can reopen this
	/// menu; the slot buttons are rebuilt from the stored saves on every opening.
	/// </summary>
	public void init (GameObject titleobj) {
		if (titleobj != null) {
			this.titleobj = titleobj;
		}
		//メニューを表示する
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);

		// ボタン初期化
		GameObject vertical = transform.FindChild ("ScrollView/Vertical").gameObject;
		foreach (Transform child in vertical.transform) {
			Destroy (child.gameObject);
		}

		playdatas = gm.GetComponent<fileManager> ().getPlayData ();
		for (int i = 0; i < playdatas.Length; i++) {
			GameObject slot = Instantiate (buttonobj);
			slot.name = "Button" + i;
			slot.transform.SetParent (vertical.transform);
			slot.transform.localScale = new Vector3 (1, 1, 1);
			slot.transform.FindChild ("TextNo").GetComponent<Text> ().text = "" + (i + 1);
			if (playdatas [i] == null) {
				slot.transform.FindChild ("Text").GetComponent<Text> ().text = gm.getTextData ("newdata");
			} else {
				slot.transform.FindChild ("Text").GetComponent<Text> ().text = getSlotText (playdatas [i]);
			}
			// The button id is the slot index as text; click() parses it back.
			slot.GetComponent<button> ().menuobject = gameObject;
			slot.GetComponent<button> ().buttonid = "" + i;
		}
	}

	void unload () {
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		foreach (Transform child in transform.FindChild ("ScrollView/Vertical")) {
			Destroy (child.gameObject);
		}
	}

	void Update () {

	}

	/// <summary>
	/// Save time, then year and season worded as the town shows them, then fame.
	/// </summary>
	private string getSlotText (PlayData playdata) {
		string year = string.Empty;
		if (playdata.year > 3) {
			year = playdata.year + gm.getTextData ("year");
		} else {
			year = gm.getTextData ("year" + playdata.year);
		}
		string[] season = new string[]{"spring", "summer", "autumn", "winter"};
		return playdata.datetime.ToString ("yyyy/MM/dd HH:mm") + "\n" + year + " " + gm.getTextData (season [playdata.season]) + "  " + gm.getTextData ("fame") + " " + playdata.fame;
	}

	//戻るボタン
	void back () {
		gm.SendMessage ("playSE", "cancel");
		unload ();
	}

	/// <summary>
	/// An empty slot opens the new-game dialog, which unloads this menu itself on OK; a used slot
	/// is loaded and resumed in the scene it was saved in, and the title is destroyed.
	/// </summary>
	void click (string buttonid) {
		gm.SendMessage ("playSE", "click");
		gm.slotno = int.Parse (buttonid);
		if (playdatas [gm.slotno] == null) {
			mm.dialognewgame.GetComponent<dialognewgame> ().init (gameObject, titleobj);
			return;
		}

		gm.GetComponent<fileManager> ().LoadPlaydata (gm.slotno);
		if (gm.playData.scene == "battle") {
			// Any mode other than "totown" shows the saved enemies at once, without the raid
			// entrance.
			gm.gameMode = "battle";
			gm.instancePrefab ("battle").GetComponent<battleManager> ().init ("load");
		} else {
			gm.gameMode = "town";
			gm.instancePrefab ("town").GetComponent<town> ().init ("load", 0);
		}

		//タイトル(メニュー)自身も破棄
		GameObject.Destroy (titleobj);
		unload ();
	}
}
