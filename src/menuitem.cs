/*
 * Item list panel shared by the shop, depot, battle-item, remodeling, orb, power-up and quest
 * screens. init(mode) slides the panel into view, shows only the action button for that mode and
 * fills the scroll list through showButton, from the full item database in the two buy modes and
 * from the player's depot in every other mode. click(buttonid) stores the chosen id in
 * gm.selectitemid and redraws the detail pane through showItemInfo; the action methods then read
 * that selection, or in sell modes the isSelected flag on each list button, and act on
 * gm.playData. All selection state lives on gm (selectitemid, selectcategoryid, selectcategory,
 * selectremodeling), so it survives when this panel closes and another menu's init runs.
 * Remodeling is a two-pass flow on this same panel: actionRemodeling stores the target item in
 * gm.selectremodeling and reopens the panel as "orb", and actionOrb or back reopens it as
 * "remodeling".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Uses the gm, mm, bm and sm members of DefenseRPG2 throughout; bm and sm are assigned here in
/// init, and only when the scene holds a "battle" object.
/// </summary>
public class menuitem : DefenseRPG2 {
	/// <summary>
	/// Set by init; showButton, showItemInfo and back all branch on it. With a mode that init does
	/// not name, every action button stays hidden and showButton adds no list entries.
	/// </summary>
	private string mode;
	private string category;
	private string selectbutton;

	/// <summary>
	/// Prefab copied once per list entry in showButton; each copy must carry both a buttonitem and
	/// a button component, since both are read with GetComponent on every instance.
	/// </summary>
	public GameObject buttonobj;
	
	/// <summary>
	/// Team member found from gm.selectcharid, assigned only in buyequip mode; showButton filters
	/// the shop stock by its job, and showItemInfo compares against its equipment slots.
	/// </summary>
	private CharDataField chardata;
	
	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// 初期化1
	public void init(string mode){
		// The panel is shown and hidden by position rather than SetActive: (0,0) here, x=480 in
		// unload.
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0);
		this.mode = mode;
		// Every mode-specific control is looked up and hidden first, so each branch below only
		// switches on what its mode needs. All ten children must exist under the panel, because
		// .gameObject is read straight off each FindChild result.
		GameObject btn_buy = this.transform.FindChild ("ButtonBuy").gameObject;
		GameObject btn_sell = this.transform.FindChild ("ButtonSell").gameObject;
		GameObject btn_use = this.transform.FindChild ("ButtonUse").gameObject;
		GameObject category= this.transform.FindChild ("Category").gameObject;
		GameObject btn_remodeling= this.transform.FindChild ("ButtonRemodeling").gameObject;
		GameObject btn_dissolution= this.transform.FindChild ("ButtonDissolution").gameObject;
		GameObject btn_powerup= this.transform.FindChild ("ButtonPowerup").gameObject;
		GameObject btn_orb= this.transform.FindChild ("ButtonOrb").gameObject;
		GameObject btn_quest= this.transform.FindChild ("ButtonQuest").gameObject;
		GameObject btn_sort= this.transform.FindChild ("ButtonSort").gameObject;
		btn_buy.SetActive (false);
		btn_sell.SetActive (false);
		btn_use.SetActive(false);
		category.SetActive (false);
		btn_remodeling.SetActive (false);
		btn_dissolution.SetActive (false);
		btn_powerup.SetActive (false);
		btn_orb.SetActive (false);
		btn_quest.SetActive (false);
		btn_sort.SetActive (false);
		
		// bm and sm keep whatever they held before when no "battle" object exists; the
		// non-targeted branch of actionUse calls into both.
		if(GameObject.Find("battle") != null){
			bm = GameObject.Find ("battle").GetComponent<battleManager>();
			sm = GameObject.Find ("battle").GetComponent<skillManager>();
		}
		
		//メニューによってボタンなどの表示設定。
		if (mode == "buyequip") {
			btn_buy.SetActive (true);
			category.SetActive (true);
			btn_sort.SetActive (false);
			// Clearing the selection here makes the check after showButton skip showItemInfo, so
			// the detail pane starts empty in the shop.
			gm.selectitemid = string.Empty;
			this.transform.FindChild ("Category/ButtonWeapons").gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			this.transform.FindChild ("Category/ButtonArmors").gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			this.transform.FindChild ("Category/ButtonShields").gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			this.transform.FindChild ("Category/ButtonRings").gameObject.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			if (gm.selectcategoryid == "WEP") {
				gm.selectcategory = this.transform.FindChild ("Category/ButtonWeapons").gameObject;
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			}
			if (gm.selectcategoryid == "ARMOR") {
				gm.selectcategory = this.transform.FindChild ("Category/ButtonArmors").gameObject;
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			}
			if (gm.selectcategoryid == "SHIELD") {
				gm.selectcategory = this.transform.FindChild ("Category/ButtonShields").gameObject;
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			}
			if (gm.selectcategoryid == "RING") {
				gm.selectcategory = this.transform.FindChild ("Category/ButtonRings").gameObject;
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			}
			// Must be set before showButton runs, because the buyequip branch there reads
			// chardata.job.
			chardata = gm.playData.getFindTeamData(gm.selectcharid);
		
		}else if (mode == "buyitem") {
			btn_buy.SetActive (true);
			btn_sort.SetActive (false);
		}else if (mode == "sell" || mode == "checkitem") {
			btn_sell.SetActive (true);
		}else if (mode == "use") {
			btn_use.SetActive (true);
		}else if (mode == "remodeling") {
			btn_remodeling.SetActive (true);
			// Each of the remodeling, dissolution, power-up and orb screens starts its tutorial on
			// opening when gm.playData.tutorial is 2 and that screen's own tutorial flag is 1.
			if(gm.playData.tutorial == 2 && gm.playData.tutorial_remodeling == 1){
				mm.tutorial.GetComponent<tutorialManager>().init("remodeling");
			}
		}else if (mode == "dissolution") {
			btn_dissolution.SetActive (true);
			if(gm.playData.tutorial == 2 && gm.playData.tutorial_dissolution == 1){
				mm.tutorial.GetComponent<tutorialManager>().init("dissolution");
			}
		}else if (mode == "powerup") {
			btn_powerup.SetActive(true);
			if(gm.playData.tutorial == 2 && gm.playData.tutorial_powerup == 1){
				mm.tutorial.GetComponent<tutorialManager>().init("powerup");
			}			
		}else if (mode == "orb") {
			btn_orb.SetActive(true);
			if(gm.playData.tutorial == 2 && gm.playData.tutorial_orb == 1){
				mm.tutorial.GetComponent<tutorialManager>().init("orb");
			}				
		}else if (mode == "quest"){
			btn_quest.SetActive(true);
		}
		
		// The list is rebuilt before any details are drawn. After actionOrb or back from orb mode,
		// gm.selectitemid holds the remodeled item, so its details reappear here.
		this.showButton ();
		if (gm.selectitemid != string.Empty) {
			this.showItemInfo ();
		}



	}
	
	//終了処理1
	private void unload(){
		// Slides the panel off to x=480; init moves it back to (0,0).
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (480, 0, 0);
		//ボタン削除
		GameObject vertical = this.transform.FindChild ("ScrollView/Vertical").gameObject;
		// Removes every list button so the next init or showButton starts from an empty list.
		foreach (Transform child in vertical.transform) {
			Destroy(child.gameObject);
		}

		this.delItemInfo ();
	}

	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The four category handlers differ only in category id and button path. Clicking the category
	/// already chosen only plays the sound; otherwise the selection and details are cleared, the
	/// old highlight goes white, the new one goes red and the list is rebuilt. Example: from
	/// "ARMOR", ButtonArmors turns white, ButtonWeapons red, and the list shows ids containing
	/// "WEP".
	/// </summary>
	private void actionWeapons(){
		gm.SendMessage ("playSE", "click");
		if(gm.selectcategoryid != "WEP"){
			gm.selectcategoryid = "WEP";
			gm.selectitemid = string.Empty;
			this.delItemInfo();
			// gm.selectcategory is null until some category has been highlighted.
			if(gm.selectcategory != null){
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			}
			gm.selectcategory = this.transform.FindChild ("Category/ButtonWeapons").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			this.showButton ();
		}
	}
	/// <summary>
	/// Same steps as actionWeapons, for the "ARMOR" category.
	/// </summary>
	private void actionArmors(){
		gm.SendMessage ("playSE", "click");
		if(gm.selectcategoryid != "ARMOR"){
			gm.selectcategoryid = "ARMOR";
			gm.selectitemid = string.Empty;
			this.delItemInfo();
			if(gm.selectcategory != null){
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			}
			gm.selectcategory = this.transform.FindChild ("Category/ButtonArmors").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			this.showButton ();
		}
	}
	/// <summary>
	/// Same steps as actionWeapons, for the "SHIELD" category.
	/// </summary>
	private void actionShields(){
		gm.SendMessage ("playSE", "click");
		if(gm.selectcategoryid != "SHIELD"){
			gm.selectcategoryid = "SHIELD";
			gm.selectitemid = string.Empty;
			this.delItemInfo();
			if(gm.selectcategory != null){
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			}
			gm.selectcategory = this.transform.FindChild ("Category/ButtonShields").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			this.showButton ();
		}
	}
	/// <summary>
	/// Same steps as actionWeapons, for the "RING" category.
	/// </summary>
	private void actionRings(){
		gm.SendMessage ("playSE", "click");
		if(gm.selectcategoryid != "RING"){
			gm.selectcategoryid = "RING";
			gm.selectitemid = string.Empty;
			this.delItemInfo();
			if(gm.selectcategory != null){
				gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
			}
			gm.selectcategory = this.transform.FindChild ("Category/ButtonRings").gameObject;
			gm.selectcategory.transform.GetComponent<Image> ().color = new Color (1f, 0f, 0f);
			this.showButton ();
		}
	}

	/// <summary>
	/// Picks the menu to return to from the mode. Each branch inits the next menu and then unloads
	/// this panel; orb mode is handled differently because it returns to this same panel.
	/// </summary>
	private void back(){
		gm.SendMessage("playSE","cancel");
		if (mode == "buyitem" || mode == "sell" || mode == "checkitem" || mode == "remodeling" || mode == "dissolution" || mode == "powerup") {
			mm.menubuild.GetComponent<menubuild>().init();
			this.unload();
		}
		if (mode == "buyequip") {
			mm.menuchar.GetComponent<menuchar>().init("buy");
			this.unload();
		}
		if (mode == "use") {
			mm.menucommand.GetComponent<menucommand>().init();
			this.unload();
		}
		// Orb mode does not call unload. It clears the list and details itself, restores the item
		// being remodeled as the selection and re-inits this panel as "remodeling", which leaves
		// the panel at (0,0).
		if (mode == "orb") {
			gm.selectitemid = gm.selectremodeling;

			GameObject vertical = this.transform.FindChild ("ScrollView/Vertical").gameObject;
			foreach (Transform child in vertical.transform) {
				Destroy(child.gameObject);
			}			
			this.delItemInfo ();
			mm .menuitem.GetComponent<menuitem>().init("remodeling");
		}	
		if(mode == "quest"){
			mm.menutown.GetComponent<menutown>().init();
			this.unload();
		}
	}
	
	/// <summary>
	/// Checks run in order: a selection exists, the depot has any capacity, the depot is not full,
	/// and the money covers the price unless gm.isFreeshop. Example: 20 items held with a capacity
	/// of 20 gives the shortdepotlevel alert.
	/// </summary>
	private void actionBuy(){
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData ("alert_notselectitem"), string.Empty, "error");
			return;
		}
		
		// In buy modes the list buttons carry database ids, so the selection is resolved with
		// gm.getFindItemData rather than from the depot.
		ItemDataField itemdata = gm.getFindItemData(gm.selectitemid);
		if(gm.playData.getDepotableNum() == 0){
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_nodepot"), string.Empty, "error");
			return;					
		}
		if(gm.playData.getItemNum() >= gm.playData.getDepotableNum()){
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData ("alert_shortdepotlevel"), string.Empty, "error");
			return;
		}
		// gm.isFreeshop skips both this money check and the deduction below.
		if(gm.playData.getMoney() < itemdata.price && ! gm.isFreeshop){
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData ("alert_shortmoney"), "error");
			return;			
		}	
		gm.SendMessage ("playSE", "cash");
		if(! gm.isFreeshop){
			gm.playData.decMoney (itemdata.price);
		}
		// addItem returns the depot id of the new copy; buyequip passes that depot entry and this
		// panel to the equip-check dialog.
		string depotid = gm.playData.addItem (itemdata);
		// Redrawing the details updates the held count shown for buy modes so it includes the copy
		// just bought.
		this.showItemInfo ();
		if (mode == "buyequip") {
			mm.dialogequipcheck.GetComponent<dialogequipcheck>().init(this.gameObject, gm.playData.getFindDepotData(depotid));		
		}
	}
	
	/// <summary>
	/// Scans the list for selected buttons. If any selected unequipped item has a filled orb slot,
	/// the sell-check dialog opens instead of selling; otherwise sell runs at once. Equipped items
	/// are not checked for orbs, since sell refuses them anyway.
	/// </summary>
	private void actionSell(){
		//选中的确认
		bool hasorb = false;
		GameObject vertical = this.transform.FindChild ("ScrollView/Vertical").gameObject;
		
		foreach (Transform child in vertical.transform) {
			if(child.gameObject.GetComponent<button>().isSelected){
				string buttonid = child.gameObject.GetComponent<button>().buttonid;
				ItemDataField itemdata = gm.playData.getFindDepotData(buttonid);
				if(itemdata.equiper == "-1") {
					for(int i=0; i<itemdata.orb.Length; i++){
						if(itemdata.orb[i] != string.Empty){
							hasorb = true;
						}
					}
				}
			}
		}
		//賣出的配裝解除確認
		if (hasorb) {
			mm.dialogsellcheck.GetComponent<dialogsellcheck>().init();
		}else{
			this.sell();
		}	
	}
	
	/// <summary>
	/// Every selected button is processed: an unequipped item (equiper "-1") is sold, removed from
	/// the depot and its button destroyed, while an equipped one is kept and flagged. With a mixed
	/// selection the unequipped items are still sold, and the equipped alert is shown afterwards.
	/// </summary>
	private void sell(){
		bool isSelect = false;
		bool isEquip = false;
		bool isCanSell = false;
		GameObject vertical = this.transform.FindChild ("ScrollView/Vertical").gameObject;
		foreach (Transform child in vertical.transform) {
			if(child.gameObject.GetComponent<button>().isSelected){
				isSelect = true;
				string buttonid = child.gameObject.GetComponent<button>().buttonid;
				ItemDataField itemdata = gm.playData.getFindDepotData(buttonid);
				if(itemdata.equiper == "-1") {
					isCanSell = true;
					// Integer division gives a quarter of the price, rounded down: a price of 150
					// pays 37.
					gm.playData.incMoney(itemdata.price / 4);
					gm.playData.delItem(buttonid);
					Destroy(child.gameObject);
				}else{
					isEquip = true;
				}
			}				
		}
		// No selected button means nothing was sold, so only the not-selected alert is shown.
		if (! isSelect) {
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData ("alert_notselectitem"), string.Empty, "error");
			return;			
		}
		if (isCanSell) {
			gm.SendMessage("playSE","cash");
			this.delItemInfo();
		}
		if (isEquip) {
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_cantsellequiped"), "error");
			return;				
		}
	}
		
		
	/// <summary>
	/// Requires a selection whose useskill is not "USE-NONE". Skills targeting ENEMY or TEAM hand
	/// over to menutarget without touching usenum here; any other target is applied at once from
	/// this method.
	/// </summary>
	private void actionUse(){
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		ItemDataField itemdata = gm.playData.getFindDepotData(gm.selectitemid);
		if (itemdata.useskill == "USE-NONE") {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_cantuseitem"), string.Empty, "error");
			return;
		}
		SkillDataField skilldata = gm.getFindSkillData (itemdata.useskill);
		gm.SendMessage("playSE","click");
		if (skilldata.target == "ENEMY") {
			mm.menutarget.GetComponent<menutarget>().init("attackitem");			
			this.unload();				
		}else if (skilldata.target == "TEAM") {
			mm.menutarget.GetComponent<menutarget>().init("teamitem");			
			this.unload();
		}else{
			// A positive usenum drops by one and the item is deleted only when it reaches 0.
			// Example: usenum 1 becomes 0 and the item is deleted; usenum 3 becomes 2 and stays. A
			// usenum already below 0 is not changed, and the item is kept.
			if(itemdata.usenum > 0){
				itemdata.usenum--;
			}
			if(itemdata.usenum == 0){
				gm.playData.delItem(gm.selectitemid);
			}
			// Builds skilldata.num entries, each carrying the same skill and a target from
			// bm.getTargetChar for that skill's target type; a num of 0 yields an empty array.
			int usenum = skilldata.num;
			UseSkillData[] useskilldata = new UseSkillData[usenum];		
			for(int i=0; i<useskilldata.Length; i++) {
				useskilldata[i] = new UseSkillData();
				useskilldata[i].skilldata = skilldata;
				useskilldata[i].targetchar = bm.getTargetChar(useskilldata[i].skilldata.target);
			}
			bm.isShowStatus2 = false;
			bm.showStatusInfo();				
			// unload only moves and clears this panel, so the coroutine started on this component
			// keeps running after it.
			StartCoroutine (sm.loadSkill (useskilldata,true));
			this.unload();
		}
	}
	
	//改造
	private void actionRemodeling(){
		// Counts the filled orb slots and refuses once they reach maxorb. Example: maxorb 2 with
		// two filled slots gives the cantmoreremodeling alert. Otherwise the item is stored in
		// gm.selectremodeling, the selection is cleared, and the panel reopens in orb mode to
		// choose the orb.
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		ItemDataField itemdata = gm.playData.getFindDepotData(gm.selectitemid);
		int orbnum = 0;
		for(int i=0; i<itemdata.orb.Length; i++){
			if(itemdata.orb[i] != string.Empty){
				orbnum++;
			}
		}
		if (itemdata.maxorb <= orbnum) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_cantmoreremodeling"), string.Empty, "error");
			return;			
		}
		gm.SendMessage("playSE","click");
		gm.selectremodeling = gm.selectitemid;
		gm.selectitemid = string.Empty;
		// unload must come before init: unload moves the panel to x=480 and init moves it back, so
		// in the other order the panel would end up off-screen with an empty list.
		this.unload();
		mm.menuitem.GetComponent<menuitem>().init("orb");
	}
	//分解
	private void actionDissolution(){
		// Refuses equipped items. Every filled orb slot gives back a fresh copy of that orb from
		// the database into the depot, and then the item itself is deleted.
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		ItemDataField itemdata = gm.playData.getFindDepotData(gm.selectitemid);
		if (itemdata.equiper != "-1") {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_cantdissolutionequiped"), "error");
			return;			
		}
		gm.SendMessage("playSE","dissolution");
		for(int i=0; i<itemdata.orb.Length; i++){
			if(itemdata.orb[i] != string.Empty){
				ItemDataField orb = gm.getFindItemData(itemdata.orb[i]);
				gm.playData.addItem(orb);
			}
		}
		gm.playData.delItem(gm.selectitemid);
		this.delItemInfo();
		// In depot modes the buttons are named "Button_" plus the depot key, which is also what
		// gm.selectitemid holds, so this finds the list entry for the dissolved item.
		Destroy (GameObject.Find ("Button_" + gm.selectitemid));
		gm.selectitemid = string.Empty;
	}
	/// <summary>
	/// Here gm.selectitemid is the orb's depot key and gm.selectremodeling the equipment's. The
	/// remodeling cost comes from the equipment and is checked before it is deducted; the orb is
	/// then fitted, removed from the depot, and the panel returns to remodeling with the equipment
	/// selected.
	/// </summary>
	private void actionOrb(){
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		
		ItemDataField remodeldata = gm.playData.getFindDepotData(gm.selectremodeling);
		if(gm.playData.getMoney() < remodeldata.getRemodelingCost()){
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData ("alert_shortmoney"), "error");
			return;			
		}		
		gm.SendMessage("playSE","powerup");
		
		ItemDataField orbdata = gm.playData.getFindDepotData(gm.selectitemid);
		gm.playData.decMoney (remodeldata.getRemodelingCost());
		// The orb's database id is stored, which is why dissolution and showItemInfo resolve orb
		// slots with gm.getFindItemData.
		remodeldata.setOrb (orbdata.id);
		gm.playData.delItem (gm.selectitemid);

		//元の装備品を選択
		gm.selectitemid = gm.selectremodeling;

		//戻る
		this.unload();
		mm.menuitem.GetComponent<menuitem>().init("remodeling");
	}
	//パワーアップ
	private void actionPowerup(){
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		ItemDataField idd = gm.playData.getFindDepotData (gm.selectitemid);
		if (idd.pow >= gm.playData.getTotalBuildLevel ("factory")) {
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_shortpowerup"), "error");
			return;				
		}
		
		if(gm.playData.getMoney() < idd.getPowerupCost ()){
			mm.dialogalert.GetComponent<dialogalert> ().init (Resources.Load<Sprite> ("Image/icon/icon_error"), string.Empty, gm.getTextData ("alert_shortmoney"), "error");
			return;			
		}
		gm.SendMessage("playSE","powerup");
		gm.playData.decMoney (idd.getPowerupCost());
		idd.pow++;
		// Only this item's list button is re-initialised, not the whole list; it is found by the
		// depot-key name that showButton gives in depot modes.
		this.transform.FindChild ("ScrollView/Vertical/Button_"+idd.bag).GetComponent<buttonitem> ().init (idd,this.mode);
		this.showItemInfo ();
	}
	//クエスト
	private void actionQuest(){
		if (gm.selectitemid == string.Empty) {
			mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite> ("Image/icon/icon_error"), gm.getTextData("alert_notselectitem"), string.Empty, "error");
			return;
		}
		
		gm.SendMessage("playSE","questwait");
		
		//戻る
		this.unload();
		mm.menuquest.GetComponent<menuquest>().init("result");
	}
	//並び替え
	private void actionSort(){
		// Cycles gm.playData.sortitem through 0, 1, 2 and back to 0, then rebuilds the list.
		gm.SendMessage("playSE","click");
		gm.playData.sortitem ++;
		if (gm.playData.sortitem > 2) {
			gm.playData.sortitem = 0;
		}
		this.showButton ();
	}
	
	/// <summary>
	/// Stores the given button id as the shared selection and redraws the detail pane from it.
	/// </summary>
	private void click(string buttonid){
		gm.SendMessage("playSE","click");
		gm.selectitemid = buttonid;
		this.showItemInfo ();
	}
	
	/// <summary>
	/// Rebuilds the list for the current mode: database stock for the two buy modes, and otherwise
	/// depot items sorted by sortno and filtered per mode.
	/// </summary>
	private void showButton(){

		//ボタン削除
		GameObject vertical = this.transform.FindChild ("ScrollView/Vertical").gameObject;
		foreach (Transform child in vertical.transform) {
			Destroy(child.gameObject);
		}
		
		//// ボタンの配置
		GameObject content = this.transform.FindChild ("ScrollView/Vertical").gameObject;
		if (mode == "buyequip") {
			// The job's no is the index into each item's job array.
			int no = gm.getFindJobData (chardata.job).no;
			// The shop level is capped at 15. For categories other than rings, only dep values
			// from shop-6 up to shop-1 are listed; rings show every dep below shop. Example: shop
			// 10 lists weapons with dep 5 to 9; shop 20 is capped to 15 and lists dep 10 to 14;
			// shop 4 gives -2, raised to -1, so dep 0 to 3.
			int shop = gm.playData.getTotalBuildLevel ("shop");
			if(shop > 15){
				shop = 15;
			}
			int deplow = -1;
			if(gm.selectcategoryid.IndexOf("RING") == -1){
				deplow = shop - 6;
				if(deplow < 0){
					deplow = -1;
				}
			}
			foreach (ItemDataField itemdata in gm.getItemDataBase().Values) {
				// gm.isFreeshop lists every item of the category. Without free shop, an item shows
				// only when dep is above deplow and below shop and the character's job index has a
				// positive value.
				if(itemdata != null && itemdata.id.IndexOf(gm.selectcategoryid) > -1 && (itemdata.shop != 0 && itemdata.dep > deplow && itemdata.dep < shop && itemdata.job [no] > 0 || gm.isFreeshop)){
					GameObject prefab = GameObject.Instantiate (buttonobj);
					prefab.transform.SetParent(content.transform);
					prefab.transform.localScale = new Vector3(1,1,1);
					prefab.GetComponent<buttonitem>().init(itemdata,this.mode);
					// Buy-mode buttons are named and identified by database id, so selecting one
					// sets gm.selectitemid to a database id.
					prefab.name = "Button_"+itemdata.id;
					prefab.GetComponent<button>().buttonid = itemdata.id;
					prefab.GetComponent<button>().menuobject = this.gameObject;
				}
			}
		}else if (mode == "buyitem") {
			foreach (ItemDataField itemdata in gm.getItemDataBase().Values) {
				// As in the equipment list, gm.isFreeshop skips the shop level limit but keeps the
				// ITEM filter.
				if(itemdata != null && itemdata.id.IndexOf("ITEM") > -1 && (itemdata.shop != 0 && itemdata.dep < gm.playData.getTotalBuildLevel ("shop") || gm.isFreeshop)){
					GameObject prefab = GameObject.Instantiate (buttonobj);
					prefab.transform.SetParent(content.transform);
					prefab.transform.localScale = new Vector3(1,1,1);
					prefab.GetComponent<buttonitem>().init(itemdata,this.mode);
					prefab.name = "Button_"+itemdata.id;
					prefab.GetComponent<button>().buttonid = itemdata.id;
					prefab.GetComponent<button>().menuobject = this.gameObject;
				}
			}
		}else{
			//アイテムを種類別にソート
			List<ItemDataField> olditemdata = new List<ItemDataField>();
			foreach (ItemDataField itemdata in gm.playData.getDepotData().Values) {
				olditemdata.Add(itemdata);
			}
			olditemdata.Sort(delegate(ItemDataField itemdata1, ItemDataField itemdata2) {
				return itemdata1.sortno - itemdata2.sortno;
			});		
		
			foreach (ItemDataField itemdata in olditemdata) {
				bool isShow = false;
				// Lists items whose id contains the selected category id, or every item when the
				// category is "all".
				if (mode == "sell" || mode == "checkitem") {
					if(itemdata != null){
						if(itemdata.id.IndexOf (gm.selectcategoryid) > -1 || gm.selectcategoryid == "all"){
							isShow = true;
						}
					}
				}
				// Lists items that have a use skill and are either equipped by the selected
				// character with equiping below 5, or have equiping 5 regardless of who holds
				// them.
				if (mode == "use") {
					if(itemdata != null && itemdata.useskill != "USE-NONE"){
						if(itemdata.equiping < 5 && itemdata.equiper == gm.selectcharid){
							isShow = true;
						}else if(itemdata.equiping == 5){
							isShow = true;
						}
					}
				}
				// Every depot item except those with equiping 4 or 5 can be remodeled.
				if (mode == "remodeling") {
					if(itemdata != null && itemdata.equiping != 4 && itemdata.equiping != 5){
						isShow = true;
					}
				}
				// Only items with at least one filled orb slot are listed.
				if (mode == "dissolution") {
					if(itemdata != null){
						for(int i=0; i<itemdata.orb.Length; i++){
							if(itemdata.orb[i] != string.Empty){
								isShow = true;
							}
						}
					}
				}
				// Every item except those with equiping 5 is listed.
				if (mode == "powerup" || mode == "quest") {
					if(itemdata != null && itemdata.equiping != 5){
						isShow = true;
					}
				}
				// Lists depot orbs whose orbtype fits the item being remodeled: WEP takes 0 or 2,
				// BOOK 1 or 2, ARMOR 3 and SHIELD 4; any other item takes none.
				if (mode == "orb") {
					//改造相手
					if(itemdata != null && itemdata.id.IndexOf("ORB") > -1){
						ItemDataField rem = gm.playData.getFindDepotData(gm.selectremodeling);
						if(rem.id.IndexOf("WEP") > -1){
							if(itemdata.orbtype == 0 || itemdata.orbtype == 2){
								isShow = true;
							}
						}				
						if(rem.id.IndexOf("BOOK") > -1){
							if(itemdata.orbtype == 1 || itemdata.orbtype == 2){
								isShow = true;
							}
						}
						if(rem.id.IndexOf("ARMOR") > -1){
							if(itemdata.orbtype == 3){
								isShow = true;
							}
						}
						if(rem.id.IndexOf("SHIELD") > -1){
							if(itemdata.orbtype == 4){
								isShow = true;
							}
						}
					}
				}
				if(isShow){
					GameObject prefab = GameObject.Instantiate (buttonobj);
					prefab.transform.SetParent(content.transform);
					prefab.transform.localScale = new Vector3(1,1,1);
					prefab.GetComponent<buttonitem>().init(itemdata,this.mode);
					// Depot buttons are named and identified by the depot key, which
					// actionDissolution and actionPowerup rely on to find a single button.
					prefab.name = "Button_"+itemdata.bag;
					prefab.GetComponent<button>().buttonid = itemdata.bag;
					prefab.GetComponent<button>().menuobject = this.gameObject;
					// Only sell and checkitem allow several buttons to be picked at once; sell()
					// and actionSell() walk every child with isSelected set rather than reading
					// selectitemid.
					if(mode == "sell" || mode == "checkitem"){
						prefab.GetComponent<button>().buttontype = "MULTI";
					}
				}
			}
		}
	}
	/// <summary>
	/// Fills the detail pane from gm.selectitemid, taken from the database in buy modes and from
	/// the depot in all others. It draws the icon, attribute icons, name with power level, up to
	/// four stat rows (colour-compared with the character's current gear in buyequip), a holder or
	/// held-count line, the description and the orb slots.
	/// </summary>
	private void showItemInfo(){
		//詳細情報
		ItemDataField itemdata = null;
		if (mode == "buyequip" || mode == "buyitem") {
			itemdata = gm.getFindItemData (gm.selectitemid);
		}
		if (mode == "sell" || mode == "checkitem" || mode == "use" || mode == "remodeling" || mode == "dissolution" || mode == "powerup" || mode == "orb" || mode == "quest") {
			itemdata = gm.playData.getFindDepotData (gm.selectitemid);
		}
		Sprite icon = Resources.Load<Sprite>("Image/Icon/Item/"+itemdata.icon);
		this.transform.FindChild ("Info/Image").GetComponent<Image> ().sprite = icon;
		//属性
		int no = 1;
		int[] atributes = null;
		if(itemdata.id.IndexOf ("WEP") > -1) {
			atributes = itemdata.getAtribute ();
		}else{
			atributes = itemdata.getResistAtribute ();
		}
		for(int i=1; i<4; i++){
			this.transform.FindChild ("Info/atribute"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		}
		for(int i=1; i<atributes.Length; i++){
			if(atributes[i] > 0){
				this.transform.FindChild ("Info/atribute"+no).GetComponent<Image>().sprite = Resources.LoadAll<Sprite> ("Image/Icon/icon_atribute")[i];
				no++;
			}
		}		
		this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text = itemdata.name [gm.language];
		// A powered-up item shows its level after the name, for example " + 2".
		if (itemdata.pow > 0) {
			this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text += " + " + itemdata.pow;			
		}
		
		//比較用装備
		ItemDataField eqdata = null;
		// The item's equiping value picks the character slot to compare against: 0 or 2 slot 0, 1
		// slot 1, 3 slot 2, 4 slot 3. Ids containing "NONE" are looked up in the database, and all
		// others in the depot.
		if (mode == "buyequip") {
			string eqid = string.Empty;
			if (itemdata.equiping == 0 || itemdata.equiping == 2) {
				eqid = chardata.equipment [0];
			}
			if (itemdata.equiping == 1 ) {
				eqid = chardata.equipment [1];
			}
			if (itemdata.equiping == 3 ) {
				eqid = chardata.equipment [2];
			}
			if (itemdata.equiping == 4 ) {
				eqid = chardata.equipment [3];
			}
			if (eqid.IndexOf ("NONE") == -1) {
				eqdata = gm.playData.getFindDepotData (eqid);
			} else {
				eqdata = gm.getFindItemData(eqid);
			}		
		}

		//項目
		int row = 0;
		// Attack is compared by the integer mean of its range. Example: equipped 10-14 averages 12
		// and the item 11-16 averages 13, so the row turns blue. Red means worse and grey means
		// equal.
		if (itemdata.getAt2 () > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("at");
			if(eqdata != null){
				int eqvalue = (eqdata.getAt1() + eqdata.getAt2())/2;
				int itemvalue = (itemdata.getAt1() + itemdata.getAt2())/2;
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty+itemdata.getAt1()+"-"+itemdata.getAt2();
			row ++;
		}
		if (itemdata.df > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("df");
			if(eqdata != null){
				int eqvalue = eqdata.getDf();
				int itemvalue = itemdata.getDf();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getDf ();
			row ++;
		}
		if (itemdata.mt > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("mt");
			if(eqdata != null){
				int eqvalue = eqdata.getMt();
				int itemvalue = itemdata.getMt();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					// Equal mt values are drawn black here, where the other rows use grey.
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,0);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getMt ();
			row ++;
		}
		if (itemdata.av > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("av");
			if(eqdata != null){
				int eqvalue = eqdata.getAv();
				int itemvalue = itemdata.getAv();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getAv ();
			row ++;
		}
		if (itemdata.str > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("str");
			if(eqdata != null){
				int eqvalue = eqdata.getStr();
				int itemvalue = itemdata.getStr();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getStr ();
			row ++;
		}
		if (itemdata.dex > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("dex");
			if(eqdata != null){
				int eqvalue = eqdata.getDex();
				int itemvalue = itemdata.getDex();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getDex ();
			row ++;
		}
		if (itemdata.itl > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("int");
			if(eqdata != null){
				int eqvalue = eqdata.getItl();
				int itemvalue = itemdata.getItl();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getItl ();
			row ++;
		}
		if (itemdata.spr > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = gm.getTextData ("spr");
			if(eqdata != null){
				int eqvalue = eqdata.getSpr();
				int itemvalue = itemdata.getSpr();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getSpr ();
			row ++;
		}
		if (itemdata.sp > 0) {
			this.transform.FindChild ("Info/TextCap"+row).GetComponent<Text> ().text = "SP";
			if(eqdata != null){
				int eqvalue = eqdata.getSp();
				int itemvalue = itemdata.getSp();
				if(eqvalue < itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0,0,1);
				}else if(eqvalue > itemvalue){
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(1,0,0);
				}else{
					this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
				}
			}
			this.transform.FindChild ("Info/TextData"+row).GetComponent<Text> ().text = string.Empty + itemdata.getSp ();
			row ++;
		}
		//残りの項目を削除
		for (int i0 = row; i0 < 4; i0 ++) {
			this.transform.FindChild ("Info/TextCap"+i0).GetComponent<Text> ().text = string.Empty;
			this.transform.FindChild ("Info/TextData"+i0).GetComponent<Text> ().text = string.Empty;
			this.transform.FindChild ("Info/TextData"+i0).GetComponent<Text> ().color = new Color(0.2f,0.2f,0.2f);
		}
		
		//アイテムのテキストと装備キャラ
		if (mode == "buyequip" || mode == "buyitem") {
			// Buy modes show how many depot entries share this database id. Example: two copies
			// held shows the holdnum text followed by 2.
			int itemnum = 0;
			foreach (ItemDataField eq in gm.playData.getDepotData().Values) {
				if(eq != null && eq.id == itemdata.id){
					itemnum ++;
				}
			}
			
			this.transform.FindChild ("Info/TextEquiper").GetComponent<Text> ().text = gm.getTextData ("holdnum") +" "+itemnum;
		}else{
			// Depot modes name the character holding the item; equiper "-1" means nobody, and the
			// line is blanked.
			if(itemdata.equiper != "-1") {
				this.transform.FindChild ("Info/TextEquiper").GetComponent<Text> ().text = gm.playData.getFindTeamData(itemdata.equiper).getName() + gm.getTextData ("equiperinfo");
			}else{
				this.transform.FindChild ("Info/TextEquiper").GetComponent<Text> ().text = string.Empty;
			}
		}
		this.transform.FindChild ("Info/Text").GetComponent<Text> ().text = itemdata.text [gm.language];
		
		// Empty slots below maxorb show the ORB-NONE placeholder, empty slots beyond it are
		// blanked, and filled slots show the orb from the database. Example: maxorb 2 with orbs
		// {"X","",""} gives X, ORB-NONE, blank. If a filled slot's orb is not found, that slot
		// keeps its previous image.
		for (int j = 0; j < itemdata.orb.Length; j++) {
			if(itemdata.orb[j] == string.Empty){
				if(j < itemdata.maxorb){
					ItemDataField orb =gm.getFindItemData ("ORB-NONE");
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/"+orb.icon);
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<button>().buttonid = orb.id;
				}else{
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<button>().buttonid = string.Empty;					
				}
			}else{
				ItemDataField orb = gm.getFindItemData(itemdata.orb[j]);
				if(orb != null){
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/Item/"+orb.icon);
					this.transform.FindChild ("Info/Orb/ImageOrb"+j).GetComponent<button>().buttonid = orb.id;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the whole detail pane to blank. It clears TextPow and all nine orb images whatever
	/// the item had, and sets the row text colours back to black.
	/// </summary>
	private void delItemInfo(){
		this.transform.FindChild ("Info/Image").GetComponent<Image> ().sprite = Resources.Load<Sprite>("Image/background/backclear");
		//属性
		for(int i=1; i<4; i++){
			this.transform.FindChild ("Info/atribute"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		}		
		this.transform.FindChild ("Info/TextName").GetComponent<Text> ().text = string.Empty;
		this.transform.FindChild ("Info/TextPow").GetComponent<Text> ().text = string.Empty;
		for (int i0 = 0; i0 < 4; i0 ++) {
			this.transform.FindChild ("Info/TextCap"+i0).GetComponent<Text> ().text = string.Empty;
			this.transform.FindChild ("Info/TextData"+i0).GetComponent<Text> ().text = string.Empty;
			this.transform.FindChild ("Info/TextCap"+i0).GetComponent<Text> ().color = new Color(0,0,0);
			this.transform.FindChild ("Info/TextData"+i0).GetComponent<Text> ().color = new Color(0,0,0);
		}
		this.transform.FindChild ("Info/Text").GetComponent<Text> ().text = string.Empty;
		this.transform.FindChild ("Info/TextEquiper").GetComponent<Text> ().text = string.Empty;
		for (int i = 0; i < 9; i++) {
			this.transform.FindChild ("Info/Orb/ImageOrb"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
		}
	}
}
