/*
 * Lists the dungeons unlocked so far as buttons with their attempt statistics, and passes the
 * chosen index on to character selection. init shows the menu and builds one button per dungeon
 * from index 0 to dungeonlevel. click stores the button id in gm.selectdungeon and opens menuchar
 * in "dungeon" mode, while back returns to menubuild. Both of them call unload to hide the menu
 * and destroy the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class menudungeon : DefenseRPG2
{

	//ボタンオブジェクト
	public GameObject buttonobj;

	//Use this for initialization
	void Start()
	{
		base.Start();
	}

	public void init()
	{

		//メニューを表示する
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

		//ダンジョンデータを読み込む
		DungeonDataTable dungeontable = new DungeonDataTable();

		GameObject horizon = transform.FindChild("ScrollView/Horizon").gameObject;
		GameObject[] buttonList;
		buttonList = new GameObject[gm.playData.dungeonlevel + 1];

		//数
		int buttonno = 0;

		//上限値
		int max = gm.playData.dungeonlevel + 1;
		// dungeonlevel 2 gives 3 buttons, for indices 0 to 2; the clamp keeps i inside the dungeon
		// table.
		if (max > dungeontable.field.Length) max = dungeontable.field.Length;

		for (int i = 0; i < max; i++)
		{
			buttonList[buttonno] = Instantiate(buttonobj);
			buttonList[buttonno].name = "Button" + buttonno;
			buttonList[buttonno].transform.SetParent(horizon.transform);
			buttonList[buttonno].transform.localScale = new Vector3(1, 1, 1);

			buttonList[buttonno].transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/icon/icon_dungeon" + i);
			buttonList[buttonno].transform.FindChild("TextName").gameObject.GetComponent<Text>().text = dungeontable.field[i].name[gm.language];
			buttonList[buttonno].transform.FindChild("Text").gameObject.GetComponent<Text>().text = dungeontable.field[i].text[gm.language];

			DungeonSuccess ds = gm.playData.getFindDungeonData(dungeontable.field[i].id);
			buttonList[buttonno].transform.FindChild("Panel/num").gameObject.GetComponent<Text>().text = "" + ds.num;
			buttonList[buttonno].transform.FindChild("Panel/success").gameObject.GetComponent<Text>().text = "" + ds.success;
			// The rate is shown only once there is a success; for example success 3 of num 4 gives
			// 0.75, shown as 75 %.
			if (ds.success > 0)
			{
				float rate = (float)ds.success / (float)ds.num;
				buttonList[buttonno].transform.FindChild("Panel/rate").gameObject.GetComponent<Text>().text = "" + Mathf.RoundToInt(rate * 100) + " %";
			}
			else
			{
				buttonList[buttonno].transform.FindChild("Panel/rate").gameObject.GetComponent<Text>().text = "-- %";
			}
			// Level and turn ranges are shown only when both bounds are above 0; otherwise the
			// text is ---.
			if (ds.maxlv > 0 && ds.minlv > 0)
			{
				buttonList[buttonno].transform.FindChild("Panel/level").gameObject.GetComponent<Text>().text = "" + ds.minlv + " - " + ds.maxlv;
			}
			else
			{
				buttonList[buttonno].transform.FindChild("Panel/level").gameObject.GetComponent<Text>().text = "---";
			}
			if (ds.maxturn > 0 && ds.minturn > 0)
			{
				buttonList[buttonno].transform.FindChild("Panel/turn").gameObject.GetComponent<Text>().text = "" + ds.minturn + " - " + ds.maxturn;
			}
			else
			{
				buttonList[buttonno].transform.FindChild("Panel/turn").gameObject.GetComponent<Text>().text = "---";
			}


			buttonList[buttonno].GetComponent<button>().menuobject = this.gameObject;
			// The id is the table index i as a string, which click receives and stores.
			buttonList[buttonno].GetComponent<button>().buttonid = "" + i;


			buttonno++;
		}
	}

	//Update is called once per frame
	void Update()
	{

	}

	void unload()
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

		// Destroy takes effect at the end of the frame, so removing children inside this loop does
		// not disturb it. Clearing them keeps the next init from adding a second set.
		foreach (Transform n in transform.FindChild("ScrollView").FindChild("Horizon").gameObject.transform)
		{
			Destroy(n.gameObject);
		}
	}

	void back()
	{
		//効果音の再生
		gm.SendMessage("playSE", "cancel");

		//メニュー検索
		mm.menubuild.GetComponent<menubuild>().init();

		unload();
	}

	void click(string buttonid)
	{
		gm.selectdungeon = buttonid;

		//効果音の再生
		gm.SendMessage("playSE", "click");

		//メニュー検索
		mm.menuchar.GetComponent<menuchar>().init("dungeon");


		unload();
	}
}
