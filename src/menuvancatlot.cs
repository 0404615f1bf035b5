/*
 * Lets the player pick a building for one town lot. init slides the panel in, records the lot
 * index and adds a button to the horizontal list for each enabled entry of a new BuildDataTable.
 * Each button receives this menu and a building id, and click stores the chosen id in selectid.
 * action checks the choice, the buildable count and money, puts a level-1 TownBuildData at
 * builddata[buildno], charges the cost and returns to the town menu. unload hides the panel,
 * destroys the buttons and clears selectid, so the next init starts empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuvancatlot : DefenseRPG2 {

	BuildDataTable builddattable;
	int buildno;
	string selectid;
	public GameObject buttonobj;
	// Use this for initialization
	void Start () {
		base.Start ();
	}

	public void init (int buildno)
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

		builddattable = new BuildDataTable ();
		this.buildno = buildno;
		transform.FindChild ("Buildable/Num").gameObject.GetComponent<Text> ().text = "" + gm.playData.getBuildableNum ();
		GameObject horizon = transform.FindChild ("ScrollView/Horizon").gameObject;
		GameObject[] buildobj = new GameObject[builddattable.field.Length];
		int i = 0;
		// i counts only filled slots, so button names have no gaps: entries enabled, disabled,
		// enabled give Button0 and Button1.
		for (int ii = 0; ii < builddattable.field.Length; ii++)
		{
			if (builddattable.field[ii].enable)
			{
				buildobj[i] = Instantiate (buttonobj);
				buildobj[i].name = "Button" +i;
				buildobj[i].transform.SetParent (horizon.transform);
				// Local scale is reset after SetParent, which keeps world scale by default and can
				// change the button's local scale under the scaled UI.
				buildobj[i].transform.localScale = new Vector3(1, 1, 1);
				buildobj[i].transform.FindChild("ImageBuild").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/town/"+ builddattable.field[ii].id);
				buildobj[i].transform.FindChild("Name/TextName").gameObject.GetComponent<Text>().text = builddattable.field[ii].name[gm.language];
				buildobj[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = builddattable.field[ii].text1[gm.language];
				buildobj[i].transform.FindChild("TextGold").gameObject.GetComponent<Text>().text = "" + builddattable.field[ii].cost_build;
				buildobj[i].GetComponent<button>().menuobject = this.gameObject;
				buildobj[i].GetComponent<button>().buttonid = builddattable.field[ii].id;
				// A building that needs more population than the town has is greyed and disabled
				// unless free build is on; pop 50 with population 40 disables it.
				if (builddattable.field[ii].pop > gm.playData.getPopulation () && !gm.isFreebuild)
				{
					buildobj[i].GetComponent<Button>().interactable = false;
					buildobj[i].GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f);
					buildobj[i].transform.FindChild("Name").GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f);

				}
				i++;
			}

		}

		//tutorialstart
		if (gm.playData.tutorial == 2 && gm.playData.tutorial_vancatlot == 1) {
			mm.tutorial.GetComponent<tutorialManager>().init("vancatlot");
		}
	}

	void unload()
	{
		this.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
		// The buttons are destroyed so the next init does not stack a second set onto the list.
		foreach (Transform child in transform.FindChild("ScrollView/Horizon").gameObject.transform) {
			Destroy(child.gameObject);
		}
		selectid = null;

	}

	// Update is called once per frame
	void Update () {
	
	}

	void back(){
		mm.menutown.GetComponent<menutown> ().init ();
		unload ();
	}

	void action(){
		// The checks run in order: selection, then buildable count, then money. Free build skips
		// the last two and also skips the charge.
		if (selectid == null) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectbuild") , "", "error");
			return; 
		}
		if(gm.playData.getBuildableNum() == 0 && !gm.isFreebuild){
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortbuildablepop") , "", "error");
			return; 
		}
		if (gm.playData.getMoney () < builddattable.getCostBuild (selectid) && !gm.isFreebuild) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_coin"), gm.getTextData("alert_shortmoney"), "", "error");
			return; 
		}

		GameObject effect = gm.instancePrefab("effectBuild");
		GameObject objTown = GameObject.Find ("town");
		effect.transform.SetParent (objTown.transform);
		
		effect.GetComponent<effectBuild> ().init (objTown.transform.FindChild("BuildImage/build"+ buildno).gameObject);

		gm.SendMessage ("playSE", "newbuild");



		// Whatever stood in this lot is replaced by a fresh level-1 building.
		gm.playData.builddata [buildno] = new TownBuildData ();
		gm.playData.builddata [buildno].id = selectid;
		gm.playData.builddata [buildno].level = 1;
		gm.playData.builddata [buildno].isaction = true;
		// The town is redrawn after builddata is set, so the new building shows at once.
		GameObject.Find ("town").GetComponent<town>().showBuild ();
		if(!gm.isFreebuild)
		gm.playData.decMoney (builddattable.getCostBuild (selectid));

		// A new training building also raises playData.trainingnum by one.
		if(gm.playData.builddata [buildno].id == "training") gm.playData.trainingnum++;
		mm.menutown.GetComponent<menutown> ().init ();
		unload ();
	}


	void click(string buttonid){
		// The id is only recorded here; action reads it when the player confirms.
		gm.SendMessage ("playSE", "click");
		selectid = buttonid;
	}
}
