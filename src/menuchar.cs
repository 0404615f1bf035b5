/*
 * Drives a Unity UI menu that lists characters as buttons in a scroll view and shows the chosen
 * character's details beside them. The string passed to init sets the mode, and the mode decides
 * which list showButton builds, which action panel is shown, which cost or status line
 * showCharInfo writes, and which menu back returns to. init moves the menu on screen and starts
 * showButton; unload moves it off screen, destroys the buttons, hides the panels and blanks the
 * info area. The action methods read shared selection state such as gm.selectcharid,
 * gm.selectbutton, gm.selectsortieid and gm.selectdungeon, change the character data in
 * gm.playData, and usually hand control to another menu. Start must run before init, and init must
 * run before showCharInfo or clearCharInfo, because the panel and expbar references are only
 * filled in there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// gm, mm, bm and sm are not declared in this class, so they come from the base class; bm and sm
/// are also reassigned in init.
/// </summary>
public class menuchar : DefenseRPG2
{
    /// <summary>
    /// Set once per init; showButton, back, click and showCharInfo compare it against fixed
    /// strings, and a value matching none of them builds an empty list.
    /// </summary>
    private string mode;
    /// <summary>
    /// Assigned in init, not in Start, so showCharInfo and clearCharInfo (the latter called from
    /// unload) need init to have run at least once.
    /// </summary>
    private GameObject expbar;

    /// <summary>
    /// The eleven action panels below are found once in Start and switched together by setPanel;
    /// showButton then turns on only the one for the current mode.
    /// </summary>
    private GameObject panelrecruit;
    private GameObject panelcheck;
    private GameObject panelequip;
    private GameObject panelmember;
    private GameObject panelretire;
    private GameObject panelbuy;
    private GameObject panelsortie;
    private GameObject paneltraining;
    private GameObject panelcure;
    private GameObject paneldungeon;
    private GameObject panelquest;
    /// <summary>
    /// The cancel button inside PanelSortie is not part of setPanel; sortie mode sets it every time
    /// from whether the chosen slot already has a character.
    /// </summary>
    private GameObject sortiecancel;

    /// <summary>
    /// Template copied once per listed character; the copies are read for buttonchar, button and
    /// Image components, so the prefab must carry all three.
    /// </summary>
    public GameObject buttonobj;

    private void Start()
    {
        // The base Start runs before the child lookups below.
        base.Start();

        // FindChild returns null for a missing path, so a renamed child makes the .gameObject
        // access throw here at startup.
        panelrecruit = transform.FindChild("PanelRecruit").gameObject;
        panelequip = transform.FindChild("PanelEquip").gameObject;
        panelmember = transform.FindChild("PanelMember").gameObject;
        panelretire = transform.FindChild("PanelRetire").gameObject;
        panelcheck = transform.FindChild("PanelCheck").gameObject;
        panelbuy = transform.FindChild("PanelBuy").gameObject;
        panelsortie = transform.FindChild("PanelSortie").gameObject;
        paneltraining = transform.FindChild("PanelTraining").gameObject;
        panelcure = transform.FindChild("PanelCure").gameObject;
        paneldungeon = transform.FindChild("PanelDungeon").gameObject;
        panelquest = transform.FindChild("PanelQuest").gameObject;
        sortiecancel = transform.FindChild("PanelSortie/ButtonCancel").gameObject;

        //メニュー非表示
        setPanel(false);
        // Hidden on its own because setPanel does not cover it.
        sortiecancel.SetActive(false);
    }

    //メニュー初期化
    public void init(string mode)
    {
        // Position (0,0) puts the menu on screen; unload parks it at x 480 instead of disabling
        // it.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);

        // The recruit tutorial opens only when tutorial is 2 and tutorial_recruit is 1.
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_recruit == 1)
        {
            mm.tutorial.GetComponent<tutorialManager>().init("recruit");
        }

        // bm and sm are refreshed only when an object named battle exists; otherwise they keep
        // their earlier values, which setSortie and actionCancel still call into.
        if(GameObject.Find("battle")!=null)
        {
            bm = GameObject.Find("battle").GetComponent<battleManager>();
            sm = GameObject.Find("battle").GetComponent<skillManager>();
        }

        // Stored before the coroutine starts because showButton reads it one frame later.
        this.mode = mode;

        //パネル部分
        expbar = transform.FindChild("Info/Capa/Exp").gameObject;
        expbar.SetActive(false);
        
        // Run as a coroutine so the list fills one button per frame instead of all in one frame.
        StartCoroutine(showButton());
    }

    //メニュー解除
    public void unload()
    {
        // Off-screen position that init undoes by setting (0,0).
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0);

        // Every button in the list is destroyed so the next init starts from an empty scroll view.
        foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
        {
            Destroy(child.gameObject);
        }

        setPanel(false);

        // Blanks the info area so the next menu opening does not show the last character.
        clearCharInfo();
    }

    //メニュー表示
    private void setPanel(bool isshow)
    {
        // Turns all eleven panels on or off together; showButton only ever calls it indirectly
        // through Start and unload with false, then enables single panels itself.
        panelrecruit.SetActive(isshow);
        panelequip.SetActive(isshow);
        panelmember.SetActive(isshow);
        panelretire.SetActive(isshow);
        panelcheck.SetActive(isshow);
        panelbuy.SetActive(isshow);
        panelsortie.SetActive(isshow);
        paneltraining.SetActive(isshow);
        panelcure.SetActive(isshow);
        paneldungeon.SetActive(isshow);
        panelquest.SetActive(isshow);
    }

    
    //ボタン表示
    public IEnumerator showButton()
    {
        // Waits one frame before touching the list, so building begins after the frame in which
        // init was called.
        yield return null;

        // Scroll content that every new button is parented to.
        GameObject vertical = transform.FindChild("ScrollView/Vertical").gameObject;

        // Every mode except training2 clears the old buttons; training2 keeps them because it
        // reads their isSelected flags below.
        if (mode != "training2")
        {
            foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }

        // Lists only recruit candidates whose job equals gm.selectjobid; null entries are skipped.
        if (mode == "recruit")
        {
            panelrecruit.SetActive(true);

            // Counts only buttons actually added, so names run Button0, Button1 and so on without
            // gaps.
            int buttonno = 0;
            foreach (CharDataField recruitdic in gm.playData.getRecruitData().Values)
            {
                if (recruitdic != null && recruitdic.job == gm.selectjobid)
                {
                    // The copy is filled with the character's data, linked back to this menu
                    // through menuobject, and given the character id as buttonid, which the action
                    // methods later pass to getFindTeamData or getFindRecruitCharData.
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(recruitdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = recruitdic.id;
                    // SetParent keeps the world scale by default, so the local scale is reset to 1
                    // afterwards.
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    // One button per frame.
                    yield return null;
                }
            }
        }

        // checkteam shows the check panel; checkteam2 shows no panel. Neither filters on
        // dungeonstatus, so characters away in a dungeon are listed here too.
        if (mode == "checkteam" || mode == "checkteam2")
        {
            if (mode == "checkteam") panelcheck.SetActive(true);
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = "" + teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;
                    
                    yield return null;
                }
            }
            // If a character was already selected before opening, its details are shown once the
            // list is built.
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Only characters with dungeonstatus -1 are listed, so anyone away in a dungeon cannot be
        // equipped here.
        if (mode == "equipteam" || mode == "equipbattle")
        {
            panelequip.SetActive(true);
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    // The already selected character's button is tinted green and stored in
                    // gm.selectbutton, which actionIncrease, actionDecrease and actionCure later
                    // re-initialise.
                    if (gm.selectcharid == teamdic.id)
                    {
                        gm.selectbutton = charbutton;
                        charbutton.transform.GetComponent<Image>().color = new Color(0, 1, 0);
                    }
                    yield return null;
                }
            }

            if(gm.selectcharid!=string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Same filter as the equip list, plus the population line at the end.
        if (mode == "memberteam")
        {
            panelmember.SetActive(true);

            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    if (gm.selectcharid == teamdic.id)
                    {
                        gm.selectbutton = charbutton;
                        charbutton.transform.GetComponent<Image>().color = new Color(0, 1, 0);
                    }
                    yield return null;
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }

            // Shows getTotalTeamMember over getPopulation, refreshed again after each slot change.
            panelmember.transform.FindChild("Population/TextPop").GetComponent<Text>().text = gm.playData.getTotalTeamMember() + " / " + gm.playData.getPopulation();
        }

        // Buttons get the "age" variant, and no button is pre-highlighted in this mode.
        if (mode == "retireteam")
        {
            panelretire.SetActive(true);

            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, "age");
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    yield return null;
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Same as the equip list; buttonno is raised after the highlight, which gives the same
        // names.
        if (mode == "buy")
        {
            panelbuy.SetActive(true);

            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    if (gm.selectcharid == teamdic.id)
                    {
                        gm.selectbutton = charbutton;
                        charbutton.transform.GetComponent<Image>().color = new Color(0, 1, 0);
                    }

                    buttonno++;

                    yield return null;
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // The slot number comes from gm.selectsortieid with "team" removed, for example "team3"
        // gives 3; int.Parse throws if anything else is left.
        if (mode == "sortie")
        {
            panelsortie.SetActive(true);

            int sortieplaceno = int.Parse(gm.selectsortieid.Replace("team", string.Empty));
            // An empty string in sortieteam means the slot is free, so the cancel button only
            // appears when someone occupies it.
            if(gm.playData.sortieteam[sortieplaceno]!=string.Empty)
            {
                //解除ボタンを表示
                sortiecancel.SetActive(true);
            }
            else
            {
                //解除ボタンを非表示
                sortiecancel.SetActive(false);
            }

            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                // Characters already placed in another slot are left out, so setSortie can never
                // pull someone out of a different slot.
                if (teamdic != null && teamdic.dungeonstatus == -1
                    && (teamdic.sortiestatus == -1 || teamdic.sortiestatus == sortieplaceno))
                {
                    //すでに派遣されているキャラは選んでおく
                    if (teamdic.sortiestatus == sortieplaceno)
                    {
                        // The current occupant of this slot becomes the selection automatically,
                        // overwriting any earlier gm.selectcharid.
                        gm.selectcharid = teamdic.id;
                        StartCoroutine(showCharInfo());
                    }

                    if (teamdic != null)
                    {
                        GameObject charbutton = Instantiate(buttonobj);
                        charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                        charbutton.name = "Button" + buttonno;
                        charbutton.GetComponent<button>().menuobject = gameObject;
                        charbutton.GetComponent<button>().buttonid = teamdic.id;
                        charbutton.transform.SetParent(vertical.transform);
                        charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        buttonno++;

                        yield return null;
                    }
                }
            }
        }

        // The total cost text starts at 0 G and is recalculated by click as buttons are selected.
        if (mode == "training")
        {
            paneltraining.SetActive(true);

            paneltraining.transform.FindChild("Cost/Text").GetComponent<Text>().text = "0 G";

            //カードボタンリストを作成
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    // Buttons get the "training" variant.
                    charbutton.GetComponent<buttonchar>().init(teamdic, "training");
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    // In this mode the cost and action code read the isSelected flag of every
                    // button rather than only gm.selectcharid.
                    charbutton.GetComponent<button>().buttontype = "MULTI";
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    yield return null;
                }
            }

            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Reuses the existing buttons: each selected one is re-initialised with fresh team data
        // and passed to click, so the cost text is recomputed and gm.selectcharid ends on the last
        // selected button in list order.
        if (mode == "training2")
        {
            foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
            {
                if (child.gameObject.GetComponent<button>().isSelected)
                {
                    string charid = child.gameObject.GetComponent<button>().buttonid;
                    CharDataField selectchardata = gm.playData.getFindTeamData(charid);
                    child.gameObject.GetComponent<buttonchar>().init(selectchardata, "training");

                    // Each call also plays the click sound and starts its own showCharInfo.
                    click(charid);
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Only characters not in a dungeon whose hp is below maxhp are listed, so fully healthy
        // characters never appear.
        if (mode == "cure")
        {
            panelcure.SetActive(true);

            //カードボタンリストを作成
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1 && teamdic.getHp() < teamdic.getMaxhp())
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    if (gm.selectcharid == teamdic.id)
                    {
                        gm.selectbutton = charbutton;
                        charbutton.transform.GetComponent<Image>().color = new Color(0, 1, 0);
                    }
                    yield return null;
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Works like training: buttons are MULTI, and the total shown in the panel is the summed
        // dungeon cost of the selected buttons.
        if (mode == "dungeon")
        {
            paneldungeon.SetActive(true);

            paneldungeon.transform.FindChild("Cost/Text").GetComponent<Text>().text = "0 G";

            //カードボタンリストを作成
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.GetComponent<button>().buttontype = "MULTI";
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    yield return null;
                }
            }

            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }

        // Lists every team member who is not in a dungeon.
        if (mode == "quest")
        {
            panelquest.SetActive(true);

            //カードボタンリストを作成
            int buttonno = 0;
            foreach (CharDataField teamdic in gm.playData.getTeamData().Values)
            {
                if (teamdic != null && teamdic.dungeonstatus == -1)
                {
                    GameObject charbutton = Instantiate(buttonobj);
                    charbutton.GetComponent<buttonchar>().init(teamdic, string.Empty);
                    charbutton.name = "Button" + buttonno;
                    charbutton.GetComponent<button>().menuobject = gameObject;
                    charbutton.GetComponent<button>().buttonid = teamdic.id;
                    charbutton.transform.SetParent(vertical.transform);
                    charbutton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    buttonno++;

                    yield return null;
                }
            }
            if (gm.selectcharid != string.Empty)
            {
                StartCoroutine(showCharInfo());
            }
        }


        // Runs only after all the per-button yields, so the item selection is cleared once the
        // list is complete, in every mode.
        gm.selectitemid = string.Empty;
    }

    void Update()
    {
        
    }

    //キャンセルメソッド
    void back()
    {
        // Each mode matches exactly one branch below; the target menu is initialised first and
        // this menu is unloaded after.
        gm.SendMessage("playSE", "cancel");

        if (mode == "recruit")
        {
            mm.menujob.GetComponent<menujob>().init();
            unload();
        }

        // Guild-side modes, training2 included, all return to the build menu.
        if (mode == "checkteam" || mode == "equipteam" || mode == "memberteam" || mode == "retireteam" || mode == "buy"
            || mode == "training" || mode == "training2" || mode == "cure")
        {
            //ギルドメニュー
            mm.menubuild.GetComponent<menubuild>().init();
            unload();
        }

        if (mode == "sortie")
        {
            mm.menusortie.GetComponent<menusortie>().init();
            unload();
        }

        if (mode == "equipbattle")
        {
            mm.menubattle.GetComponent<menubattle>().init();
            unload();
        }

        if (mode == "dungeon")
        {
            mm.menudungeon.GetComponent<menudungeon>().init();
            unload();
        }

        // quest and checkteam2 both return to the town menu.
        if (mode == "quest" || mode == "checkteam2")
        {
            //街メニュー
            mm.menutown.GetComponent<menutown>().init();
            unload();
        }

    }

    //判定-装備チェック
    void actionEquipCheck()
    {
        // Every action below that depends on a single character starts with this same guard and
        // shows the not-selected alert when gm.selectcharid is empty.
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");
        // The item selection is cleared before the equip menu opens in equipshop mode.
        gm.selectitemid = string.Empty;
        mm.menuequip.GetComponent<menuequip>().init("equipshop");
        unload();
    }

    //装備変更メソッド
    void actionEquipment()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "clieck");

        // The current mode is passed on as the equip menu's mode so its own back can return to the
        // matching screen.
        if (mode == "equipteam")
        {
            mm.menuequip.GetComponent<menuequip>().init("equipteam");
        }
        if (mode == "equipbattle")
        {
            mm.menuequip.GetComponent<menuequip>().init("equipbattle");
        }
        unload();

    }

    //スキル変更メソッド
    void actionSkill()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");
        // Opens the skill menu in check mode for the selected character.
        mm.menuskill.GetComponent<menuskill>().init("check");
        unload();
    }

    //判定-メンバー枠増加メソッド
    void actionIncrease()
    {
        // A member's slot size is kept in maxhp in steps of 100, and the free population is
        // population minus the sum of every team member's maxhp.
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        //変更するキャラを取得
        CharDataField selectdata = gm.playData.getFindTeamData(gm.selectcharid);

        // A slot change is refused unless hp equals maxhp.
        if (selectdata.getHp() != selectdata.getMaxhp())
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortmemberforchange"), string.Empty, "error");
            return;
        }

        int usepop=0;
        int spop = 0;
        foreach (CharDataField dic in gm.playData.getTeamData().Values)
        {
            if (dic != null)
            {
                usepop += dic.getMaxhp();
            }
        }
        // For example population 500 with maxhp totals of 100 and 200 leaves 200 free, enough for
        // one more step; totals of 420 leave 80, below 100, and the method only plays the error
        // sound.
        spop = gm.playData.getPopulation() - usepop;
        if(100>spop)
        {
            gm.SendMessage("playSE", "error");
            return;
        }

        //メンバー枠を増やす
        gm.SendMessage("playSE", "click");

        // Raises the slot by one step, then sets hp to the new maximum so the hp-equals-maxhp rule
        // still holds for the next change.
        selectdata.incMaxhp(+100);
        selectdata.setHp(gm.playData.getFindTeamData(gm.selectcharid).getMaxhp());
        
        // Info text updates a frame later; the button is refreshed immediately below.
        StartCoroutine(showCharInfo());
        // gm.selectbutton is set for the chosen member while the list is built, or by the button
        // script, so it points at this member's button.
        gm.selectbutton.GetComponent<buttonchar>().init(selectdata, string.Empty);
        // Keeps the population line in step with the change just made.
        panelmember.transform.FindChild("Population/TextPop").GetComponent<Text>().text = gm.playData.getTotalTeamMember() + " / " + gm.playData.getPopulation();
    }

    //判定-メンバー枠減少メソッド
    void actionDecrease()
    {
        // Mirror of actionIncrease: removes one 100 step from the selected member's maxhp.
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        //変更するキャラを取得
        CharDataField selectdata = gm.playData.getFindTeamData(gm.selectcharid);

        if (selectdata.getHp() != selectdata.getMaxhp())
        {
            //枠を減らした分の余裕がない時は減らせない
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortmemberforchange"), string.Empty, "error");
            return;
        }

        // 100 is the floor, for example 300 goes to 200 and then to 100, after which only the
        // error sound plays.
        if (selectdata.getMaxhp() == 100)
        {
            gm.SendMessage("playSE", "error");
            return;
        }

        //メンバー枠を減らす
        gm.SendMessage("playSE", "cancel");
        selectdata.incMaxhp(-100);
        // hp is set to the new maximum so the member stays full.
        selectdata.setHp(gm.playData.getFindTeamData(gm.selectcharid).getMaxhp());
        
        StartCoroutine(showCharInfo());
        // Relies on gm.selectbutton pointing at this member's button, as in actionIncrease.
        gm.selectbutton.GetComponent<buttonchar>().init(selectdata, string.Empty);
        panelmember.transform.FindChild("Population/TextPop").GetComponent<Text>().text = gm.playData.getTotalTeamMember() + " / " + gm.playData.getPopulation();
    }

    //判定-解雇メソッド
    private void actionRetire()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        //変更するキャラを取得
        CharDataField selectdata = gm.playData.getFindTeamData(gm.selectcharid);

        // Characters with enroll below 5 cannot be retired; otherwise only the confirmation dialog
        // opens and the retirement itself happens elsewhere.
        if (selectdata.enroll < 5)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortenroll"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");
        mm.dialogretirecheck.GetComponent<dialogretirecheck>().init();
    }

    //判定-雇用メソッド
    void actionAdopt()
    {
        // Hires the selected recruit after the team count and population checks pass.
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        //チーム所属人数が足りないと雇えない
        if (gm.playData.getTeamDataNum() >= gm.playData.getMaxteamNum())
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortguildlevel"), string.Empty, "error");
            return;
        }

        //人口に空きがない時は雇えない
        if (gm.playData.getTotalTeamMember() > gm.playData.getPopulation()-100)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_shortpopulation"), string.Empty, "error");
            return;
        }

        //雇用条件がそろっている時
        CharDataField selectdata = gm.playData.getFindRecruitCharData(gm.selectcharid).clone();

        //人口枠
        selectdata.setMaxhp(100);
        selectdata.setHp(100);

        //募集リストから削除して、チームに登録
        gm.playData.addTeamData(selectdata);
        gm.playData.delRecruitChar(gm.selectcharid);

        //ダイアログを開く
        Sprite icon = Resources.LoadAll<Sprite>("Image/char/" + selectdata.image + "_" + selectdata.sex)[0];
        string message = selectdata.getName() + gm.getTextData("alert_newteam");
        mm.dialogalert.GetComponent<dialogalert>().init(icon, message, string.Empty, "newteam");

        // The selection is cleared so the job menu opened next does not inherit the hired id.
        gm.selectcharid = string.Empty;

        mm.menujob.GetComponent<menujob>().init();
        unload();
    }

    void actionBuy()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");
        // Opens the item menu in buyequip mode for the selected character.
        mm.menuitem.GetComponent<menuitem>().init("buyequip");
        unload();
    }

    void actionForward()
    {
        // Forward row, written as battlestatus 1.
        setSortie(1);
    }

    void actionBackward()
    {
        // Backward row, written as battlestatus 2.
        setSortie(2);
    }

    /// <summary>
    /// row is the battle position kind, 1 for forward and 2 for backward, and it is written
    /// straight into battlestatus.
    /// </summary>
    private void setSortie(int row)
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        CharDataField selectchardata = gm.playData.getFindTeamData(gm.selectcharid);
        // A character whose battlestatus is -1 cannot be placed.
        if(selectchardata.battlestatus == -1)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_evacuationchar"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");

        //すでにキャラが入っている所は解除
        int placeno = int.Parse(gm.selectsortieid.Replace("team", string.Empty));

        // Any character already holding this slot is released, so each slot keeps one occupant.
        foreach (CharDataField data in gm.playData.getTeamData().Values)
        {
            if (data != null && data.sortiestatus == placeno)
            {
                data.sortiestatus = -1;
            }
        }

        // obj holds the slot id string, and a robot, if present, gets the same path with "/robot"
        // added.
        selectchardata.obj = gm.selectsortieid;
        selectchardata.sortiestatus = placeno;
        selectchardata.battlestatus = row;

        // sortieteam maps the slot number to the occupant's id; an empty string marks a free slot.
        gm.playData.sortieteam[placeno] = selectchardata.id;
        if(selectchardata.robot!=null)
        {
            selectchardata.robot.obj = selectchardata.obj + "/robot";
        }

        // Raises every hate entry to at least 30 for the forward row or 10 for the back row;
        // higher values are kept, so hate of 5 and 40 in the forward row become 30 and 40.
        int hate = 30;
        if(row==2)
        {
            //退避組はヘイトが低い
            hate = 10;
        }
        for(int i = 0; i < selectchardata.hate.Length; i++)
        {
            if (selectchardata.hate[i] < hate)
            {
                selectchardata.hate[i] = hate;
            }
        }

        // Refreshes the battle view through bm, which init takes from the object named battle.
        bm.showTeam();
        bm.showStatusInfo();

        mm.menusortie.GetComponent<menusortie>().init();
        unload();
    }

    /// <summary>
    /// The character released is the slot's occupant from sortieteam, not gm.selectcharid; the
    /// selection check only requires that something is selected.
    /// </summary>
    private void actionCancel()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        gm.SendMessage("playSE", "click");

        //すでにキャラが入っている所は解除
        int placeno = int.Parse(gm.selectsortieid.Replace("team", string.Empty));

        CharDataField selectchardata = gm.playData.getFindTeamData(gm.playData.sortieteam[placeno]);

        selectchardata.obj = string.Empty;
        selectchardata.sortiestatus = -1;
        // battlestatus goes back to 0, which setSortie does not reject, since it refuses only -1.
        selectchardata.battlestatus = 0;

        // Marks the slot free, which also hides the cancel button the next time sortie mode builds
        // its list.
        gm.playData.sortieteam[placeno] = string.Empty;

        bm.showTeam();
        bm.showStatusInfo();

        mm.menusortie.GetComponent<menusortie>().init();
        unload();
    }

    //訓練メソッド
    void actionTraining()
    {
        // Works in two passes over the selected buttons: the first sums cost and count, the second
        // sets each character's exp once payment has gone through. For example two selected
        // members costing 120 and 80 give cost 200 and selectnum 2.
        bool excute = false;
        int cost = 0;
        int selectnum = 0;
        foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
        {
            if (child.gameObject.GetComponent<button>().isSelected)
            {
                string buttonid = child.gameObject.GetComponent<button>().buttonid;
                CharDataField selectdata = gm.playData.getFindTeamData(buttonid);
                if (selectdata != null)
                {
                    excute = true;
                    cost += selectdata.getTrainingCost();
                    selectnum++;
                }
            }
        }

        // Buttons whose id no longer resolves to team data are ignored, and nothing counts as
        // selected without at least one that does.
        if (!excute)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }
        
        // The count check comes before the money check; gm.isFreetraining skips both checks and
        // the payment below.
        if(gm.playData.trainingnum < selectnum && !gm.isFreetraining)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_shorttrainingnum"), "error");
            return;
        }
        else if (gm.playData.getMoney() < cost && !gm.isFreetraining)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_shortmoney"), "error");
            return;
        }

        if (!gm.isFreetraining)
        {
            gm.playData.decMoney(cost);
            gm.playData.trainingnum -= selectnum;
        }

        foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
        {
            if (child.gameObject.GetComponent<button>().isSelected)
            {
                string buttonid = child.gameObject.GetComponent<button>().buttonid;
                CharDataField selectdata = gm.playData.getFindTeamData(buttonid);
                if (selectdata != null)
                {
                    // exp is set exactly to getNextExp, the point where the exp bar shows as full.
                    selectdata.exp = selectdata.getNextExp();
                }
            }
        }

        gm.SendMessage("playSE", "levelup");
        // The level-up dialog opens in trainingchar mode after every selected member's exp has
        // been set.
        mm.dialoglevelup.GetComponent<dialoglevelup>().init("trainingchar");

    }

    void actionCure()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        CharDataField selectchardata = gm.playData.getFindTeamData(gm.selectcharid);
        // The cost is the selected character's getCureCost, taken from gm.playData.getMoney.
        if (gm.playData.getMoney() < selectchardata.getCureCost())
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_shortmoney"), "error");
            return;
        }

        gm.SendMessage("playSE", "cure");
        gm.playData.decMoney(selectchardata.getCureCost());
        // hp is restored to maxhp, and the info text and button are refreshed to show it.
        selectchardata.setHp(selectchardata.getMaxhp());

        StartCoroutine(showCharInfo());
        gm.selectbutton.GetComponent<buttonchar>().init(selectchardata, string.Empty);
    }

    void actionDungeon()
    {
        // Same two-pass shape as actionTraining, but with no count limit and no free option.
        bool excute = false;
        int cost = 0;
        foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
        {
            if (child.gameObject.GetComponent<button>().isSelected)
            {
                string buttonid = child.gameObject.GetComponent<button>().buttonid;
                CharDataField selectdata = gm.playData.getFindTeamData(buttonid);
                if (selectdata != null)
                {
                    excute = true;
                    cost += selectdata.getDungeonCost();
                }
            }
        }

        if (!excute)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        if (gm.playData.getMoney() < cost)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), string.Empty, gm.getTextData("alert_shortmoney"), "error");
            return;
        }

        gm.playData.decMoney(cost);

        foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
        {
            if (child.gameObject.GetComponent<button>().isSelected)
            {
                string buttonid = child.gameObject.GetComponent<button>().buttonid;
                CharDataField selectdata = gm.playData.getFindTeamData(buttonid);
                if (selectdata != null)
                {
                    // Every selected character is sent to the same dungeon, gm.selectdungeon
                    // parsed as an index into DungeonDataTable.field, and starts at turn 1 with
                    // progress 0.
                    selectdata.dungeonstatus = int.Parse(gm.selectdungeon);
                    selectdata.dungeonturn = 1;
                    selectdata.progress = 0;

                    selectdata.dungeongold = 0;
                    DungeonDataField df = (new DungeonDataTable()).field[selectdata.dungeonstatus];

                    // The integer Random.Range excludes its upper bound. When a draw below dex
                    // loses to a draw below df.disco, the gold is normal at 0.9 to 1.1 times
                    // df.gold; otherwise it is 1.9 to 2.1 times. With gold 100 that is 90 to 110
                    // or 190 to 210 after the int cast, so higher dex makes the doubled result
                    // more likely.
                    if (Random.Range(0, selectdata.getDex(0)) < Random.Range(0, df.disco))
                    {
                        selectdata.dungeongold = (int)Random.Range(df.gold * 0.9f, df.gold * 1.1f);
                    }
                    else
                    {
                        //好立地
                        selectdata.dungeongold = (int)Random.Range(df.gold * 1.9f, df.gold * 2.1f);
                    }

                    int droprare = -1;
                    // By default any item with drop from 0 up to df.rare can be chosen. Losing the
                    // intelligence draw raises the lower bound to ceil(rare/2)-1, so rare 5 gives
                    // drop 3 to 5 and rare 4 gives drop 2 to 4.
                    if (Random.Range(0, selectdata.getItl(0)) < Random.Range(0, df.judg))
                    {
                        //悪鑑定のとき下限は許容限界
                        droprare = Mathf.CeilToInt(df.rare / 2.0f) - 1;
                    }

                    // The first pass counts the matching items so the array can be sized exactly,
                    // and the second pass fills it in the same order.
                    int dropnum = 0;
                    foreach (ItemDataField data in gm.getItemDataBase().Values)
                    {
                        if (data.drop > droprare && data.drop <= df.rare)
                        {
                            dropnum++;
                        }
                    }
                    ItemDataField[] dropitems = new ItemDataField[dropnum];

                    dropnum = 0;
                    foreach (ItemDataField data in gm.getItemDataBase().Values)
                    {
                        if (data.drop > droprare && data.drop <= df.rare)
                        {
                            dropitems[dropnum] = data;
                            dropnum++;
                        }
                    }

                    // One candidate is picked uniformly and its clone() result is stored as the
                    // expected item.
                    selectdata.dungeonitem = dropitems[Random.Range(0, dropitems.Length)].clone();

                    Debug.Log(selectdata.getName() + " 获得预定G:" + selectdata.dungeongold + " 获得预定道具:" + selectdata.dungeonitem.name[0] + " " + selectdata.dungeonitem.drop);
                }
            }
        }

        // After every selected character is sent, control returns to the build menu.
        gm.SendMessage("playSE", "dungeon");
        mm.menubuild.GetComponent<menubuild>().init();
        unload();
    }

    void actionQuest()
    {
        if (gm.selectcharid == string.Empty)
        {
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_error"), gm.getTextData("alert_notselectleader"), string.Empty, "error");
            return;
        }

        // Unlike the other actions, this one unloads before initialising the next menu, the quest
        // menu in result mode.
        gm.SendMessage("playSE", "questwait");

        unload();
        mm.menuquest.GetComponent<menuquest>().init("result");
    }

    //キャラボタンを選択
    void click(string buttonid)
    {
        // Records the clicked id as the selection and shows its details a frame later.
        gm.SendMessage("playSE", "click");
        gm.selectcharid = buttonid;
        StartCoroutine(showCharInfo());
        
        // Sums the training cost over every selected button; when more are selected than
        // trainingnum allows, dashes replace the price, so with trainingnum 1 and two selected
        // nothing is priced. This check ignores gm.isFreetraining.
        if (mode == "training" || mode=="training2")
        {
            int cost = 0;
            int selectnum = 0;
            foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
            {
                if (child.gameObject.GetComponent<button>().isSelected)
                {
                    string charid = child.gameObject.GetComponent<button>().buttonid;
                    CharDataField selectdata = gm.playData.getFindTeamData(charid);
                    if (selectdata != null)
                    {
                        cost += selectdata.getTrainingCost();
                        selectnum++;
                    }
                }
            }

            if (selectnum > gm.playData.trainingnum)
            {
                paneltraining.transform.FindChild("Cost/Text").GetComponent<Text>().text = "---------";
            }
            else
            {
                paneltraining.transform.FindChild("Cost/Text").GetComponent<Text>().text = cost + " G";
            }
        }

        // Dungeon cost is summed the same way, with no count limit.
        if (mode == "dungeon")
        {
            int cost = 0;
            foreach (Transform child in transform.FindChild("ScrollView/Vertical").gameObject.transform)
            {
                if (child.gameObject.GetComponent<button>().isSelected)
                {
                    string charid = child.gameObject.GetComponent<button>().buttonid;
                    CharDataField selectdata = gm.playData.getFindTeamData(charid);
                    if (selectdata != null)
                    {
                        cost += selectdata.getDungeonCost();
                    }
                }
            }
            paneldungeon.transform.FindChild("Cost/Text").GetComponent<Text>().text = cost + " G";
        }

        // The character tutorial opens when tutorial is 2 and tutorial_char is 1.
        if (gm.playData.tutorial == 2 && gm.playData.tutorial_char == 1)
        {
            mm.tutorial.GetComponent<tutorialManager>().init("char");
        }
    }


    public IEnumerator showCharInfo()
    {
        // Waits one frame, so several starts in one frame each still read the final
        // gm.selectcharid.
        yield return null;
        CharDataField selectchardata = new CharDataField();
        expbar.SetActive(true);

        // In recruit mode the id is looked up in the recruit list; every other mode looks it up in
        // the team.
        if(mode=="recruit")
        {
            selectchardata = gm.playData.getFindRecruitCharData(gm.selectcharid);
        }
        else
        {
            selectchardata = gm.playData.getFindTeamData(gm.selectcharid);
        }

        JobDataField jobdata = gm.getFindJobData(selectchardata.job);
        transform.FindChild("Info/Capa/Image").GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/char/" + selectchardata.image + "_" + selectchardata.sex)[0];
        transform.FindChild("Info/Capa/TextName").GetComponent<Text>().text = selectchardata.getName();

        //訓練料金を表示
        if (mode == "training")
        {
            transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = gm.getTextData("cost") + " " + selectchardata.getTrainingCost() + " G";
        }
        //治療料金を表示
        else if (mode == "cure")
        {
            transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = gm.getTextData("cost") + " " + selectchardata.getCureCost() + " G";
        }
        //ダンジョン探索料金を表示
        else if(mode=="dungeon")
        {
            transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = gm.getTextData("cost") + " " + selectchardata.getDungeonCost() + " G";
        }
        else
        {
            //派遣先を表示
            if (selectchardata.sortiestatus == -1)
            {
                transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = gm.getTextData("sallying");
            }

            //ダンジョン探索を表示
            if (selectchardata.dungeonstatus > -1)
            {
                transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = gm.getTextData("searching");
            }
        }

        transform.FindChild("Info/Capa/TextJob").GetComponent<Text>().text = jobdata.name[gm.language];
        transform.FindChild("Info/Capa/TextAge").GetComponent<Text>().text = gm.getTextData("age1") + selectchardata.age + gm.getTextData("age2");
        transform.FindChild("Info/Capa/TextLevel").GetComponent<Text>().text = gm.getTextData("level") + " " + selectchardata.level;
        transform.FindChild("Info/Capa/Exp/Text").GetComponent<Text>().text = selectchardata.exp + " / " + selectchardata.getNextExp();
        // The bar width is 136 times exp over next exp, clamped at 1; for example exp 30 of 120
        // gives 0.25 and a width of 34.
        float percent = (float)selectchardata.exp / selectchardata.getNextExp();
        if (percent > 1) percent = 1;
        Vector2 vector = transform.FindChild("Info/Capa/Exp/bar").GetComponent<RectTransform>().sizeDelta;
        vector.x = 136 * percent;
        transform.FindChild("Info/Capa/Exp/bar").GetComponent<RectTransform>().sizeDelta = vector;
        transform.FindChild("Info/Capa/TextAt").GetComponent<Text>().text = string.Empty + selectchardata.getAt1(0) + "-" + selectchardata.getAt2(0);
        transform.FindChild("Info/Capa/TextDf").GetComponent<Text>().text = string.Empty + selectchardata.getDf(0);

        transform.FindChild("Info/Capa/TextHp").GetComponent<Text>().text = string.Empty + selectchardata.getHp() + " / " + selectchardata.getMaxhp();
        transform.FindChild("Info/Capa/TextSp").GetComponent<Text>().text = string.Empty + selectchardata.getSp() + " / " + selectchardata.getMaxsp();
        transform.FindChild("Info/Capa/TextStr").GetComponent<Text>().text = string.Empty + selectchardata.getStr(0);
        transform.FindChild("Info/Capa/TextDex").GetComponent<Text>().text = string.Empty + selectchardata.getDex(0);
        transform.FindChild("Info/Capa/TextInt").GetComponent<Text>().text = string.Empty + selectchardata.getItl(0);
        transform.FindChild("Info/Capa/TextSpr").GetComponent<Text>().text = string.Empty + selectchardata.getSpr(0);

        //特殊リストとステータスでそれぞれの最大数まで回す
        for (int i = 0; i < 9; i++)
        {
            // All nine special and nine status slots are blanked first so icons from the previous
            // character do not linger.
            transform.FindChild("Info/Special/ImageSpecial" + i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
            transform.FindChild("Info/Special/ImageSpecial" + i).GetComponent<button>().buttonid = string.Empty;
            transform.FindChild("Info/Status/ImageStatus" + i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
            transform.FindChild("Info/Status/ImageStatus" + i).GetComponent<button>().buttonid = string.Empty;
        }

        int imagenum = 0;
        // Nonzero special entries fill the slots in order, each using the sprite at its own index
        // in the icon sheet and the buttonid "special" plus that index; entries past the ninth are
        // dropped.
        for (int i = 0; i < selectchardata.special.Length; i++)
        {
            if (selectchardata.special[i] != 0 && imagenum < 9)
            {
                transform.FindChild("Info/Special/ImageSpecial" + imagenum).GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_special")[i];
                transform.FindChild("Info/Special/ImageSpecial" + imagenum).GetComponent<button>().buttonid = "special" + i;
                imagenum++;
            }
        }

        // statusup and statusdown share the nine status slots: imagenum is not reset between the
        // two loops, so ups come first and downs take what is left.
        imagenum = 0;
        for (int i = 0; i < selectchardata.statusup.Length; i++)
        {
            if (selectchardata.statusup[i] != 0 && imagenum < 9)
            {
                transform.FindChild("Info/Status/ImageStatus" + imagenum).GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_statusup")[i];
                transform.FindChild("Info/Status/ImageStatus" + imagenum).GetComponent<button>().buttonid = "statusup" + i;
                imagenum++;
            }
        }

        for (int i = 0; i < selectchardata.statusdown.Length; i++)
        {
            if (selectchardata.statusdown[i] != 0 && imagenum < 9)
            {
                transform.FindChild("Info/Status/ImageStatus" + imagenum).GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/icon/icon_statusdown")[i];
                transform.FindChild("Info/Status/ImageStatus" + imagenum).GetComponent<button>().buttonid = "statusdown" + i;
                imagenum++;
            }
        }
    }


    public void clearCharInfo()
    {
        // Hides the exp bar again; the bar width itself is left as it was until the next
        // showCharInfo.
        expbar.SetActive(false);
                
        transform.FindChild("Info/Capa/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
        transform.FindChild("Info/Capa/TextName").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextSortie").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextJob").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextAge").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextLevel").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/Exp/Text").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextAt").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextDf").GetComponent<Text>().text = string.Empty;

        transform.FindChild("Info/Capa/TextHp").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextSp").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextStr").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextDex").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextInt").GetComponent<Text>().text = string.Empty;
        transform.FindChild("Info/Capa/TextSpr").GetComponent<Text>().text = string.Empty;

        // Blanks the same nine special and status slots that showCharInfo fills, including their
        // buttonid values.
        for (int i = 0; i < 9; i++)
        {
            transform.FindChild("Info/Special/ImageSpecial" + i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
            transform.FindChild("Info/Special/ImageSpecial" + i).GetComponent<button>().buttonid = string.Empty;
            transform.FindChild("Info/Status/ImageStatus" + i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/background/backclear");
            transform.FindChild("Info/Status/ImageStatus" + i).GetComponent<button>().buttonid = string.Empty;
        }
    }


}
