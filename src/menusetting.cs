/*
 * Runs the settings menu panel, which is shown by moving its RectTransform to x=0 and hidden by
 * moving it to x=480. From there the player can return to the title, save the current slot, toggle
 * BGM and SE mute, or go back to the town or battle menu chosen by gm.gameMode. Each mute toggle
 * flips a flag in gm.systemData, rewrites the button label and persists the flags through
 * SendMessage("SaveSystemdata"). init must run before the menu is used, because it calls the base
 * Start ahead of every gm access.
 */
using UnityEngine;
using UnityEngine.UI;

public class menusetting : DefenseRPG2 {
    private void Start () {
        base.Start();
	}
    /// <summary>
    /// Called each time the menu opens, so the labels are rebuilt from the current mute flags and
    /// match the saved state.
    /// </summary>
    public void init()
    {
        // 親クラスを初期化
        base.Start();
        // メニュー画面表示
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        // BGM,SEボタンのテキスト表示
        if (gm.systemData.mutebgm)
        {
            GameObject.Find("ButtonBGM/Text").GetComponent<Text>().text = gm.getTextData("bgmon");
        }
        else
        {
            GameObject.Find("ButtonBGM/Text").GetComponent<Text>().text = gm.getTextData("bgmoff");
        }
        if (gm.systemData.mutese)
        {
            GameObject.Find("ButtonSE/Text").GetComponent<Text>().text = gm.getTextData("seon");
        }
        else
        {
            GameObject.Find("ButtonSE/Text").GetComponent<Text>().text = gm.getTextData("seoff");
        }
    }
    private void unload()
    {
        // Hides the panel by sliding it 480 units to the right instead of deactivating it; the
        // next init moves it back to the origin.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
    }

    // タイトルへ戻る
    private void toTitle()
    {
        // 街ロード時
        if (GameObject.Find("town") != null)
        {
            // The town and battle roots are checked on their own, so whichever one is loaded is
            // removed before the title prefab is created.
            Destroy(GameObject.Find("town"));
        }
        // 戦闘シーンロード時
        if (GameObject.Find("battle") != null)
        {
            Destroy(GameObject.Find("battle"));
        }
        gm.instancePrefab("title");
        unload();
    }
    // セーブ
    private void saveData()
    {
        // Writes the active slot first, so the alert only appears after SavePlaydata has returned.
        gm.GetComponent<fileManager>().SavePlaydata(gm.slotno);
        // アラートダイアログでセーブしたことを通知
        mm.dialogalert.GetComponent<dialogalert>().init(Resources.Load<Sprite>("Image/icon/icon_save"), string.Empty, gm.getTextData("alert_saveddata"), "save");
    }
    // BGM ミュートのオンオフ
    private void muteBGM()
    {
        // Flips the flag, sets the label with the same key pairing that init uses, and passes the
        // new state to gm as the string "true" or "false"; SaveSystemdata then runs after either
        // branch.
        if(gm.systemData.mutebgm)
        {
            gm.systemData.mutebgm = false;
            GameObject.Find("ButtonBGM/Text").GetComponent<Text>().text = gm.getTextData("bgmoff");
            gm.SendMessage("muteBGM", "false");
        }
        else
        {
            gm.systemData.mutebgm = true;
            GameObject.Find("ButtonBGM/Text").GetComponent<Text>().text = gm.getTextData("bgmon");
            gm.SendMessage("muteBGM", "true");
        }
        gm.SendMessage("SaveSystemdata");
    }
    // SE ミュートのオンオフ
    private void muteSE()
    {
        if (gm.systemData.mutese)
        {
            gm.systemData.mutese = false;
            GameObject.Find("ButtonSE/Text").GetComponent<Text>().text = gm.getTextData("seoff");
            // The click sound is requested only after the flag is cleared, so it is heard on
            // unmute; muting plays no sound.
            gm.SendMessage("playSE", "click");
        }
        else
        {
            gm.systemData.mutese = true;
            GameObject.Find("ButtonSE/Text").GetComponent<Text>().text = gm.getTextData("seon");
        }
        gm.SendMessage("SaveSystemdata");
    }

    private void back()
    {
        // When gameMode is neither "town" nor "battle", no menu is reopened and the panel only
        // hides.
        gm.SendMessage("playSE", "cancel");
        // 街ロード時はメイン画面へ戻る
        if (gm.gameMode == "town")
        {
            mm.menutown.GetComponent<menutown>().init();
        }
        // 戦闘時はメイン戦闘メニューへ戻る
        if(gm.gameMode == "battle")
        {
            mm.menubattle.GetComponent<menubattle>().init();
        }
        unload();
    }
}
