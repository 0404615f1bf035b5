/*
 * Lists every team member currently in a dungeon, showing the dungeon, HP, turn count and
 * progress. init counts those members, sizes the button array to match, then builds one button
 * each. back returns to menubuild, and unload hides the menu and destroys the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class menudungeoncheck : DefenseRPG2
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

		// gm is fetched here from the GameManager object before any use in init.
		gm = GameObject.Find("GameManager").GetComponent<gameManager>();

		//ダンジョンデータを読み込む
		DungeonDataTable dungeontable = new DungeonDataTable();

		//チーム数
		int teamnum = 0;

		// This counting loop and the building loop below use the same filter, so buttonno never
		// passes the array size.
		foreach (CharDataField p in gm.playData.getTeamData().Values)
		{
			if (p != null)
			{
				if (p.dungeonstatus > -1) teamnum++;
			}
		}

		GameObject vertical = transform.FindChild("ScrollView/Vertical").gameObject;
		GameObject[] buttonList;
		buttonList = new GameObject[teamnum];

		//数
		int buttonno = 0;
		foreach (CharDataField p in gm.playData.getTeamData().Values)
		{
			if (p != null)
			{
				if (p.dungeonstatus > -1)
				{
					buttonList[buttonno] = Instantiate(buttonobj);
					buttonList[buttonno].name = "Button" + buttonno;
					buttonList[buttonno].transform.SetParent(vertical.transform);
					buttonList[buttonno].transform.localScale = new Vector3(1, 1, 1);

					buttonList[buttonno].transform.FindChild("ImageDungeon").GetComponent<Image>().sprite =
						Resources.Load<Sprite>("Image/dungeon/dungeon" + p.dungeonstatus);

					buttonList[buttonno].transform.FindChild("TextDungeon").gameObject.GetComponent<Text>().text = dungeontable.field[p.dungeonstatus].name[gm.language];
					buttonList[buttonno].transform.FindChild("ImageDungeon/ImageChar").GetComponent<Image>().sprite =
						Resources.LoadAll<Sprite>("Image/char/" + p.image + "_" + p.sex)[8];
					buttonList[buttonno].transform.FindChild("TextName").gameObject.GetComponent<Text>().text = p.getName();
					buttonList[buttonno].transform.FindChild("TextHp").gameObject.GetComponent<Text>().text = p.getHp() + " / " + p.getMaxhp();
					buttonList[buttonno].transform.FindChild("TextTurn").gameObject.GetComponent<Text>().text = p.dungeonturn + gm.getTextData("theturn");

					// Progress is progress over depth. For example, 5 of 20 gives 0.25, shown as
					// 25%, and places ImageChar at x = 10 + 270 * 0.25 = 77.5. The int cast
					// truncates, so 0.999 shows 99%.
					float per = (float)p.progress / (float)dungeontable.field[p.dungeonstatus].depth;
					buttonList[buttonno].transform.FindChild("TextProgress").gameObject.GetComponent<Text>().text = (int)(per * 100) + "%";
					Vector3 prog = buttonList[buttonno].transform.FindChild("ImageDungeon/ImageChar").GetComponent<RectTransform>().anchoredPosition;
					prog.x = 10 + 270 * per;
					buttonList[buttonno].transform.FindChild("ImageDungeon/ImageChar").GetComponent<RectTransform>().anchoredPosition = prog;


					buttonno++;
				}
			}
		}

	}

	void unload()
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

		// Clearing the buttons keeps the next init from adding a second set beside the old one.
		foreach (Transform n in transform.FindChild("ScrollView").FindChild("Vertical").gameObject.transform)
		{
			Destroy(n.gameObject);
		}
	}

	//Update is called once per frame
	void Update()
	{

	}

	void back()
	{
		//効果音の再生
		gm.SendMessage("playSE", "cancel");

		//メニュー検索
		mm.menubuild.GetComponent<menubuild>().init();

		unload();
	}
}
