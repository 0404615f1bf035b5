/*
 * Shows the jobs available for recruiting and starts a new recruit pool the first time it opens.
 * init builds one button per job from getSchoolJob, with two portraits each, and starts
 * setRecruitChar as a coroutine when isrecruit is false. click accepts a job only if some recruit
 * already has it, then opens menuchar in "recruit" mode; back returns to menubuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class menujob : DefenseRPG2
{

	//ボタンオブジェクト
	public GameObject buttonobj;

	public GameObject panel;


	//Use this for initialization
	void Start()
	{
		base.Start();


		// Panel starts hidden and is shown only by init when a new recruit pool is made.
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

		JobDataField[] jobs;
		jobs = gm.playData.getSchoolJob();

		//School表示
		GameObject horizon = transform.FindChild("ScrollView/Horizon").gameObject;
		GameObject[] buttonList;
		buttonList = new GameObject[jobs.Length];

		//数
		int count = 0;
		for (int i = 0; i < jobs.Length; i++)
		{
			buttonList[count] = Instantiate(buttonobj);
			buttonList[count].name = "Button" + count;
			buttonList[count].transform.SetParent(horizon.transform);
			buttonList[count].transform.localScale = new Vector3(1, 1, 1);
			buttonList[count].transform.FindChild("ImageJob1").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + jobs[i].id + "_m")[0];
			buttonList[count].transform.FindChild("ImageJob2").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + jobs[i].id + "_f")[0];
			buttonList[count].transform.FindChild("TextJobname").gameObject.GetComponent<Text>().text = jobs[i].name[gm.language];
			buttonList[count].transform.FindChild("TextJob").gameObject.GetComponent<Text>().text = jobs[i].text[gm.language];

			buttonList[count].GetComponent<button>().menuobject = this.gameObject;
			// The job id, not the index, is the button id that click stores in gm.selectjobid.
			buttonList[count].GetComponent<button>().buttonid = jobs[i].id;
			count++;
		}

		//新規キャラクターの生成
		if (gm.playData.isrecruit)
		{
		}
		else
		{
			panel.SetActive(true);

			// isrecruit is set before the coroutine starts, so opening the menu again will not
			// start it a second time.
			gm.playData.isrecruit = true;

			//キャラクターを作成
			StartCoroutine(gm.playData.setRecruitChar(panel));
		}

	}

	void unload()
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

		foreach (Transform child in transform.FindChild("ScrollView").FindChild("Horizon").gameObject.transform)
		{
			Destroy(child.gameObject);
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
		foreach (CharDataField p in gm.playData.getRecruitData().Values)
		{
			if (p != null)
			{
				if (p.job == gm.selectjobid) checkjoin = true;
			}
		}
		// With no recruit of that job, an alert is shown and the menu stays open, since the return
		// skips unload.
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
