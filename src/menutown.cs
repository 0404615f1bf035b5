/*
 * Drives the town menu screen. init slides the panel into view, refreshes the town display, starts
 * at most one tutorial, review prompt or interstitial ad, runs a pending autosave and plays the
 * open animation. While the menu is open, Update turns a click on a town collider into an action:
 * collecting a building's pending income, opening the build or vancatlot menu, or opening the
 * quest menu. Each of those menus is opened before unload slides this panel away and stops click
 * handling. Ending a turn saves, sets gm.isSaved so the next init saves again, and calls
 * town.nextTurn half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;
using System;

public class menutown : DefenseRPG2 {
    private Animator anime;
    private bool incmoney;
    private bool decmoney;
    private int changemoney;
    private bool incpopulation;
    private bool decpopulation;
    private int changepopulation;
    private bool incmaxpopulation;
    private bool decmaxpopulation;
    private int changemaxpopulation;

    /// <summary>
    /// Gates click handling in Update; it is true only between init and unload.
    /// </summary>
    private bool isTouchbuild;
    // Use this for initialization
    void Start()
    {
        base.Start();
        anime = this.GetComponent<Animator>();
        isTouchbuild = false;
        
    }
   public void init() {
        // Records this menu's object name as the active menu in the game manager.
        gm.selectmenu = this.gameObject.name;

        // The town object may be missing, so its info and building display are refreshed only when
        // it is found.
        if (GameObject.Find("town") != null) {
            GameObject.Find("town").GetComponent<town>().showInfo();
            GameObject.Find("town").GetComponent<town>().showBuild();
        }
        // The else-if order means at most one branch runs per opening: the income tutorial (only
        // once some income exists), then town2, team, town3, the two review prompts, and the ad
        // last.
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_income==1 && gm.totalincome>0) {
            mm.tutorial.GetComponent<tutorialManager>().init("income");
        } else
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_town2 == 1) {
            mm.tutorial.GetComponent<tutorialManager>().init("town2");
        }else
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_team==1) {
            mm.tutorial.GetComponent<tutorialManager>().init("team");
        }else
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_town3 == 1) {
            mm.tutorial.GetComponent<tutorialManager>().init("town3");
            // Clearing isAd here drops any pending interstitial instead of showing it at a later
            // opening.
            gm.isAd = false;
        }else
        if (gm.systemData.review == 0 && gm.playData.fame == 15) {
            mm.tutorial.GetComponent<tutorialManager>().init("review");
            gm.isAd = false;
        }else
        if (gm.systemData.review ==1 && gm.playData.fame == 35) {
            mm.tutorial.GetComponent<tutorialManager>().init("review");
            gm.isAd = false;
        }else if (gm.isAd) {
            // The ad shows only when no tutorial or review prompt was chosen, and the flag is
            // reset so one request yields one ad.
            NendAdInterstitial.Instance.Show();
            gm.isAd = false;
        }

        // Puts the panel at the onscreen origin; unload moves it back to x 480.
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        // Clears character and item selection and resets the category filter to all.
        gm.selectcharid = string.Empty;
        gm.selectitemid = string.Empty;
        gm.selectcategoryid = "all";
        isTouchbuild = true;
        // nextTurn sets isSaved after its own save, so the first opening after a turn change
        // autosaves once and clears the flag.
        if (gm.isSaved) {
            gm.saveAuto();
            gm.isSaved = false;
        }


        anime.Play("menutown1");

    }
    void unload() {
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
        isTouchbuild = false;
        //メニューアニメーション
        anime.Play("menutown0");
        this.transform.FindChild("Button").GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

    }

    // Update is called once per frame
    void Update () {
            //建物クリック
            
        if (isTouchbuild && Input.GetMouseButtonDown(0) && !gm.istutorial) {
            // Converts the click to world space and takes the 2D collider under that point, if
            // any.
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collition2d = Physics2D.OverlapPoint(point);
            if (collition2d) {
                // An active dialog filter blocks all town clicks.
                if (!mm.dialogfilter_w.activeInHierarchy) {

                    string checkname = collition2d.gameObject.name.ToString();
                    TownBuildData townbuild = null;
                    // The build, Wall and Quest checks are separate substring tests, not else-if
                    // branches.
                    if (checkname.IndexOf("build") > -1) {
                        //発展の建物を選んでいた場合、

                        
                        gm.selectbuildobj = collition2d.gameObject;
                        // The index is the name without "build", so build12 gives 12; a name with
                        // any other extra text makes int.Parse throw.
                        int buildno = int.Parse(checkname.Replace("build", string.Empty));
                        townbuild = gm.playData.builddata[buildno];
                        // A building holding income is collected instead of opening its menu;
                        // after its income drops to 0, the next click opens the menu.
                        if (townbuild != null && townbuild.income > 0) {
                            //収入が出る建物を選んでいた場合、エフェクトを表示して収入額をプレイヤーデータに計上する
                            GameObject obj = gm.instancePrefab("effectIncome");
                            // The popup is parented to the town so it is placed among the town
                            // objects.
                            obj.transform.SetParent(GameObject.Find("town").transform);
                            obj.GetComponent<effectIncome>().init("+ " + townbuild.income, collition2d.gameObject.transform.position);
                            // Credit the money first, then zero the stored income so the same
                            // amount cannot be collected twice; showBuild then redraws without the
                            // income marker.
                            gm.playData.incMoney(townbuild.income);
                        townbuild.income = 0;
                            //マップの収入エフェクトを除去
                            GameObject.Find("town").GetComponent<town>().showBuild();
                        }else {
                            gm.selectbuildid = checkname;
                            gm.SendMessage("playSE", "click");
                            // A bluish tint marks the selected sprite.
                            collition2d.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 1.0f);
                            showBuildMenu();
                        }
                        
                    }
                    if (checkname.IndexOf("Wall") > -1) {
                        //地盤を選んでいた場合
                        gm.selectbuildobj = collition2d.gameObject;
                        gm.selectbuildid = checkname;
                        gm.SendMessage("playSE", "click");
                        collition2d.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 1.0f);
                        showBuildMenu();
                    }
                    if (checkname.IndexOf("Quest") > -1) {
                        gm.SendMessage("playSE", "click");
                        // Opens the quest menu in its accept mode, then closes this menu.
                        mm.menuquest.GetComponent<menuquest>().init("accept");
                        unload();
                    }


                }
            }
        }
        
    }
   
    //ターン終了ボタン
    void nextTurn() {
        
        // Ending the turn is refused with an error alert while the item count exceeds depot
        // capacity.
        if (gm.playData.getItemNum() > gm.playData.getDepotableNum()) {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_overdepot"), "error");
        }else {
            GameObject.Find("town").SendMessage("hideInfo");
            gm.SendMessage("playSE", "nextturn");
            gm.saveAuto();
            gm.isSaved = true;
            unload();
            // town.nextTurn runs half a second after the menu starts closing.
            StartCoroutine(setNextturn());
        }
       
    }
    IEnumerator setNextturn() {
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("town").GetComponent<town>().nextTurn();

    }
    //設定ボタン
    void showSetting() {

        gm.SendMessage("playSE", "click");
        mm.menusetting.GetComponent<menusetting>().init();
        unload();
    }
    /// <summary>
    /// Routes the current selection: the name Wall opens the build menu, a vancatlot building opens
    /// its own menu with its index, and any other building opens the build menu; this menu then
    /// unloads.
    /// </summary>
    void showBuildMenu() {
        //地盤を選んでいた場合
        if (gm.selectbuildid == "Wall") {
            mm.menubuild.GetComponent<menubuild>().init();
        } else {
            // Parsed the same way as in Update, so build12 gives index 12.
            int buildno = int.Parse(gm.selectbuildid.Replace("build", string.Empty));
            TownBuildData townbuild = gm.playData.builddata[buildno];
            if (townbuild.id == "vancatlot") {
                mm.menuvancatlot.GetComponent<menuvancatlot>().init(buildno);

            }else {
                mm.menubuild.GetComponent<menubuild>().init();
            }
        }

        unload();
    }
}
