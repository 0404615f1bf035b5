using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu for choosing a job to recruit from; it also creates the recruit candidates the first time
/// it opens after they are reset.
/// </summary>
public class menujob : DefenseRPG2
{

	//ボタンオブジェクト
	public GameObject buttonobj;

	public GameObject panel;


	//Use this for initialization
	void Start()
	{
		base.Start();


		// The panel is found and hidden at start so it shows only while new recruits are being
		// generated.
		panel = transform.FindChild("Panel").gameObject;
		panel.SetActive(false);

	}

	public void init()
	{

		//メニューを表示する
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

		//チュートリアル画面を呼び出し
		if (gm.playData.tutorial == 2 && gm.playData.tutorial_job == 1)
		{
			mm.tutorial.GetComponent<tutorialManager>().init("job");
		}

		JobDataField[] temp;
		temp = gm.playData.getSchoolJob();

		//School表示
		GameObject horizon = transform.FindChild("ScrollView/Horizon").gameObject;
		GameObject[] buttonList;
		buttonList = new GameObject[temp.Length];

		//数
		int num = 0;
		for (int i = 0; i < temp.Length; i++)
		{
			buttonList[num] = Instantiate(buttonobj);
			buttonList[num].name = "Button" + num;
			buttonList[num].transform.SetParent(horizon.transform);
			buttonList[num].transform.localScale = new Vector3(1, 1, 1);
			// Frame 0 of the male and female sheets for each job is used as that job's preview
			// picture.
			buttonList[num].transform.FindChild("ImageJob1").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + temp[i].id + "_m")[0];
			buttonList[num].transform.FindChild("ImageJob2").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + temp[i].id + "_f")[0];
			buttonList[num].transform.FindChild("TextJobname").gameObject.GetComponent<Text>().text = temp[i].name[gm.language];
			buttonList[num].transform.FindChild("TextJob").gameObject.GetComponent<Text>().text = temp[i].text[gm.language];

			buttonList[num].GetComponent<button>().menuobject = this.gameObject;
			buttonList[num].GetComponent<button>().buttonid = temp[i].id;
			num++;
		}

		//新規キャラクターの生成
		if (gm.playData.isrecruit)
		{
		}
		else
		{
			panel.SetActive(true);

			// The flag is set before the coroutine starts, so opening this menu again does not
			// create a second set of recruits.
			gm.playData.isrecruit = true;

			//キャラクターを作成
			StartCoroutine(gm.playData.setRecruitChar(panel));
		}

	}

	void unload()
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

		foreach (Transform n in transform.FindChild("ScrollView").FindChild("Horizon").gameObject.transform)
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

	void click(string buttonid)
	{
		gm.selectjobid = buttonid;

		bool checkjoin = false;
		// Checks that at least one current recruit has the chosen job; if none does, an alert is
		// shown and the menu stays open.
		foreach (CharDataField p in gm.playData.getRecruitData().Values)
		{
			if (p != null)
			{
				if (p.job == gm.selectjobid) checkjoin = true;
			}
		}
		if (!checkjoin)
		{
			//アラートの表示
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_noonejobrecruit"), string.Empty, "error");
			return;
		}

		//効果音の再生
		gm.SendMessage("playSE", "click");

		//メニュー検索
		mm.menuchar.GetComponent<menuchar>().init("recruit");

		unload();
	}
}
