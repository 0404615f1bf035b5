/*
 * Drives a quest dialog that opens by growing its vertical scale, shows either a quest offer or a
 * quest outcome, and closes by shrinking before handing control to another menu. init picks the
 * mode: "accept" fills in the offer, while "result" rolls the outcome and changes the item or team
 * member in the play data at once. Payment, sound, clearing the quest and autosave wait for the
 * showResult coroutine. actionOk, actionCancel and actionCheck only choose unloadmode and set
 * ishide. Update runs both animations each frame and, once the panel reaches zero height, opens
 * the menu that unloadmode selects and resets the panel through unload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class menuquest:DefenseRPG2
{
	/// <summary>
	/// Set to grow the panel; Update clears it once the y scale reaches 1.
	/// </summary>
	private bool isshow;
	/// <summary>
	/// Set by the action handlers to shrink the panel; Update clears it at zero height, then runs
	/// the unloadmode hand-off.
	/// </summary>
	private bool ishide;

	/// <summary>
	/// True only from the end of the opening animation until unload.
	/// </summary>
	private bool istouch;
	/// <summary>
	/// Id returned by addTeamData for a recruited or returning member, read by unloadmode 3 in
	/// Update.
	/// </summary>
	private string newteamid;

	/// <summary>
	/// Reward computed in result mode and credited by showResult after its delay; stays 0 on
	/// failure and for item power-ups.
	/// </summary>
	private int gold;
	/// <summary>
	/// Where Update goes after the hide animation: 0 town, 1 item menu, 2 character menu, 3 team
	/// check of newteamid. It is never reset, so a path that doesn't set it reuses the last value.
	/// </summary>
	private int unloadmode;

	private GameObject panelaccept;
	private GameObject panelresult;
	private GameObject panelpay;

	// Use this for initialization
	void Start()
	{
		base.Start();
		this.isshow = false;
		this.ishide = false;

		this.istouch = false;
	}

	public void init(string mode)
	{
		// Each call first hides all three panels and blanks the shared images and pay texts, so
		// nothing from an earlier use shows in the new mode.
		this.panelaccept = transform.FindChild("Panelaccept").gameObject;
		this.panelaccept.SetActive(false);
		this.panelresult = transform.FindChild("Panelresult").gameObject;
		this.panelresult.SetActive(false);
		this.panelpay = transform.FindChild("Alert/Panelpay").gameObject;
		this.panelpay.SetActive(false);
		// Zero y scale collapses the panel; the grow animation in Update starts from here.
		gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 0f, 1f);
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
		transform.FindChild("Alert/ImageCiv").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		transform.FindChild("Alert/ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		transform.FindChild("Alert/ImageChar").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		transform.FindChild("Alert/Panelpay/TextPay").GetComponent<Text>().text = string.Empty;
		transform.FindChild("Alert/Panelpay/Textcapa").GetComponent<Text>().text = string.Empty;
		transform.FindChild("Alert/Panelpay/SpecialIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		transform.FindChild("Alert/Panelpay/TextSpecial").GetComponent<Text>().text = string.Empty;
		if (mode == "accept")
		{
			// For a returning member, the dialog shows that member's portrait (frame 0 of their
			// sheet) and their name between two text entries, followed by the quest text. Other
			// quests show frame 7 of the quest's own sheet in the ImageCiv slot.
			if (this.gm.playData.quest.id == "QUEST-RECRUIT1")
			{
				transform.FindChild("Alert/ImageChar").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + this.gm.playData.returnteam.image + "_" + this.gm.playData.returnteam.sex)[0];
				transform.FindChild("Alert/Texttitle").GetComponent<Text>().text = this.gm.playData.quest.name[this.gm.language];
				transform.FindChild("Alert/Textquest").GetComponent<Text>().text = this.gm.getTextData("seniorteam1") + this.gm.playData.returnteam.getName() + this.gm.getTextData("seniorteam2");
				transform.FindChild("Alert/Textquest").GetComponent<Text>().text += this.gm.playData.quest.text[this.gm.language];
			}
			else
			{
				transform.FindChild("Alert/ImageCiv").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + this.gm.playData.quest.image)[7];
				transform.FindChild("Alert/Texttitle").GetComponent<Text>().text = this.gm.playData.quest.name[this.gm.language];
				transform.FindChild("Alert/Textquest").GetComponent<Text>().text = this.gm.playData.quest.text[this.gm.language];
			}
			this.panelaccept.SetActive(true);
			// In accept mode the panel starts growing at once; result mode waits for showResult.
			this.isshow = true;
		}
		if (mode == "result")
		{
			string title = string.Empty;
			string message = string.Empty;
			string resultsound = string.Empty;
			this.gold = 0;
			// Item power-up quests change the selected depot item instead of a team member and
			// never pay gold.
			if (this.gm.playData.quest.id == "QUEST-ITEMPOWERUP")
			{
				ItemDataField item = this.gm.playData.getFindDepotData(this.gm.selectitemid);
				transform.FindChild("Alert/ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/" + item.icon);
				// Range(0, 100) yields 0 to 99, so 0-9 gives +3 (10%), 10-29 gives +2 (20%), 30-79
				// gives +1 (50%) and 80-99 fails (20%). A roll of 25 on an item at +4 makes it +6.
				int roll = UnityEngine.Random.Range(0, 100);
				if (roll < 10)
				{
					item.pow += 3;
					title = this.gm.getTextData("powerupsuccess3");
					message = item.name[this.gm.language] + this.gm.getTextData("questpowerup1") + "+" + item.pow + this.gm.getTextData("questpowerup2");
					resultsound = "questsuccess";
				}
				else if (roll < 30)
				{
					item.pow += 2;
					title = this.gm.getTextData("powerupsuccess2");
					message = item.name[this.gm.language] + this.gm.getTextData("questpowerup1") + "+" + item.pow + this.gm.getTextData("questpowerup2");
					resultsound = "questsuccess";
				}
				else if (roll < 80)
				{
					item.pow++;
					title = this.gm.getTextData("powerupsuccess1");
					message = item.name[this.gm.language] + this.gm.getTextData("questpowerup1") + "+" + item.pow + this.gm.getTextData("questpowerup2");
					resultsound = "questsuccess";
				}
				else
				{
					title = this.gm.getTextData("powerupfail");
					// On failure a +0 item gets its own message; any higher bonus is reset to 0
					// and reported as +0.
					if (item.pow == 0)
					{
						message = item.name[this.gm.language] + this.gm.getTextData("questpowerup3");
					}
					else
					{
						item.pow = 0;
						message = item.name[this.gm.language] + this.gm.getTextData("questpowerup1") + "+" + item.pow + this.gm.getTextData("questpowerup2");
					}
					resultsound = "questfail";
				}
			}
			else
			{
				// Every other quest works on the team member chosen by selectcharid.
				CharDataField member = this.gm.playData.getFindTeamData(this.gm.selectcharid);
				transform.FindChild("Alert/ImageChar").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + member.image + "_" + member.sex)[0];
				int roll = UnityEngine.Random.Range(0, 100);
				// successrate acts as a percentage: with 70, rolls 0-69 succeed.
				if (roll < this.gm.playData.quest.successrate)
				{
					title = this.gm.getTextData("kakko1") + this.gm.playData.quest.name[this.gm.language] + this.gm.getTextData("kakko2") + " " + this.gm.getTextData("questsuccess");
					message = this.gm.playData.quest.textsuccess[this.gm.language];
					resultsound = "questsuccess";
					// Pay scales with fame, e.g. quest gold 40 at fame 3 gives 120 G. It is only
					// displayed here; showResult adds it to money.
					this.gold = this.gm.playData.quest.gold * this.gm.playData.fame;
					transform.FindChild("Alert/Panelpay/TextPay").GetComponent<Text>().text = this.gm.getTextData("questpay") + " " + this.gold.ToString() + " G";
					bool capaup = false;
					int i = 0;
					// Walks four stat slots, so upcapa and capa need at least four entries. Each
					// positive upcapa raises the matching capa by upcapa/100 rounded up, so 150
					// adds 2 and any value from 1 to 100 adds 1.
					while (i < 4)
					{
						if (this.gm.playData.quest.upcapa[i] > 0)
						{
							member.capa[i] += Mathf.CeilToInt((float)this.gm.playData.quest.upcapa[i] * 0.01f);
							capaup = true;
						}
						i++;
					}
					if (capaup)
					{
						transform.FindChild("Alert/Panelpay/Textcapa").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questcapaup");
					}
					int specialchange = 0;
					int specialindex = -1;
					// A positive successresult[0] enables a 50% chance of a special change.
					// Removing the special at index [2] wins if the member has it; otherwise the
					// special at index [1] is granted if the member lacks it. -1 disables either
					// slot, and if neither applies nothing changes.
					if (this.gm.playData.quest.successresult[0] > 0 && UnityEngine.Random.Range(0, 100) < 50)
					{
						if (this.gm.playData.quest.successresult[2] > -1 && member.special[this.gm.playData.quest.successresult[2]] != 0)
						{
							member.special[this.gm.playData.quest.successresult[2]] = 0;
							specialchange = 1;
							specialindex = this.gm.playData.quest.successresult[2];
						}
						else if (this.gm.playData.quest.successresult[1] > -1 && member.special[this.gm.playData.quest.successresult[1]] == 0)
						{
							member.special[this.gm.playData.quest.successresult[1]] = 1;
							specialchange = 2;
							specialindex = this.gm.playData.quest.successresult[1];
						}
					}
					// specialindex picks both the frame in the icon_special sheet and the
					// SpecialDataTable entry whose name is shown.
					if (specialchange == 1)
					{
						SpecialDataTable specialDataTable = new SpecialDataTable();
						transform.FindChild("Alert/Panelpay/SpecialIcon").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special")[specialindex];
						transform.FindChild("Alert/Panelpay/TextSpecial").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questdelspecial1") + this.gm.getTextData("kakko1") + specialDataTable.field[specialindex].name[this.gm.language] + this.gm.getTextData("kakko2") + this.gm.getTextData("questdelspecial2");
					}
					else if (specialchange == 2)
					{
						SpecialDataTable specialDataTable = new SpecialDataTable();
						transform.FindChild("Alert/Panelpay/SpecialIcon").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special")[specialindex];
						transform.FindChild("Alert/Panelpay/TextSpecial").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questaddspecial1") + this.gm.getTextData("kakko1") + specialDataTable.field[specialindex].name[this.gm.language] + this.gm.getTextData("kakko2") + this.gm.getTextData("questaddspecial2");
					}
				}
				else
				{
					title = this.gm.getTextData("kakko1") + this.gm.playData.quest.name[this.gm.language] + this.gm.getTextData("kakko2") + " " + this.gm.getTextData("questfail");
					message = this.gm.playData.quest.textfail[this.gm.language];
					resultsound = "questfail";
					// A failed quest keeps gold at 0 and raises no stats, but may still add or
					// remove a special by the same rules, using failresult.
					transform.FindChild("Alert/Panelpay/TextPay").GetComponent<Text>().text = this.gm.getTextData("questnopay");
					transform.FindChild("Alert/Panelpay/Textcapa").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questcapanoup");
					int specialchange = 0;
					int specialindex = -1;
					if (this.gm.playData.quest.failresult[0] > 0 && UnityEngine.Random.Range(0, 100) < 50)
					{
						if (this.gm.playData.quest.failresult[2] > -1 && member.special[this.gm.playData.quest.failresult[2]] != 0)
						{
							member.special[this.gm.playData.quest.failresult[2]] = 0;
							specialchange = 1;
							specialindex = this.gm.playData.quest.failresult[2];
						}
						else if (this.gm.playData.quest.failresult[1] > -1 && member.special[this.gm.playData.quest.failresult[1]] == 0)
						{
							member.special[this.gm.playData.quest.failresult[1]] = 1;
							specialchange = 2;
							specialindex = this.gm.playData.quest.failresult[1];
						}
					}
					if (specialchange == 1)
					{
						SpecialDataTable specialDataTable = new SpecialDataTable();
						transform.FindChild("Alert/Panelpay/SpecialIcon").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special")[specialindex];
						transform.FindChild("Alert/Panelpay/TextSpecial").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questdelspecial1") + this.gm.getTextData("kakko1") + specialDataTable.field[specialindex].name[this.gm.language] + this.gm.getTextData("kakko2") + this.gm.getTextData("questdelspecial2");
					}
					else if (specialchange == 2)
					{
						SpecialDataTable specialDataTable = new SpecialDataTable();
						transform.FindChild("Alert/Panelpay/SpecialIcon").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special")[specialindex];
						transform.FindChild("Alert/Panelpay/TextSpecial").GetComponent<Text>().text = member.getName() + this.gm.getTextData("questaddspecial1") + this.gm.getTextData("kakko1") + specialDataTable.field[specialindex].name[this.gm.language] + this.gm.getTextData("kakko2") + this.gm.getTextData("questaddspecial2");
					}
				}
			}
			transform.FindChild("Alert/Texttitle").GetComponent<Text>().text = title;
			transform.FindChild("Alert/Textquest").GetComponent<Text>().text = message;
			this.panelresult.SetActive(true);
			this.panelpay.SetActive(true);
			// The button label is chosen by comparing resultsound, so the strings set above must
			// stay exactly questsuccess or questfail.
			if (resultsound == "questsuccess")
			{
				transform.FindChild("Panelresult/ButtonCheck/Text").GetComponent<Text>().text = this.gm.getTextData("goodjob");
			}
			else
			{
				transform.FindChild("Panelresult/ButtonCheck/Text").GetComponent<Text>().text = this.gm.getTextData("badjob");
			}
			// The panel stays collapsed until showResult sets isshow.
			StartCoroutine(this.showResult(resultsound));
		}
	}

	private IEnumerator showResult(string sound)
	{
		// After a fixed 4 s the sound plays, gold is credited, the quest is cleared and the game
		// autosaved; only then does the panel start to grow.
		yield return new WaitForSeconds(4f);
		this.gm.SendMessage("playSE", sound);
		this.gm.playData.incMoney(this.gold);
		this.gm.playData.quest = null;
		this.gm.saveAuto();
		this.isshow = true;
	}

	private void unload()
	{
		// Leaves the panel at anchored x 480 with full scale and touch off; the next init
		// collapses it and moves it back.
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f, 0f, 0f);
		gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		this.istouch = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (this.isshow)
		{
			// Growth is 5 units per second, so opening from 0 takes about 0.2 s; the clamp keeps
			// the last frame at exactly 1.
			if (gameObject.GetComponent<RectTransform>().localScale.y >= 1f)
			{
				this.isshow = false;
				this.istouch = true;
			}
			else
			{
				Vector3 localScale = gameObject.GetComponent<RectTransform>().localScale;
				localScale.y += 5f * Time.deltaTime;
				if (localScale.y > 1f)
				{
					localScale.y = 1f;
				}
				gameObject.GetComponent<RectTransform>().localScale = localScale;
			}
		}
		if (this.ishide)
		{
			// The shrink has no clamp, so y can dip below 0 for a frame; the check uses <= and
			// unload restores scale 1.
			if (gameObject.GetComponent<RectTransform>().localScale.y <= 0f)
			{
				this.ishide = false;
				// Mode 0 refreshes the town view and reopens its menu; modes 1 and 2 open the item
				// or character menu in quest mode.
				if (this.unloadmode == 0)
				{
					GameObject.Find("town").GetComponent<town>().showBuild();
					this.mm.menutown.GetComponent<menutown>().init();
					this.unload();
				}
				else if (this.unloadmode == 1)
				{
					this.mm.menuitem.GetComponent<menuitem>().init("quest");
					this.unload();
				}
				else if (this.unloadmode == 2)
				{
					this.mm.menuchar.GetComponent<menuchar>().init("quest");
					this.unload();
				}
				else if (this.unloadmode == 3)
				{
					// newteamid was set when the recruit was added, so the team screen opens on the
					// new member.
					this.gm.selectcharid = this.newteamid;
					this.mm.menuchar.GetComponent<menuchar>().init("checkteam2");
					this.unload();
				}
			}
			else
			{
				Vector3 localScale = gameObject.GetComponent<RectTransform>().localScale;
				localScale.y -= 5f * Time.deltaTime;
				gameObject.GetComponent<RectTransform>().localScale = localScale;
			}
		}
	}

	private void actionOk()
	{
		this.gm.SendMessage("playSE", "click");
		// The exact id QUEST-RECRUIT0 is tested first, so it never reaches the QUEST-RECRUIT1
		// substring test below.
		if (this.gm.playData.quest.id == "QUEST-RECRUIT0")
		{
			// Both recruit paths refuse if the team is at its maximum size or the total members
			// exceed population minus 100: with population 250, a total of 150 passes and 151
			// fails. These early returns leave the dialog open and the quest set.
			if (this.gm.playData.getTeamDataNum() >= this.gm.playData.getMaxteamNum())
			{
				this.mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), this.gm.getTextData("alert_shortguildlevel"), string.Empty, "error");
				return;
			}
			if (this.gm.playData.getTotalTeamMember() > this.gm.playData.getPopulation() - 100)
			{
				this.mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), this.gm.getTextData("alert_shortpopulation"), string.Empty, "error");
				return;
			}
			CharDataField newchar = new CharDataField();
			JobDataField[] schoolJob = this.gm.playData.getSchoolJob();
			// The job is drawn uniformly from getSchoolJob, since Range(0, Length) never returns
			// Length.
			newchar.createNewchar(schoolJob[UnityEngine.Random.Range(0, schoolJob.Length)].id, true);
			int totalBuildLevel = this.gm.playData.getTotalBuildLevel("training");
			// Each training build level gives one level-up, done by setting exp to the next
			// threshold before upLevel; a total level of 3 starts the recruit three levels up.
			for (int i = 0; i < totalBuildLevel; i++)
			{
				newchar.exp = newchar.getNextExp();
				newchar.upLevel();
			}
			// The team gets a clone with HP set to 100/100, and the id from addTeamData is kept
			// for the team-check hand-off.
			CharDataField recruit = newchar.clone();
			recruit.setMaxhp(100);
			recruit.setHp(100);
			this.newteamid = this.gm.playData.addTeamData(recruit);
			Sprite sprite = Resources.LoadAll<Sprite>("Image/char/" + recruit.image + "_" + recruit.sex)[0];
			string info = recruit.getName() + this.gm.getTextData("alert_newteam");
			this.mm.dialogalert.GetComponent<dialogalert>().init(sprite, info, string.Empty, "newteam");
			this.gm.playData.quest = null;
			this.unloadmode = 3;
		}
		else if (this.gm.playData.quest.id.IndexOf("QUEST-RECRUIT1") > -1)
		{
			if (this.gm.playData.getTeamDataNum() >= this.gm.playData.getMaxteamNum())
			{
				this.mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), this.gm.getTextData("alert_shortguildlevel"), string.Empty, "error");
				return;
			}
			if (this.gm.playData.getTotalTeamMember() > this.gm.playData.getPopulation() - 100)
			{
				this.mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), this.gm.getTextData("alert_shortpopulation"), string.Empty, "error");
				return;
			}
			CharDataField returner = this.gm.playData.returnteam.clone();
			this.gm.playData.retiredata.Remove(returner.id);
			returner.setMaxhp(100);
			returner.setHp(100);
			this.newteamid = this.gm.playData.addTeamData(returner);
			Sprite sprite = Resources.LoadAll<Sprite>("Image/char/" + returner.image + "_" + returner.sex)[0];
			string info = returner.getName() + this.gm.getTextData("alert_newteam");
			this.mm.dialogalert.GetComponent<dialogalert>().init(sprite, info, string.Empty, "newteam");
			this.gm.playData.quest = null;
			this.unloadmode = 3;
		}
		else
		{
			// Here playData.quest stays set while a selection menu opens. ITEM is tested before
			// TEAM, and an id with neither keeps unloadmode's previous value.
			if (this.gm.playData.quest.id.IndexOf("ITEM") > -1)
			{
				this.unloadmode = 1;
			}
			else if (this.gm.playData.quest.id.IndexOf("TEAM") > -1)
			{
				this.unloadmode = 2;
			}
		}
		// Reached by every path except the two refusals.
		this.ishide = true;
	}

	private void actionCancel()
	{
		this.gm.SendMessage("playSE", "cancel");
		this.unloadmode = 0;
		this.ishide = true;
	}

	private void actionCheck()
	{
		this.gm.SendMessage("playSE", "click");
		// showBuild runs here at once and again when the hide finishes, since unloadmode 0 also
		// calls it.
		GameObject.Find("town").GetComponent<town>().showBuild();
		this.unloadmode = 0;
		this.ishide = true;
	}

}
