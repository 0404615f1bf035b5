/*
 * Covers the title flow: starting a new game in a slot at a chosen difficulty, backing out of the
 * new-game dialogs, saving and continuing after Restart both in town and in battle, persisting
 * mute settings in PlayerPrefs, and handling the BGM and SE objects. X reads a panel's anchored x,
 * where 0 is on screen and 480 is off. Screen output is matched as "path: text" lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    float X(GameObject panel) { return panel.GetComponent<RectTransform>().anchoredPosition.x; }

    [Fact]
    public void NewGameStartsTheTownAtTheChosenDifficulty()
    {
        // Difficulty 2 is passed straight through, and the new game goes into slot 0.
        NewGame(2);

        Assert.Equal("town", gm.gameMode);
        Assert.Equal(0, gm.slotno);
        Assert.Equal(2, gm.playData.difficulty);
        // A new town has 18 lots, with the guild on lot 5 and a level 2 house on lot 12.
        Assert.Equal(18, gm.playData.builddata.Length);
        Assert.Equal("guild", gm.playData.builddata[5].id);
        Assert.Equal("house", gm.playData.builddata[12].id);
        Assert.Equal(2, gm.playData.builddata[12].level);
        Assert.False(GameObject.Find("title"));
        Assert.Contains("TextCalender: 1st year", Screen("town"));
        Assert.Contains("ImageSeason/Text0: Spring", Screen("town"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CancelAndBackKeepTheTitleForTheNextNewGame()
    {
        // Waits for the title, opens the data menu, picks slot 1 and cancels the new-game dialog,
        // which leaves only the data menu on screen.
        Run("wait 10\nsend UIManager/MenuData init @title\nsend UIManager/MenuData click 1\nsend UIManager/DialogNewgame actionCancel");
        Assert.Equal(480, X(ui.dialognewgame));
        Assert.Equal(0, X(ui.menudata));

        // OK followed by back from the difficulty dialog also returns to the data menu, and the
        // title stays.
        Run("send UIManager/MenuData click 1\nsend UIManager/DialogNewgame actionOk\nsend UIManager/DialogDifficulty back");
        Assert.Equal(480, X(ui.dialogdifficulty));
        Assert.Equal(0, X(ui.menudata));
        Assert.True(GameObject.Find("title"));

        // The button named Difficulty1 stores difficulty 0, and the game goes into slot 1.
        Run("send UIManager/MenuData click 1\nsend UIManager/DialogNewgame actionOk\nsend UIManager/DialogDifficulty actionDifficulty1\nwait 1");
        Assert.False(GameObject.Find("title"));
        Assert.Equal(1, gm.playData.slotno);
        Assert.Equal(0, gm.playData.difficulty);
    }

    [Fact]
    public void ASavedGameContinuesInTheTownAfterARestart()
    {
        NewGame();
        // Fame 7 gives a value that can be seen again in the slot listing after the restart.
        gm.playData.fame = 7;
        Run("send UIManager/MenuTown showSetting\nsend UIManager/MenuSetting saveData");
        Assert.Contains("Game saved.", Screen("UIManager/DialogAlert"));

        Restart();
        Run("wait 10\nsend UIManager/MenuData init @title");
        Assert.Contains("Fame 7", Screen("UIManager/MenuData"));
        // Slot 1 was never used, so it still offers a new game.
        Assert.Contains("Button1/Text: New game", Screen("UIManager/MenuData"));

        Run("send UIManager/MenuData click 0\nwait 1");
        Assert.Equal("town", gm.gameMode);
        Assert.Equal(7, gm.playData.fame);
        Assert.False(GameObject.Find("title"));
        Assert.True(GameObject.Find("town"));
        Assert.Equal(480, X(ui.menudata));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SettingsMuteSaveTheSystemDataAndLeave()
    {
        NewGame();
        // After muting, the buttons offer to turn sound back on, and both flags are written as
        // JSON under the systemdata key.
        Run("send UIManager/MenuTown showSetting\nsend UIManager/MenuSetting muteBGM\nsend UIManager/MenuSetting muteSE");
        Assert.Contains("ButtonBGM/Text: Music on", Screen("UIManager/MenuSetting"));
        Assert.Contains("ButtonSE/Text: Sound on", Screen("UIManager/MenuSetting"));
        Assert.True(GameObject.Find("BGM").GetComponent<AudioSource>().mute);
        Assert.Contains("\"mutebgm\":true,\"mutese\":true", PlayerPrefs.GetString("systemdata"));

        Run("send UIManager/MenuSetting back");
        Assert.Equal(0, X(ui.menutown));
        Assert.Equal(480, X(ui.menusetting));

        Run("send UIManager/MenuTown showSetting\nsend UIManager/MenuSetting toTitle");
        Assert.False(GameObject.Find("town"));
        Assert.True(GameObject.Find("title"));

        // The mute flags are read back from PlayerPrefs after the restart.
        Restart();
        Run("wait 10");
        Assert.True(gm.systemData.mutebgm);
        Assert.True(gm.systemData.mutese);
    }

    [Fact]
    public void SoundKeepsOneMusicObjectAndShortLivedEffects()
    {
        NewGame();
        Assert.Equal("town", GameObject.Find("BGM").GetComponent<AudioSource>().clip.name);

        // With mute already set, playing the battle track after one Step leaves a single BGM root
        // that loops and starts muted.
        gm.systemData.mutebgm = true;
        gm.SendMessage("playBGM", "battle");
        Engine.Step();
        Assert.Single(Engine.Roots, o => o.name == "BGM");
        GameObject bgm = GameObject.Find("BGM");
        Assert.Equal("battle", bgm.GetComponent<AudioSource>().clip.name);
        Assert.True(bgm.GetComponent<AudioSource>().mute);
        Assert.True(bgm.GetComponent<AudioSource>().loop);
        // muteBGM takes its flag as the string "false".
        gm.SendMessage("muteBGM", "false");
        Assert.False(bgm.GetComponent<AudioSource>().mute);

        // The SE object is gone within 0.1 s of play.
        gm.SendMessage("playSE", "click");
        Assert.True(GameObject.Find("SE"));
        Engine.Run(0.1f);
        Assert.False(GameObject.Find("SE"));

        // stopBGM removes the BGM object after one Step.
        gm.SendMessage("stopBGM");
        Engine.Step();
        Assert.False(GameObject.Find("BGM"));
    }

    [Fact]
    public void AGameSavedDuringARaidContinuesInTheBattle()
    {
        NewGame();
        // A countdown of 0 makes this nextTurn open a raid, which is then saved from the battle
        // menu's settings.
        gm.playData.raidturn = 0;
        Run("send UIManager/Tutorial actionCancel\nsend UIManager/MenuTown nextTurn\nwait 9");
        string[] enemies = gm.playData.enemyid;
        Run("send UIManager/MenuBattle showSetting\nsend UIManager/MenuSetting saveData");

        Restart();
        // Continuing slot 0 goes back to the battle with the same enemy ids.
        Run("wait 10\nsend UIManager/MenuData init @title\nsend UIManager/MenuData click 0\nwait 5");
        Assert.Equal("battle", gm.gameMode);
        Assert.True(GameObject.Find("battle"));
        Assert.False(GameObject.Find("town"));
        Assert.False(GameObject.Find("title"));
        Assert.Equal(enemies, gm.playData.enemydata.Select(e => e == null ? "" : e.id));
        Assert.Equal(0, X(ui.menubattle));
        Assert.Empty(exceptions);
    }
}
