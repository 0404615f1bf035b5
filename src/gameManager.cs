/*
 * Scene-wide MonoBehaviour that boots the game, loads the static JSON databases from Resources and
 * holds the current PlayData and shared UI selection state. boot runs fixed steps one second
 * apart, lighting loading images 1 to 8. Along the way it calls sibling components through
 * SendMessage for the banner, local text and saved data, and parses the skill, item, job, name and
 * character files with LitJson. It then removes the loading screen and spawns the title prefab.
 * The lookup methods return a clone() of the matching entry or null, while the getXxxDataBase
 * methods hand out the dictionaries themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameManager : MonoBehaviour {
	[SerializeField] public bool isDebugInfo;
	[SerializeField] public bool isFreebuild;
	[SerializeField] public bool isFreeshop;
	[SerializeField] public bool isFreeskill;
	[SerializeField] public bool isFreetraining;
	[SerializeField] public bool isNoencount;
	[SerializeField] public bool isUndeadteam;
	[SerializeField] public bool isUndeadenemy;
	[SerializeField] public bool isUndbrokenwall;
	[SerializeField] public bool isWeakenemy;
	[SerializeField] public bool isAutosave;
	[SerializeField] string gameVersion;
	[SerializeField] string NendAndroid_ID; 
	[SerializeField] string NendAndroid_KEY;
	[SerializeField] string NendiOS_ID;
	[SerializeField] string NendiOS_KEY;
	int timercount;
	public Font font;
	public SystemData systemData;
	public PlayData playData;
	public int language;
	public int slotno;
	public bool isSaved;
	public bool isAd;
	public string gameMode;
	public int showmoney;
	public int totalincome;
	public int diffuculty;
	public string selectbuildid;
	public string selectjobid;
	public string selectcharid;
	public string selectitemid;
	public string selectcategoryid;
	public string selectskillid;
	public string selectsortieid;
	public string selectremodeling;
	public string selectdungeon;
	public string selectmenu;
	public GameObject selectbutton;
	public GameObject selectcategory;
	public GameObject selectbuildobj;	
	/// <summary>
	/// These stay null until boot reaches their step, so a lookup called earlier fails.
	/// </summary>
	private Dictionary<string, NameDataField> namedatabase = null;
	private Dictionary<string, ItemDataField> itemdatabase = null;
	private Dictionary<string, JobDataField> jobdatabase = null;
	private Dictionary<string, CharDataField> chardatabase = null;
	private Dictionary<string, SkillDataField> skilldatabase = null;
	[SerializeField] public bool istutorial;
	
	void Start () {
		StartCoroutine (boot());
	}
	
	IEnumerator boot() {		
		int second = 1;
		// SendMessage calls the named method on every component of this GameObject.
		SendMessage ("setBanner");
		NendAdInterstitial.Instance.Load ("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");

		showLoading (1);
		yield return new WaitForSeconds(second);

		language = 0;
		if (Application.systemLanguage.ToString () != "Japanese") {
		}
		SendMessage("LoadLocalText") ;
		showLoading (2);
		yield return new WaitForSeconds(second);

		instancePrefab("UIManager").GetComponent<uiManager>();
		showLoading (3);
		yield return new WaitForSeconds(second);

		istutorial = false;
		isAd = false;
		Application.targetFrameRate = 60;
		showLoading (4);
		yield return new WaitForSeconds(second);

		SendMessage("LoadSystemdata");
		// Play data for slot 1 is loaded at boot.
		SendMessage("LoadPlaydata" , 1);
		showLoading (5);
		yield return new WaitForSeconds(second);

		// Each file is a JSON object whose keys become the dictionary keys; getTextResources first
		// strips any leading <...> header.
		skilldatabase = JsonMapper.ToObject<Dictionary<string, SkillDataField>>(getTextResources("skill"));
		showLoading (6);
		yield return new WaitForSeconds(second);

		itemdatabase = JsonMapper.ToObject<Dictionary<string, ItemDataField>>(getTextResources("item"));
		showLoading (7);
		yield return new WaitForSeconds(second);

		// 職業データ
		jobdatabase = JsonMapper.ToObject<Dictionary<string, JobDataField>>(getTextResources("job"));
		
		TextAsset NameDataBase_text = (TextAsset)Resources.Load("Data/name");
		NameDataField[] NameData = JsonMapper.ToObject<NameDataField[]>(NameDataBase_text.text);
		namedatabase = new Dictionary<string, NameDataField>();
		// Name and character files are JSON arrays, turned into dictionaries keyed by each entry's
		// id. Null entries are skipped, and a repeated id makes Add throw.
		for (int i = 0; i < NameData.Length; i++) {
			if (NameData[i] != null) namedatabase.Add (NameData[i].id, NameData[i]);
		}

		TextAsset CharDataBase_text = (TextAsset)Resources.Load("Data/character");
		CharDataField[] CharData = JsonMapper.ToObject<CharDataField[]>(CharDataBase_text.text);
		chardatabase = new Dictionary<string, CharDataField>();
		for (int i = 0; i < CharData.Length; i++) {
			if (CharData[i] != null) chardatabase.Add (CharData[i].id, CharData[i]);
		}
		showLoading (8);
		yield return new WaitForSeconds(second);

		hideLoading ();
		gameMode = "title";
		instancePrefab("title");
	}

	void showLoading(int no) {
		// Step n is shown by making "Loading/Image<n>" opaque white.
		GameObject.Find("Loading/Image" + no).GetComponent<Image>().color = new Color(1, 1, 1, 1);
	}
	void hideLoading() {
		Destroy(GameObject.Find("Loading"));
	}

	void catvoice() {
		SendMessage("playSE", "cat");
	}
	
	void Update () {
		// On Android the Escape key, which is the back button, quits the app.
		if( Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) ){
			Application.Quit();
		}
	}

	public string getVersion() {
		return gameVersion;
	}

	public float getScaling() {
		return GameObject.Find("Main Camera").GetComponent<cameraManager>().getScaling();
	}
	
	public GameObject instancePrefab(string prefabname) {
		// Loads "Prefab/<name>" and renames the instance without Unity's "(Clone)" suffix, so
		// GameObject.Find can use the plain name.
		GameObject obj = Instantiate( Resources.Load<GameObject>("Prefab/"+prefabname) );
		obj.name = prefabname;
		return obj;
	}

	public string getTextData(string id) {
		return GetComponent<classManager>().getTextData(id, language);
	}
	/// <summary>
	/// Single-select buttons reset the previous selection to white and mark the new one green;
	/// "MULTI" buttons toggle green on and off on their own and keep isSelected in step with the
	/// colour.
	/// </summary>
	public void touchButton(GameObject buttonobj, string buttontype) {
		if (selectbutton != null && buttontype != "MULTI") selectbutton.transform.GetComponent<Image>().color = new Color(1, 1, 1);

		if (buttontype == "MULTI") {
			if (buttonobj.transform.GetComponent<Image>().color ==  new Color(1, 1, 1) ) {
				buttonobj.transform.GetComponent<Image>().color = new Color(0, 1, 0);
				buttonobj.GetComponent<button>().isSelected = true;
			} else {
				buttonobj.transform.GetComponent<Image>().color = new Color(1, 1, 1);
				buttonobj.GetComponent<button>().isSelected = false;
			}
		} else {
			selectbutton = buttonobj;
			selectbutton.transform.GetComponent<Image>().color = new Color(0, 1, 0);
		}
	}
	
	public string getTextResources(string filename) {
		TextAsset textasset = (TextAsset)Resources.Load("Data/"+filename);
		string strs = textasset.text;
		// If the text starts with '<', everything up to and including the first '>' is dropped:
		// "<v>{...}" becomes "{...}".
		if (strs.Substring(0,1) == "<") strs = strs.Substring( strs.IndexOf(">")+1, strs.Length-strs.IndexOf(">")-1);
		return strs;
	}
	public string getTextVersion(string filename) {
		TextAsset textasset = (TextAsset)Resources.Load("Data/"+filename);
		string strs = textasset.text;
		// Returns the characters that follow the leading '<', or an empty string when the file has
		// no such header.
		if (strs.Substring(0,1) == "<") strs = strs.Substring( 1, strs.IndexOf(">"));
		else strs = string.Empty;
		return strs;
	}

	#region スキルデータベース

	public Dictionary<string, SkillDataField> getSkillDataBase() {
		return skilldatabase;
	}

	public SkillDataField getFindSkillData(string skillid) {
		SkillDataField skilldata = null;
		// A hit returns skilldata.clone(), not the stored entry; the item, job and character
		// lookups below work the same way.
		if (skilldatabase.TryGetValue (skillid, out skilldata)) return skilldata.clone ();
		else return null;
	}

	#endregion

	#region アイテムデータベース

	// アイテムデータベース
	public Dictionary<string, ItemDataField> getItemDataBase() {
		return itemdatabase;
	}
	public ItemDataField getFindItemData(string itemid) {
		ItemDataField itemdata = null;
		if (itemdatabase.TryGetValue (itemid, out itemdata)) return itemdata.clone ();
		else return null;
	}

	#endregion

	#region 職業データ

	// 職業データベース
	public Dictionary<string, JobDataField> getJobDataBase() {
		return jobdatabase;
	}
	public JobDataField getFindJobData(string jobid) {
		JobDataField jobdata = null;
		if (jobdatabase.TryGetValue (jobid, out jobdata)) return jobdata.clone ();
		else return null;
	}

	#endregion

	#region 名前

	public string getNameIdRandom() {
		// Ids are copied into an array and one is picked uniformly; the int Range excludes its
		// upper bound.
		string[] idlist = new string[namedatabase.Count];
		int no = 0;
		foreach (NameDataField namedata in namedatabase.Values) {
			idlist [no] = namedata.id;
			no++;
		}
		return idlist [UnityEngine.Random.Range (0, idlist.Length)];
	}

	public string[] getName(string id, string sex) {
		NameDataField namedata = null;
		if (namedatabase.TryGetValue (id, out namedata)) {
			// Only "m" and "f" are recognised; any other sex, or an unknown id, returns null.
			if (sex == "m") return namedata.name_male;
			if (sex == "f") return namedata.name_female;
		}
		return null;
	}

	#endregion

	#region キャラデータ

	// キャラデータベース
	public CharDataField getCharData(string id) {
		CharDataField chardata = null;
		if (chardatabase.TryGetValue (id, out chardata)) return chardata.clone ();
		else return null;
	}

	#endregion

	public void saveAuto() {
		// Saves to the current slotno only when isAutosave is ticked in the Inspector.
		if (isAutosave) {
			Debug.Log("实行自动存档");
			GetComponent<fileManager>().SavePlaydata(slotno);
		}
	}
}
