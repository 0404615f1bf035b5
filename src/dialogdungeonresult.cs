/*
 * Shows the dungeon result for team members whose run has ended, one member per panel. init and
 * Update both call checkReturn, which picks a finished member, fills the panel, applies rewards
 * and resets that member. Update slides the panel in from x 480 to 0, and after actionCheck sets
 * ishide it slides the panel left to -480 and checks again. Once no finished member remains,
 * control passes to dialoglevelup.init("dungeonreturn") and unload parks the panel at x 480.
 */
using UnityEngine;
using UnityEngine.UI;

public class dialogdungeonresult : DefenseRPG2
{

	//スライドインのフラグ
	private bool isshow;

	//スライドアウトのフラグ
	private bool ishide;

	//タッチ許可のフラグ
	private bool istouch;

	// Use this for initialization
	void Start()
	{
		base.Start();

		//スライドインのフラグ
		isshow = false;

		//スライドアウトのフラグ
		ishide = false;

		//タッチ許可のフラグ
		istouch = false;
	}

	public void init()
	{
		//前面画像を表示する
		mm.dialogfilter_w.SetActive(true);

		if (checkReturn())
		{
			isshow = true;
		}
		else
		{
			mm.dialoglevelup.GetComponent<dialoglevelup>().init("dungeonreturn");

			//ダイアログ画面を削除
			unload();


		}
	}

	void unload()
	{
		//前面画像を透過状態にする
		mm.dialogfilter_w.SetActive(false);

		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
	}

	void actionCheck()
	{
		ishide = true;
	}


	// Update is called once per frame
	void Update()
	{

		if (isshow)
		{
			if (this.gameObject.GetComponent<RectTransform>().anchoredPosition.x <= 0)
			{
				//スライドインモードを終了
				isshow = false;

				//タッチ処理を許可
				istouch = true;
			}
			else
			{
				Vector3 temp;
				temp = this.gameObject.GetComponent<RectTransform>().anchoredPosition;
				// At 2000 units per second and 60 frames per second the panel moves about 33 units
				// a frame, so the 480-unit slide takes about a quarter second; the clamp below
				// stops it at exactly 0.
				temp.x -= 2000f * Time.deltaTime;

				if (temp.x < 0) temp.x = 0;
				this.gameObject.GetComponent<RectTransform>().anchoredPosition = temp;

			}
		}

		if (ishide)
		{
			if (this.gameObject.GetComponent<RectTransform>().anchoredPosition.x <= -480)
			{
				ishide = false;

				// checkReturn set the shown member's dungeonstatus to -1, so this call finds the
				// next finished member or ends the loop.
				if (checkReturn())
				{
					this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

					isshow = true;
				}
				else
				{
					mm.dialoglevelup.GetComponent<dialoglevelup>().init("dungeonreturn");

					//ダイアログ画面を削除
					unload();
				}

			}
			else
			{
				Vector3 temp;
				temp = this.gameObject.GetComponent<RectTransform>().anchoredPosition;
				temp.x -= 2000f * Time.deltaTime;

				this.gameObject.GetComponent<RectTransform>().anchoredPosition = temp;

			}
		}
	}

	private bool checkReturn()
	{

		CharDataField returnchar = null;
		bool isreturn = false;
		string result = string.Empty;

		// The break after either outcome means each call handles a single member.
		foreach (CharDataField p in gm.playData.getTeamData().Values)
		{
			if (p != null)
			{

				if (p.dungeonstatus > -1)
				{
					//ダンジョンデータを読み込む
					DungeonDataTable dungeontable = new DungeonDataTable();
					DungeonDataField currentdungeon;
					currentdungeon = dungeontable.field[p.dungeonstatus];

					// Depth is tested before HP, so a member who reached the full depth with HP 0
					// still counts as a success.
					if (p.progress >= currentdungeon.depth)
					{
						returnchar = p;
						isreturn = true;
						result = "success";
						break;
					}

					if (p.getHp() <= 0)
					{
						returnchar = p;
						isreturn = true;
						result = "failure";
						break;
					}


				}
			}
		}

		if (isreturn)
		{

			DungeonDataTable dungeontable = new DungeonDataTable();
			// The attempt count rises for both outcomes, while setDungeonsuccess runs only on
			// success.
			gm.playData.incDungeonnum(dungeontable.field[returnchar.dungeonstatus].id);

			transform.FindChild("Info/Capa/Image").GetComponent<Image>().sprite =
				Resources.LoadAll<Sprite>("Image/char/" + returnchar.image + "_" + returnchar.sex)[0];

			transform.FindChild("Info/Capa/Caption").GetComponent<Text>().text = "" + gm.getTextData(result);
			transform.FindChild("Info/Capa/Name").GetComponent<Text>().text = "" + returnchar.getName();
			transform.FindChild("Info/Capa/Member").GetComponent<Text>().text = "" + returnchar.getHp() + " / " + returnchar.getMaxhp();
			transform.FindChild("Info/Capa/Turn").GetComponent<Text>().text = "" + returnchar.dungeonturn;
			transform.FindChild("Info/Capa/Exp").GetComponent<Text>().text = "" + returnchar.dungeonexp;

			if (result == "success")
			{
				gm.playData.setDungeonsuccess(dungeontable.field[returnchar.dungeonstatus].id, returnchar);

				transform.FindChild("Info/Capa/Gold").GetComponent<Text>().text = "" + returnchar.dungeongold + " G";
				gm.playData.incMoney(returnchar.dungeongold);

				transform.FindChild("Info/Capa/Item").GetComponent<Text>().text = "" + returnchar.dungeonitem.name[gm.language];
				gm.playData.addItem(returnchar.dungeonitem);

				//ダンジョンアンロック条件
				if (dungeontable.field.Length - 1 > gm.playData.dungeonlevel && returnchar.dungeonstatus == gm.playData.dungeonlevel && Random.Range(0, 6) == 0)
				{
					gm.playData.dungeonlevel++;
					if (gm.playData.dungeonlevel > new DungeonDataTable().field.Length)
					{
						gm.playData.dungeonlevel = new DungeonDataTable().field.Length;
					}
				}

				transform.FindChild("Info/ButtonCheck/Text").GetComponent<Text>().text = gm.getTextData("goodjob");
			}

			if (result == "failure")
			{
				transform.FindChild("Info/Capa/Gold").GetComponent<Text>().text = "0 G";
				transform.FindChild("Info/Capa/Item").GetComponent<Text>().text = "";

				transform.FindChild("Info/ButtonCheck/Text").GetComponent<Text>().text = gm.getTextData("badjob");
			}

			//ステータスの再設定
			returnchar.exp += returnchar.dungeonexp;
			// HP is raised to at least 1 so a failed member comes back alive, and dungeonstatus -1
			// drops the member from later checkReturn searches.
			if (returnchar.getHp() < 1) returnchar.setHp(1);
			returnchar.dungeonstatus = -1;
			returnchar.dungeonturn = 0;
			returnchar.dungeonexp = 0;
			returnchar.dungeonitem = null;

		}

		return isreturn;
	}

}
