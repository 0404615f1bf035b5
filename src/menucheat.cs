/*
 * A debug panel that reads and writes game state held on gm. init slides it into view and fills
 * its sliders, fields and toggles from gm.playData and gm's flags, and confirm writes them back.
 * The up* handlers only count presses, and confirm applies them, so presses count only if confirm
 * runs before the next init zeroes them. toTown, saveData and dataReset act at once, and toTown
 * and dataReset end by rebuilding the interface through toTitle.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class menucheat : DefenseRPG2 {

	/// <summary>
	/// Found at Start; toTitle renames it and destroys it once a new UIManager has been instanced.
	/// </summary>
	private GameObject originmm;
	
	// Use this for initialization
	void Start () {
		base.Start ();
		originmm = GameObject.Find ("UIManager");

	}

	private int moneycount;
	private bool peoplemax;
	private int levelcount;
	private int agecount;

	public void init(){
		// Showing and hiding are done by moving the panel: anchored x 0 is in view, and unload
		// moves it to x 480.
		GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		showCheat ();
		// Pending presses from an earlier opening are dropped here, whether or not confirm applied
		// them.
		moneycount = 0;
		peoplemax = false;
		levelcount = 0;
		agecount = 0;
	}
	
	public void unload(){
		GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void toTitle(){
		gm.SendMessage ("playSE", "cheat");
		// Renaming first stops GameObject.Find("UIManager") from matching this object, since
		// Destroy only takes effect at the end of the frame.
		originmm.name = "originmm";
		// Whichever of the title, town and battle roots exist are removed before the new title
		// prefab is instanced.
		if(GameObject.Find ("title") != null){
			Destroy(GameObject.Find ("title"));
		}
		if(GameObject.Find ("town") != null){
			Destroy(GameObject.Find ("town"));
		}
		if(GameObject.Find ("battle") != null){
			Destroy(GameObject.Find ("battle"));
		}


		gm.instancePrefab("UIManager");
		gm.instancePrefab("title");
		Destroy (originmm);
	}

	void toTown(){
		gm.SendMessage ("playSE", "cheat");
		// Each team member is returned to an out-of-battle state: status reset, sortie and battle
		// fields cleared, SP refilled and every hate value zeroed. HP below 1 is raised to 1, so
		// HP 0 becomes 1 while HP 5 stays.
		foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
			if(chardata != null){
				chardata.resetStatus();
				chardata.sortienum=0;
				chardata.setSp(chardata.getMaxsp());
				for(int i=0; i <chardata.hate.Length; i++)
				{
					chardata.hate[i] = 0;
				}
				chardata.battlestatus = 0;
				chardata.sortiestatus = -1;
				if(chardata.getHp() < 1)
				{
					chardata.setHp(1);
				}
			}
		}
		for (int i = 0; i < gm.playData.sortieteam.Length; i ++)
		{
			gm.playData.sortieteam[i] = "";
		}
		
		gm.gameMode = "town";
		gm.playData.scene = "town";
		// The save runs before toTitle, so the written slot already holds town mode and the
		// emptied sortie team.
		saveData ();
		toTitle ();
	}

	void saveData(){
		gm.SendMessage ("playSE", "cheat");
		gm.GetComponent<fileManager> ().SavePlaydata (gm.slotno);
	}

	void dataReset(){
		gm.SendMessage ("playSE", "cheat");
		// Both stored strings are blanked, then gm is asked to reload system data and play data
		// for slot 1 before the title is rebuilt.
		PlayerPrefs.SetString ("systemdata",  "");

		PlayerPrefs.SetString ("playdata",  "");
		gm.SendMessage ("LoadSystemdata");
		gm.SendMessage ("LoadPlaydata", 1);
		toTitle ();
	}

	/// <summary>
	/// Each press queues one 1,000,000 grant for confirm: three presses add 3,000,000.
	/// </summary>
	void upMoney(){
		gm.SendMessage ("playSE", "cheat");
		moneycount++;
	}

	void upPeople(){
		gm.SendMessage ("playSE", "cheat");
		peoplemax = true;
	}

	void upLevel(){
		gm.SendMessage ("playSE", "cheat");
		levelcount++;
	}

	void upAge(){
		gm.SendMessage ("playSE", "cheat");
		agecount++;
	}

	void setFame(){
		// The slider is truncated, then labelled; 12.7 becomes 12 and the label reads "FAME 12".
		transform.FindChild("Info/FAME").GetComponent<Slider> ().value = (int)transform.FindChild ("Info/FAME").GetComponent<Slider> ().value;
		transform.FindChild("Info/FAME/Label").GetComponent<Text> ().text = "FAME " + transform.FindChild("Info/FAME").GetComponent<Slider> ().value;

	}
	void setEncount(){
		// The label is written before truncation here, so a value of 3.4 is labelled "ENC 3.4"
		// while the slider becomes 3.
		transform.FindChild("Info/ENCOUNT/Label").GetComponent<Text> ().text = "ENC "+transform.FindChild("Info/ENCOUNT").GetComponent<Slider> ().value;
		transform.FindChild("Info/ENCOUNT").GetComponent<Slider> ().value = (int)transform.FindChild ("Info/ENCOUNT").GetComponent<Slider> ().value;

	}

	void showCheat(){
		// Without playData only FAME, ENCOUNT and QUEST get defaults; the ENEMY fields keep their
		// earlier text.
		if(gm.playData != null){
		transform.FindChild ("Info/FAME").GetComponent<Slider> ().value = gm.playData.fame;
		transform.FindChild ("Info/FAME/Label").GetComponent<Text> ().text = "FAME " + gm.playData.fame;
		transform.FindChild ("Info/ENCOUNT").GetComponent<Slider> ().value = gm.playData.raidturn;
		transform.FindChild ("Info/ENCOUNT/Label").GetComponent<Text> ().text = "ENC " + gm.playData.raidturn;
		for(int i =0; i < gm.playData.enemyid.Length; i++)
		{
			// An InputField named ENEMY0, ENEMY1 and so on must exist for every enemyid index, or
			// FindChild returns null and this throws.
			transform.FindChild ("Info/ENEMY"+i).GetComponent<InputField> ().text = gm.playData.enemyid[i];
		}
		if(gm.playData.quest != null){
			transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text = gm.playData.quest.id;
		}else{
			transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text = "";
		}
		}else{
			transform.FindChild ("Info/FAME").GetComponent<Slider> ().value = 1;
			transform.FindChild ("Info/FAME/Label").GetComponent<Text> ().text = "";
			transform.FindChild ("Info/ENCOUNT").GetComponent<Slider> ().value = 1;
			transform.FindChild ("Info/ENCOUNT/Label").GetComponent<Text> ().text = "";
			transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text = "";
		}
		// The toggles mirror gm's flags whether or not playData exists.
		transform.FindChild ("Info/Freetraining").GetComponent<Toggle> ().isOn = gm.isFreetraining;
		transform.FindChild ("Info/Freebuild").GetComponent<Toggle> ().isOn = gm.isFreebuild;
		transform.FindChild ("Info/Freeshop").GetComponent<Toggle> ().isOn = gm.isFreeshop;
		transform.FindChild ("Info/Freeskill").GetComponent<Toggle> ().isOn = gm.isFreeskill;
		transform.FindChild ("Info/Infoenemy").GetComponent<Toggle> ().isOn = gm.isDebugInfo;
		transform.FindChild ("Info/Noencount").GetComponent<Toggle> ().isOn = gm.isNoencount;
		transform.FindChild ("Info/Autosave").GetComponent<Toggle> ().isOn = gm.isAutosave;
		transform.FindChild ("Info/Weakenemy").GetComponent<Toggle> ().isOn = gm.isWeakenemy;
	}

	void showLog(){
		gm.SendMessage ("playSE", "cheat");
		GUIConsole console = GetComponent<GUIConsole> ();
		// The console is sized to 70% of the screen in each dimension before it is shown.
		console._consoleSize = new Vector2 (Screen.width*0.7f, Screen.height*0.7f);
		console.Show ();
	}

	void confirm(){
		gm.SendMessage ("playSE", "cheat");
		// The flags are written back even when playData is null; everything after the null check
		// needs play data.
		gm.isFreetraining = transform.FindChild ("Info/Freetraining").GetComponent<Toggle> ().isOn;
		gm.isFreebuild = transform.FindChild ("Info/Freebuild").GetComponent<Toggle> ().isOn;
		gm.isFreeshop = transform.FindChild ("Info/Freeshop").GetComponent<Toggle> ().isOn;
		gm.isFreeskill = transform.FindChild ("Info/Freeskill").GetComponent<Toggle> ().isOn;
		gm.isDebugInfo = transform.FindChild ("Info/Infoenemy").GetComponent<Toggle> ().isOn;
		gm.isNoencount = transform.FindChild ("Info/Noencount").GetComponent<Toggle> ().isOn;
		gm.isAutosave = transform.FindChild ("Info/Autosave").GetComponent<Toggle> ().isOn;
		gm.isWeakenemy = transform.FindChild ("Info/Weakenemy").GetComponent<Toggle> ().isOn;
		if (gm.playData != null) {
			gm.playData.fame = (int)transform.FindChild("Info/FAME").GetComponent<Slider>().value;
			gm.playData.raidturn = (int)transform.FindChild("Info/ENCOUNT").GetComponent<Slider>().value;
			
			CharDataTable chara = new CharDataTable();
			for(int i =0; i < gm.playData.enemyid.Length; i++)
			{
				// An ENEMY text is accepted if it is empty or matches the id of any non-null
				// CharDataTable entry. Otherwise the field is cleared and enemyid[i] keeps its old
				// value.
				bool isexist = false;
				for(int j=0; j < chara.field.Length; j++){
					if ((chara.field[j] != null && chara.field[j].id ==transform.FindChild ("Info/ENEMY"+i).GetComponent<InputField> ().text) ||	transform.FindChild ("Info/ENEMY"+i).GetComponent<InputField> ().text == ""){
						isexist = true;
					}
				}
				if(isexist){
					gm.playData.enemyid[i] = transform.FindChild ("Info/ENEMY"+i).GetComponent<InputField> ().text;
				}
				else{
					transform.FindChild ("Info/ENEMY"+i).GetComponent<InputField> ().text = "";
				}
			}
			
			TextAsset textAsset = Resources.Load ("Data/quest") as TextAsset;
			QuestData[] questdata = JsonMapper.ToObject<QuestData[]> (textAsset.text);
			bool isexi = false;
			for(int j=0; j < questdata.Length; j++){
				// Only a non-empty id found in the quest JSON is stored, and if ids repeat the
				// last match wins. An empty or unknown id clears both the field and
				// playData.quest.
				if (questdata[j] != null && transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text != "" && questdata[j].id ==transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text){
					isexi = true;
					gm.playData.quest = questdata[j];
				}
			}
			if(!isexi)
			{
				transform.FindChild ("Info/QUEST").GetComponent<InputField> ().text = "";
				gm.playData.quest = null;
			}
			
			// incMoney runs once per queued press, each time with 1,000,000.
			for (int i=0; i < moneycount; i++) {
				gm.playData.incMoney (1000000);
			}
			
			if (peoplemax) {
				for (int i =0; i < gm.playData.builddata.Length; i++) {
					if (gm.playData.builddata [i] != null) {
						// Only "house" buildings are filled to getMaxResident; other buildings and
						// empty slots are left alone.
						if (gm.playData.builddata [i].id == "house") {
							gm.playData.builddata [i].people = gm.playData.builddata [i].getMaxResident ();
						}
					}
				}
			}

			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					// Each level step first adds exactly the experience needed for the next level,
					// then levels up. With levelcount 2, every team member gains two levels.
					for (int i=0; i < levelcount; i++) {
						chardata.exp += chardata.getNextExp ();
						chardata.upLevel ();
					}
				}
			}

			foreach (CharDataField chardata in gm.playData.getTeamData().Values) {
				if (chardata != null) {
					// Age is added once per confirm, for example agecount 2 adds two years to each
					// member.
					chardata.age += agecount;
				}
			}

			// Retired characters age as well, by the same agecount as the team.
			foreach (CharDataField chardata in gm.playData.retiredata.Values) {
				if (chardata != null) {
					chardata.age += agecount;
				}
			}
		}
	}

	void back(){
		// Hides the panel without applying anything; unconfirmed presses are dropped at the next
		// init.
		unload ();
	}
}
