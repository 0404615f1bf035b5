/*
 * Confirmation dialog shown before a sortie. init finds the battle manager, turns on the filter,
 * sets the vertical scale to 0 and plays "dialog1". OK sets the battle characters, starts the
 * battle, refreshes the status display and unloads the battle menu; Cancel only plays a sound.
 * Both end in unload, which turns off the filter and moves the dialog to x 480.
 */
using UnityEngine;

public class dialogsortiecheck : DefenseRPG2 {
	private Animator anime;
	
	private GameObject menubattle;

	void Start () {
		base.Start();
		
		anime = GetComponent<Animator>();
	}
	
	public void init(GameObject menubattle){
		bm = GameObject.Find("battle").GetComponent<battleManager>();
		mm.dialogfilter_w.SetActive(true);
		transform.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f,0f,1f);
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);
		this.menubattle = menubattle;
		anime.Play("dialog1");
	}
	
	private void unload(){
		mm.dialogfilter_w.SetActive(false);
		anime.Play("dialog0");
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
		transform.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
	}
	
	void Update () {
	}
	
	private void actionOk(){
		bm.SendMessage("setBattleChar");
		bm.startBattle();
		bm.isShowStatus1 = false;
		bm.showStatusInfo();
		menubattle.SendMessage("unload");
		unload();
	}
	
	private void actionCancel(){
		gm.SendMessage("playSE","cancel");
		unload();
	}
	
}
