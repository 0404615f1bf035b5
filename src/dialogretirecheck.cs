/*
 * Confirms removing the character in gm.selectcharid from the team, showing the first sprite of
 * that character's image sheet. The panel uses the same scale animation as the other dialogs: it
 * grows to 1 in Update, and only then does istouch let the buttons act. Each button clears istouch
 * at once so repeated taps do nothing. unloadmode records which button closed the dialog, and
 * Update uses it once the panel has shrunk to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class dialogretirecheck : DefenseRPG2 {

	private int totalteamnum;
	private int totalpopulation;
	private bool isshow;
	private bool ishide;
	private bool istouch;
	private int unloadmode;

	void Start () {
		base.Start ();
		isshow = false;
		ishide = false;
		istouch = false;
	}

	public void init () {
		mm.dialogfilter_w.SetActive (true);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 0, 1);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		//画像セット
		CharDataField tempchardata = gm.playData.getFindTeamData (gm.selectcharid);
		transform.FindChild ("Alert/ImageIcon").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/"+tempchardata.image + "_" + tempchardata.sex)[0];
		isshow = true;
	}

	void unload () {
		//ダイアログ用フィルタを元に(上に戻す)
		mm.dialogfilter_w.SetActive (false);
		//アンカーを詰めて画面外にだす
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		//スケールを1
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
				// Mode 0 (disband) also destroys the character's button in gm.selectbutton and
				// clears the character info panel; mode 1 (cancel) only unloads.
				if (unloadmode == 0) {
					Destroy (gm.selectbutton);
					mm.menuchar.GetComponent<menuchar> ().clearCharInfo ();
					unload ();
				}
				if (unloadmode == 1) {
					unload ();
				}
			} else {
				Vector3 v = gameObject.GetComponent<RectTransform> ().localScale;
				v.y -= 5 * Time.deltaTime;
				gameObject.GetComponent<RectTransform> ().localScale = v;
			}
		}
	}

	//パーティ解散
	private void actionDisband () {
		if (!istouch) return;
		istouch = false;
		gm.SendMessage ("playSE", "retire");
		// Equipment is released while the team entry can still be found by gm.selectcharid; the
		// entry is then deleted and the id cleared.
		gm.playData.getFindTeamData (gm.selectcharid).setDisarm ();
		gm.playData.delTeamData (gm.selectcharid);
		gm.selectcharid = string.Empty;
		unloadmode = 0;
		ishide = true;
	}

	//キャンセルアクション
	private void actionCancel () {
		if (!istouch) return;
		istouch = false;
		gm.SendMessage ("playSE", "cancel");
		unloadmode = 1;
		ishide = true;
	}
}
