/*
 * Confirmation dialog for demolishing a town building. init opens it with a vertical grow
 * animation, and ok or cancel start a shrink. When the shrink ends, Update either clears the
 * building slot and refreshes the town views (ok) or just closes (cancel). unloadmode carries the
 * choice from the button to the end of the animation, so demolition happens only after the dialog
 * has fully collapsed.
 */
using UnityEngine;
using UnityEngine.UI;

public class dialogdemolition : DefenseRPG2{
	private GameObject menubuild;

	int buildno = 0;

	bool isshow;
	bool ishide;

	int unloadmode;

	// Use this for initialization
	void Start () {
		base.Start ();
		isshow = false;
		ishide = false;
	}

	/// <summary>
	/// buildno arrives as text and is parsed with int.Parse, which throws on non-numeric input; the
	/// number indexes gm.playData.builddata and forms the scene object name build plus that number.
	/// </summary>
	public void init(string buildno,GameObject menubuild){
		mm.dialogfilter_w.SetActive(true);
		this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f,0f,1f);
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);
		isshow = true;
		
		this.buildno = int.Parse(buildno);
		this.menubuild = menubuild;
	}

	void unload(){
		mm.dialogfilter_w.SetActive (false);
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
		this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
	}

	// Update is called once per frame
	void Update () {
		if( isshow ){
			if( this.gameObject.GetComponent<RectTransform>().localScale.y >= 1f ){
				isshow = false;
			} else {
				Vector3 now = this.gameObject.GetComponent<RectTransform>().localScale;
				// Scale y grows by 5 per second and is clamped at 1, so opening takes about 0.2
				// seconds.
				now.y += 5f * Time.deltaTime;

				if( now.y >  1f){
					now.y = 1f;
				}

				this.gameObject.GetComponent<RectTransform>().localScale = now;
			}
		}

		if( ishide ){
			if( this.gameObject.GetComponent<RectTransform>().localScale.y <= 0f ){
				ishide = false;

				if( unloadmode == 0){
					// A laboratory removes skill points according to its level through
					// delSkillPowPoint, before its slot is replaced by a fresh TownBuildData with
					// id vancatlot.
					if( gm.playData.builddata[buildno].id == "laboratory"){
						gm.playData.delSkillPowPoint(gm.playData.builddata[buildno].level);
					}

					gm.playData.builddata[buildno] = new TownBuildData();
					gm.playData.builddata[buildno].id = "vancatlot";

					gm.playData.delPopulation();

					GameObject.Find ("town").GetComponent<town>().showBuild();
					mm.menutown.GetComponent<menutown>().init();

					this.menubuild.GetComponent<menubuild>().unload();

					GameObject effectBuild = gm.instancePrefab("effectBuild");
					effectBuild.GetComponent<effectBuild>().init(GameObject.Find("build"+buildno));

					unload ();
				}
				if( unloadmode == 1){
					unload ();
				}



			} else {
				Vector3 now = this.gameObject.GetComponent<RectTransform>().localScale;
				// Shrinking is not clamped, so y can end slightly below 0; unload then restores
				// the scale to 1 and parks the dialog at x 480.
				now.y -= 5f * Time.deltaTime;
				
				this.gameObject.GetComponent<RectTransform>().localScale = now;
			}
		}

	}

	void ok(){
		gm.SendMessage("playSE","demolition");
		unloadmode = 0;
		ishide = true;
	}

	void cancel(){
		gm.SendMessage("playSE","cancel");
		unloadmode = 1;
		ishide = true;
	}


}
