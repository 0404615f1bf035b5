/*
 * Runs the tutorial and review prompt panel. init picks a mode and setTutorial gathers the steps
 * whose id matches it; Update then slides the panel in, advances one step per mouse release, and
 * slides the panel out. The "start" and "review" modes show OK and Cancel buttons instead of
 * tap-through steps, and actionOk and actionCancel update play and system data for them. When the
 * slide-out ends, Update writes tutorial flags in gm.playData for the mode, and unload resets
 * positions and clears gm.istutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorialManager : DefenseRPG2 {
	
	/// <summary>
	/// Every step parsed from Data/tutorial in Start; setTutorial filters it by mode.
	/// </summary>
	private TutorialData[] tutorialtext;
	
	/// <summary>
	/// Current tutorial id: "start" and "review" are answered with buttons, and every other value
	/// is a tap-through sequence.
	/// </summary>
	private string mode;
	/// <summary>
	/// While true, Update slides the panel left until x reaches 0 and then sets istouch.
	/// </summary>
	private bool isshow;
	/// <summary>
	/// While true, Update slides the panel left past -480, then writes the flags and calls unload.
	/// </summary>
	private bool ishide;
	/// <summary>
	/// Stays false until the slide-in ends, so taps during the slide are ignored.
	/// </summary>
	private bool istouch;
	/// <summary>
	/// Index of the next step a tap shows.
	/// </summary>
	private int tutorialno;
	[SerializeField]
	private string[] showtutorial;
	private bool istext;
	private int textno;
	private string[] showtext;
	private float[] textx;
	private float[] texty;
	/// <summary>
	/// Marker positions per step, at the same indices as showtutorial.
	/// </summary>
	private float[] markx;
	private float[] marky;
	
	private Text comment;
	private GameObject buttonok;
	private GameObject buttoncancel;

	/// <summary>
	/// init needs comment, both buttons and tutorialtext, so it must not run before Start has set
	/// them.
	/// </summary>
	void Start () {
		base.Start();
		
		istouch = false;
		
		comment = transform.FindChild("Comment/Text").GetComponent<Text>();
		buttonok = transform.FindChild("Comment/ButtonOK").gameObject;
		buttonok.SetActive(false);
		buttoncancel = transform.FindChild("Comment/ButtonCancel").gameObject;
		buttoncancel.SetActive(false);

		var dadaFile = Resources.Load("Data/tutorial") as TextAsset;
		tutorialtext = LitJson.JsonMapper.ToObject<TutorialData[]>(dadaFile.text);
		istext = false;
	}
	
	/// <summary>
	/// When gm.playData.tutorial is 0, the "start" prompt is shown whatever id is passed; otherwise
	/// id becomes the mode. Setting isshow starts the slide-in.
	/// </summary>
	public void init(string id){
		gm.istutorial = true;
		if(gm.playData.tutorial == 0){
			mode = "start";
		} else {
			mode = id;
		}
		mm.dialogfilter_w.SetActive(true);
		setTutorial();

		isshow = true;
	}
	
	/// <summary>
	/// Puts the panel back at x 480, where the next slide-in starts, and moves the marker to
	/// (500,500).
	/// </summary>
	private void unload(){
		transform.FindChild("Comment").GetComponent<RectTransform>().anchoredPosition = new Vector2(0,47);
		mm.tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(500,500);
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
		buttonok.SetActive(false);
		buttoncancel.SetActive(false);
		mm.dialogfilter_w.SetActive(false);
		gm.istutorial = false;
	}
	
	/// <summary>
	/// The two ifs run in sequence. For "start", mode becomes "town" and its steps load at once
	/// without the panel sliding out, so the review branch is then skipped. For "review", this
	/// opens a web page, adds an item, sets review to -1 and saves.
	/// </summary>
	private void actionOk(){
		gm.SendMessage("playSE","click");
		if(mode == "start"){
			gm.playData.tutorial = 2;
			buttonok.SetActive(false);
			buttoncancel.SetActive(false);
			mode = "town";
			setTutorial();
		}
		if(mode == "review"){
			Application.OpenURL("http://www.dwz.cn/2urtfY");
			gm.playData.addItem(gm.getFindItemData("ORB-BLASTBOLT2"));
			gm.systemData.review = -1;
			gm.SendMessage("SaveSystemdata");
			buttonok.SetActive(false);
			buttoncancel.SetActive(false);
			mm.menutown.GetComponent<menutown>().init();
			ishide = true;
		}
	}
	
	/// <summary>
	/// For "start", tutorial is set to 1 and the panel slides out. For "review", a value of 0
	/// becomes 1, 1 becomes 0, and any other value is left as it is.
	/// </summary>
	private void actionCancel(){
		gm.SendMessage("playSE","cancel");
		if(mode == "start"){
			gm.playData.tutorial = 1;
			buttonok.SetActive(false);
			buttoncancel.SetActive(false);
			mm.menutown.GetComponent<menutown>().init();
			ishide = true;
		}
		if(mode == "review"){
			if(gm.systemData.review == 0){
				gm.systemData.review = 1;
			} else if(gm.systemData.review == 1){
				gm.systemData.review = 0;
			}
			ishide = true;
		}
	}
	
	void Update () {
		// Only tap-through modes respond to taps, and only after the slide-in has finished.
		if(mode != "start" && mode != "review" && istouch){
			if(Input.GetMouseButtonUp(0)){
				gm.SendMessage("playSE","click");
				// A null slot ends the sequence and starts the slide-out. Example: with 3 steps,
				// tutorialno is 1 after setTutorial; taps show steps 1 and 2, and the third tap
				// finds slot 3 null.
				if(showtutorial[tutorialno] == null){
					istouch = false;
					ishide = true;
				} else {
					transform.FindChild("Comment").GetComponent<RectTransform>().anchoredPosition = new Vector2(textx[tutorialno],texty[tutorialno]);
					mm.tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(markx[tutorialno],marky[tutorialno]);
					comment.text = showtutorial[tutorialno];
					tutorialno++;
				}
			}
		}
		
		
		if(isshow){
			// Moves left at 2000 units per second, clamped at 0, so from 480 the slide takes about
			// 0.24 s.
			if(gameObject.GetComponent<RectTransform>().anchoredPosition.x <= 0){
				isshow = false;
				istouch = true;
			} else {
				Vector3 tvec = gameObject.GetComponent<RectTransform>().anchoredPosition;
				tvec.x -= 2000f*Time.deltaTime;
				if(tvec.x < 0)tvec.x = 0;
				gameObject.GetComponent<RectTransform>().anchoredPosition = tvec;
			}
		}
		if(ishide){
			// There is no clamp here: once the panel is at or past -480, the flags are written a
			// single time and ishide is cleared.
			if(gameObject.GetComponent<RectTransform>().anchoredPosition.x <= -480){
				ishide = false;
				// Each branch sets the finished mode's flag to 2 and sets flags of following
				// tutorials to 1; "battle" also sets recruit and char to 2.
				if(mode == "town"){
					gm.playData.tutorial_town = 2;
					gm.playData.tutorial_vancatlot = 1;
				}
				if(mode == "vancatlot"){
					gm.playData.tutorial_vancatlot = 2;
					gm.playData.tutorial_town2 = 1;
					gm.playData.tutorial_guild = 1;
					gm.playData.tutorial_job = 1;
					gm.playData.tutorial_recruit = 1;
					gm.playData.tutorial_char = 1;
					gm.playData.tutorial_house = 1;
					gm.playData.tutorial_tower = 1;
					gm.playData.tutorial_shop = 1;
					gm.playData.tutorial_market = 1;
					gm.playData.tutorial_farm = 1;
					gm.playData.tutorial_factory = 1;
					gm.playData.tutorial_remodeling = 1;
					gm.playData.tutorial_orb = 1;
					gm.playData.tutorial_dissolution = 1;
					gm.playData.tutorial_powerup = 1;
					gm.playData.tutorial_training = 1;
					gm.playData.tutorial_laboratory = 1;
					gm.playData.tutorial_school = 1;
					gm.playData.tutorial_hospital = 1;
					gm.playData.tutorial_depot = 1;
					gm.playData.tutorial_wall = 1;
					gm.playData.tutorial_battle = 1;
				}
				if(mode == "town2"){
					gm.playData.tutorial_town2 = 2;
					gm.playData.tutorial_income = 1;
				}
				if(mode == "town3"){
					gm.playData.tutorial_town3 = 2;
				}if(mode == "income"){
					gm.playData.tutorial_income = 2;
					gm.playData.tutorial_team = 1;
				}
				if(mode == "team"){
					gm.playData.tutorial_team = 2;
				}
				if(mode == "guild")	gm.playData.tutorial_guild = 2;
				if(mode == "job")	gm.playData.tutorial_job = 2;
				if(mode == "recruit")	gm.playData.tutorial_recruit = 2;
				if(mode == "char")	gm.playData.tutorial_char = 2;
				if(mode == "house")	gm.playData.tutorial_house = 2;
				if(mode == "tower")	gm.playData.tutorial_tower = 2;
				if(mode == "shop")	gm.playData.tutorial_shop = 2;
				if(mode == "market")	gm.playData.tutorial_market = 2;
				if(mode == "farm")	gm.playData.tutorial_farm = 2;
				if(mode == "factory")	gm.playData.tutorial_factory = 2;
				if(mode == "remodeling")	gm.playData.tutorial_remodeling = 2;
				if(mode == "orb")	gm.playData.tutorial_orb = 2;
				if(mode == "dissolution")	gm.playData.tutorial_dissolution = 2;
				if(mode == "powerup")	gm.playData.tutorial_powerup = 2;
				if(mode == "training")	gm.playData.tutorial_training = 2;
				if(mode == "laboratory")	gm.playData.tutorial_laboratory = 2;
				if(mode == "school")	gm.playData.tutorial_school = 2;
				if(mode == "hospital")	gm.playData.tutorial_hospital = 2;
				if(mode == "depot")	gm.playData.tutorial_depot = 2;
				if(mode == "wall")	gm.playData.tutorial_wall = 2;
				if(mode == "battle"){
					gm.playData.tutorial_recruit = 2;
					gm.playData.tutorial_char = 2;
					gm.playData.tutorial_battle = 2;
					gm.playData.tutorial_sortie = 1;
					gm.playData.tutorial_battle2 = 1;
					gm.playData.tutorial_town3 = 1;
				}
				if(mode == "battle2"){
					gm.playData.tutorial_battle2 = 2;
				}
				if(mode == "sortie")	gm.playData.tutorial_sortie = 2;
				unload();
			} else {
				Vector3 tvec = gameObject.GetComponent<RectTransform>().anchoredPosition;
				tvec.x -= 2000f*Time.deltaTime;
				gameObject.GetComponent<RectTransform>().anchoredPosition = tvec;
			}
		}
	}
	
	/// <summary>
	/// Collects the matching steps in tutorialtext order and picks each text by gm.language. Unused
	/// slots stay null or 0, and the steps must fit in 20 slots.
	/// </summary>
	private void setTutorial(){
		tutorialno = 0;
		showtutorial = new string[20];
		textx = new float[20];
		texty = new float[20];
		markx = new float[20];
		marky = new float[20];
		int tutorialcounter = 0;
		for(int i = 0 ; i < tutorialtext.Length ; i++){
			if(tutorialtext[i].id == mode){
				showtutorial[tutorialcounter] = tutorialtext[i].text[gm.language];
				textx[tutorialcounter] = tutorialtext[i].text_x;
				texty[tutorialcounter] = tutorialtext[i].text_y;
				markx[tutorialcounter] = tutorialtext[i].mark_x;
				marky[tutorialcounter] = tutorialtext[i].mark_y;
				tutorialcounter++;
			}
		}
		// Prompt modes get buttons instead of tap-through.
		if(mode == "start" || mode == "review"){
			buttonok.SetActive(true);
			buttoncancel.SetActive(true);
		}
		// For "town", tutorialno goes to -1 and back to 0, so the first tap shows step 0 again
		// with its positions. Other modes place the panel and marker for step 0 now and leave
		// tutorialno at 1.
		if(mode == "town"){
			tutorialno--;
		} else {
			transform.FindChild("Comment").GetComponent<RectTransform>().anchoredPosition = new Vector2(textx[tutorialno],texty[tutorialno]);
			mm.tutorialmark.GetComponent<RectTransform>().anchoredPosition = new Vector2(markx[tutorialno],marky[tutorialno]);
		}
		comment.text = showtutorial[0];
		tutorialno++;
	}
}
