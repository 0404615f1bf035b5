/*
 * Shows the pre-battle menu. init finds the battleManager on the "battle" object, clears its
 * commandchar, shows the panel and status info, autosaves when gm.isSaved is set, and may start
 * the battle tutorial. While istouch is set, Update lets a click on a 2D collider open character
 * info, and hides this menu when showCharInfo returns true. The action methods each play a click
 * sound, then start the battle or open another menu, and hide this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menubattle : DefenseRPG2 {
    private bool istouch;

    public menubattle(){

    }

    private void Start(){
        base.Start();
    }

    public void init(){
        bm = GameObject.Find("battle").GetComponent<battleManager>();
        bm.commandchar = null;
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);

        istouch = true;

        //ステータス表示
        bm.isShowStatus1 = true;
        bm.showStatusInfo();

        // isSaved is cleared after saving, so each setting of the flag triggers one autosave.
        if(gm.isSaved){
            gm.saveAuto();
            gm.isSaved = false;
        }
        //チュートリアル
        if(gm.playData.tutorial == 2 && gm.playData.tutorial_battle == 1){
            mm.tutorial.GetComponent<tutorialManager>().init("battle");
        }
    }

    private void unload(){
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
        istouch = false;
    }

    private void Update(){
        if(istouch){
            if(Input.GetMouseButtonDown(0)){
                // Clicks are ignored while a tutorial is running. The mouse position is converted
                // to a world point, and OverlapPoint returns the collider there or null.
                if(!gm.istutorial){
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Collider2D hit = Physics2D.OverlapPoint(position);
                    if(hit){
                        if(bm.showCharInfo(hit.gameObject,"menubattle")){
                            unload();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The battle starts only when at least one team member has sortiestatus above -1; the result
    /// dialog resets every member to -1. Otherwise dialogsortiecheck is opened and given this
    /// menu's object.
    /// </summary>
    private void actionStart(){
        gm.SendMessage("playSE","click");
        bool hassortie = false;
        foreach(CharDataField chardata in gm.playData.getTeamData().Values){
            if(chardata != null && chardata.sortiestatus > -1){
                hassortie = true; // 編成してキャラがいる
            }
        }
        if(hassortie){
            // setBattleChar is sent before startBattle. The status display is then switched off.
            bm.SendMessage("setBattleChar");
            bm.startBattle();

            bm.isShowStatus1 = false;
            bm.showStatusInfo();
            unload();
        }else{
            mm.dialogsortiecheck.GetComponent<dialogsortiecheck>().init(gameObject);
        }
    }
    private void showSortie(){
        gm.SendMessage("playSE","click");
        mm.menusortie.GetComponent<menusortie>().init();
        unload();
    }
    private void actionEquipment(){
        gm.SendMessage("playSE","click");
        mm.menuchar.GetComponent<menuchar>().init("equipbattle");
        unload();
    }
    private void showSetting(){
        gm.SendMessage("playSE","click");
        mm.menusetting.GetComponent<menusetting>().init();
        unload();
    }
}
