/*
 * Lets the player pick a difficulty for a new game and starts it. The three buttons map to
 * difficulty 0, 1 and 2. startGame builds fresh PlayData for gm.slotno, sets gm.gameMode to
 * "town", creates the town prefab in "load" mode, destroys the title object passed to init and
 * moves this panel off screen. back instead reopens menudata with init(null).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menudifficulty : DefenseRPG2 {
	private int difficulty;
	private GameObject titleobj;

	void Start () {
		base.Start ();

	}

	//難易度表示
	public void init (GameObject titleobj) {
		this.titleobj = titleobj;
		gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
	}

	//難易度表示を消す
	void unload () {
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
	}

	void Update () {
		
	}

	//戻るボタン
	private void back () {
		gm.SendMessage ("playSE", "cancel");
		mm.menudata.GetComponent<menudata> ().init (null);
		unload ();
	}

	//難易度設定ボタン
	private void actionDifficulty1 () {
		difficulty = 0;
		startGame ();
	}

	private void actionDifficulty2 () {
		difficulty = 1;
		startGame ();
	}

	private void actionDifficulty3 () {
		difficulty = 2;
		startGame ();
	}

	//ゲームスタート
	private void startGame () {
		gm.SendMessage ("playSE", "click");
		gm.playData = new PlayData ();
		gm.playData.init (gm.slotno, difficulty);
		gm.gameMode = "town";
		gm.instancePrefab ("town").GetComponent<town> ().init ("load", 0);

		//タイトル(メニュー)自身も破棄
		GameObject.Destroy (titleobj);

		//ここでゲームスタートをすると不要なのでunload
		unload ();
	}
}
