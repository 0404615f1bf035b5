using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation dialog for selling items that have orbs set, since the orbs are lost with them; it
/// grows open, and on OK tells the item menu to sell once it has shrunk and moved off screen.
/// </summary>
public class dialogsellcheck : DefenseRPG2 {

	private bool isshow;
	private bool ishide;
	/// <summary>
	/// 0 means selling was confirmed, 1 means cancel; it is read when the close animation ends.
	/// </summary>
	private int unloadmode;

	void Start () {
		base.Start ();
		isshow = false;
		ishide = false;
	}

	/// <summary>
	/// Starts flattened to zero height so Update can grow it.
	/// </summary>
	public void init () {
		mm.dialogfilter_w.SetActive (true);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 0, 1);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		transform.FindChild ("Alert/Text").GetComponent<Text>().text = gm.getTextData("sellcheck");
		isshow = true;
	}

	void unload () {
		mm.dialogfilter_w.SetActive (false);
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
	}

	void Update () {
		if (isshow == true) {
			// Opens at 5 scale units per second, about 0.2 s from 0 to 1.
			if (gameObject.GetComponent<RectTransform> ().localScale.y >= 1) {
				isshow = false;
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
				// Unloaded before selling, so an alert opened by sell keeps its filter.
				unload ();
				if (unloadmode == 0) {
					mm.menuitem.SendMessage ("sell");
				}
			} else {
				Vector3 v = gameObject.GetComponent<RectTransform> ().localScale;
				v.y -= 5 * Time.deltaTime;
				gameObject.GetComponent<RectTransform> ().localScale = v;
			}
		}
	}

	//売却
	private void actionOk () {
		gm.SendMessage ("playSE", "click");
		unloadmode = 0;
		ishide = true;
	}

	//キャンセルアクション
	private void actionCancel () {
		gm.SendMessage ("playSE", "cancel");
		unloadmode = 1;
		ishide = true;
	}
}
