/*
 * Plays raid battles end to end by sending scripted commands to Run, then checks the play data,
 * the battle manager and which panels sit on screen. Raid builds a new game with hired members,
 * sets the raid countdown to 0 and ends the turn so that the battle opens. Sortie puts members
 * into slots. NextCommand and Fight step the battle in short waits, pressing start and confirming
 * the sortie check whenever those panels appear. Every visibility check relies on Shown's rule
 * that a panel at x 0 is on screen, and each test ends by asserting that no exceptions were
 * recorded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaidTests : GameTest
{
    /// <summary>
    /// Looks up the "battle" object on every read, so it can only be used while that object exists;
    /// once the game is back in town, Find gives null.
    /// </summary>
    battleManager bm { get { return GameObject.Find("battle").GetComponent<battleManager>(); } }

    /// <summary>
    /// Panels are judged by position, not by activeSelf: any x other than exactly 0, including a
    /// panel partway through a slide, counts as hidden.
    /// </summary>
    static bool Shown(GameObject panel) { return panel.GetComponent<RectTransform>().anchoredPosition.x == 0; }

    /// <summary>
    /// Transform.Find returns null for a path that doesn't exist, so a wrong path makes the test
    /// fail on a null reference rather than on an assertion.
    /// </summary>
    static string Text(GameObject panel, string path) { return panel.transform.Find(path).GetComponent<Text>().text; }

    /// <summary>A new game with these jobs hired (and a level 2 tower), the raid countdown at 0, then the turn ends.</summary>
    CharDataField[] Raid(bool tower, params string[] jobs)
    {
        // Each raid starts from a fresh game, so no state carries over between tests that use this
        // helper.
        NewGame();
        // Cancelling the start tutorial leaves the town menu ready to take the nextTurn sent
        // below.
        Run("send UIManager/Tutorial actionCancel");
        // Lot 0 becomes a level 2 tower. The first test expects this to give one "wall" tower
        // whose capa[0] is twice the base TOWER value.
        if (tower) { gm.playData.builddata[0].id = "tower"; gm.playData.builddata[0].level = 2; }
        // Select is lazy; the ToArray at the end forces it, so every member is created and added
        // to the team before the turn ends.
        var team = jobs.Select(job =>
        {
            var member = new CharDataField();
            member.createNewchar(job, false);
            // Fixed hp 100 and sp 20 make the later numbers exact: two members start with 200 hp
            // in total, and a skill costing 4 sp leaves 16.
            member.setMaxhp(100);
            member.setHp(100);
            member.setMaxsp(20);
            member.setSp(20);
            gm.playData.addTeamData(member);
            return member;
        }).ToArray();
        // A countdown of 0 makes the next turn a raid. The 9 second wait lets the switch to the
        // battle scene finish before callers read battle state.
        gm.playData.raidturn = 0;
        Run("send UIManager/MenuTown nextTurn\nwait 9");
        return team;
    }

    /// <summary>Opens the sortie from the battle menu and places the member in the slot, "Forward" or "Backward".</summary>
    void Sortie(int slot, CharDataField member, string row)
    {
        // The row text is appended to "action", so it must be exactly "Forward" or "Backward". The
        // sortie menu stays open afterwards, which is why callers send MenuSortie back.
        Run("send UIManager/MenuBattle showSortie\ntap battle/team" + slot + "\nwait 0.5\n" +
            "send UIManager/MenuChar click " + member.id + "\nsend UIManager/MenuChar action" + row + "\nwait 0.5");
    }

    /// <summary>Runs the battle until a member's command menu is up, starting each new turn.</summary>
    void NextCommand()
    {
        // Stops once the command menu is up for a character of chartype 1, which these tests treat
        // as a member; every other character acts on its own. At most 300 steps of 0.1 s run; if
        // that cap is reached the loop just returns, and the caller's next step fails.
        for (int i = 0; i < 300 && !(Shown(ui.menucommand) && bm.commandchar.chartype == 1); i++)
        {
            // The battle menu comes back at the start of each turn and needs start pressed. The
            // sortie check appears when nobody is placed, and OK carries on.
            if (Shown(ui.menubattle)) Run("send UIManager/MenuBattle actionStart");
            if (Shown(ui.dialogsortiecheck)) Run("send UIManager/DialogSortieCheck actionOk");
            Run("wait 0.1");
        }
    }

    /// <summary>Plays to the result (or until the condition): members attack the last enemy standing.</summary>
    void Fight(System.Func<bool> until = null)
    {
        // Ends at the result dialog, when the optional condition turns true, or after 400 steps of
        // 0.5 s, whichever comes first.
        for (int i = 0; i < 400 && !Shown(ui.dialogbattleresult) && !(until != null && until()); i++)
        {
            if (Shown(ui.menubattle)) Run("send UIManager/MenuBattle actionStart");
            if (Shown(ui.dialogsortiecheck)) Run("send UIManager/DialogSortieCheck actionOk");
            if (Shown(ui.menucommand) && bm.commandchar.chartype == 1)
                Run("send UIManager/MenuCommand actionAttack\ntap battle/enemy" + System.Array.FindLastIndex(gm.playData.enemydata, e => e != null && e.battlestatus > -1));
            Run("wait 0.5");
        }
    }

    [Fact]
    public void RaidBeginsWithEnemiesTowersTurnBannerThenBattleMenu()
    {
        // A tower but no members, so only the opening of the raid is checked.
        Raid(true);

        Assert.Equal("battle", gm.playData.scene);
        Assert.Equal("battle", gm.gameMode);
        Assert.False(GameObject.Find("town"));
        // enemydata mirrors enemyid slot by slot, with an empty id standing for a null slot.
        Assert.Equal(gm.playData.enemyid, gm.playData.enemydata.Select(e => e == null ? "" : e.id));
        // Every spawned enemy takes the current fame as its level.
        Assert.All(gm.playData.enemydata.Where(e => e != null), e => Assert.Equal(gm.playData.fame, e.level));
        Assert.Equal(new[] { "wall" }, gm.playData.towerdata.Select(t => t.obj));
        Assert.Equal(gm.getCharData("TOWER").capa[0] * 2, gm.playData.towerdata[0].capa[0]);
        // The turn banner reads "1" followed by the localized turn word.
        Assert.Equal("1" + gm.getTextData("theturn"), Text(GameObject.Find("battle"), "Canvas/Turn/Text0"));
        Assert.True(Shown(ui.menubattle));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SortiePlacesMembersFrontAndBackAndCancelFreesTheSlot()
    {
        var team = Raid(false, "hunter", "doctor");

        Sortie(0, team[0], "Forward");
        Assert.True(Shown(ui.menusortie));
        Sortie(1, team[1], "Backward");
        // sortieteam always has six slots, with an empty string for each unused one.
        Assert.Equal(new[] { team[0].id, team[1].id, "", "", "", "" }, gm.playData.sortieteam);
        // sortiestatus holds the slot index. battlestatus is 1 for the forward row and 2 for the
        // backward row.
        Assert.Equal(new[] { 0, 1 }, team.Select(m => m.sortiestatus));
        Assert.Equal(new[] { 1, 2 }, team.Select(m => m.battlestatus));

        // Tapping an occupied slot and cancelling in the char menu frees the slot, and
        // sortiestatus returns to -1.
        Run("tap battle/team1\nwait 0.5\nsend UIManager/MenuChar actionCancel\nsend UIManager/MenuSortie back");
        Assert.Equal("", gm.playData.sortieteam[1]);
        Assert.Equal(-1, team[1].sortiestatus);
        Assert.True(Shown(ui.menubattle));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void StartWithNobodyPlacedAsksThenFightsWithTheTowersAlone()
    {
        Raid(true, "hunter");

        // With nobody placed, start opens a confirmation first; cancelling it goes back to the
        // battle menu with nothing started.
        Run("send UIManager/MenuBattle actionStart");
        Assert.True(Shown(ui.dialogsortiecheck));
        Run("send UIManager/DialogSortieCheck actionCancel");
        Assert.False(Shown(ui.dialogsortiecheck));
        Assert.True(Shown(ui.menubattle));

        Run("send UIManager/MenuBattle actionStart\nsend UIManager/DialogSortieCheck actionOk");
        Assert.False(Shown(ui.menubattle));
        // The order is towers first, then enemies; with no members placed, no team entries appear.
        Assert.Equal(new[] { "wall", "enemy0", "enemy1", "enemy2" }, bm.battlechardata.Select(c => c.obj));
        // Recomputed on each call and summed over non-null enemies only.
        System.Func<int> enemyhp = () => gm.playData.enemydata.Where(e => e != null).Sum(e => e.getHp());
        int before = enemyhp();
        // No member was placed, so the test reads the fall in enemy hp as the tower acting alone.
        Run("wait 10");
        Assert.True(enemyhp() < before);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TurnsGoByActionPointsNpcsActAloneAndMembersGetTheCommandMenu()
    {
        var team = Raid(false, "hunter", "doctor");
        Sortie(0, team[0], "Forward");
        Sortie(1, team[1], "Backward");
        Run("send UIManager/MenuSortie back\nsend UIManager/MenuBattle actionStart");
        Assert.Equal(new[] { "team0", "team1", "enemy0", "enemy1", "enemy2" }, bm.battlechardata.Select(c => c.obj));
        // Taken right after start: the character already chosen to act keeps its points in
        // bm.delactionsp, not in actionsp, so that value stands in for it.
        var points = bm.battlechardata.ToDictionary(c => c, c => c == bm.commandchar ? bm.delactionsp : c.actionsp);

        var order = new System.Collections.Generic.List<CharDataField>();
        // Records each distinct actor until the battle menu returns for turn 2, within 900 steps
        // of 0.03 s.
        for (int i = 0; i < 900 && !Shown(ui.menubattle); i++)
        {
            if (bm.commandchar != null && !order.Contains(bm.commandchar)) order.Add(bm.commandchar);
            if (Shown(ui.menucommand) && bm.commandchar.chartype == 1)
            {
                Assert.Equal(bm.commandchar.getName(), Text(ui.menucommand, "Name/Text"));
                // actionNo passes the member's turn without any action.
                Run("send UIManager/MenuCommand actionNo");
            }
            Run("wait 0.03");
        }
        // The actors must come in order of falling action points. OrderByDescending is stable, so
        // characters with equal points keep their battlechardata order.
        Assert.Equal(points.OrderByDescending(p => p.Value).Select(p => p.Key), order);
        Assert.Equal(2, gm.playData.battleturn);
        // Each member counts exactly one sortie.
        Assert.All(team, m => Assert.Equal(1, m.sortienum));
        // Both members started at 100 hp, so a total below 200 shows the enemies hit at least one
        // of them.
        Assert.True(team.Sum(m => m.getHp()) < 200);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CommandsAttackSkillItemAndNoChangeHpSpAndStatuses()
    {
        var hunter = Raid(false, "hunter")[0];
        hunter.level = 10;    // knows SKILL-WEAKEN (status down 6 for 3 turns, always lands)
        // addItem returns the depot id of the new item, and later steps select it by that id.
        string potion = gm.playData.addItem(gm.getFindItemData("ITEM-POTION"));
        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        NextCommand();
        Run("send UIManager/MenuCommand actionAttack");
        Assert.True(Shown(ui.menutarget));
        int hp = gm.playData.enemydata[2].getHp();
        Run("tap battle/enemy2\nwait 2");
        Assert.True(gm.playData.enemydata[2].getHp() < hp);

        NextCommand();
        Run("send UIManager/MenuCommand actionSkill\nsend UIManager/MenuSkill click SKILL-WEAKEN");
        // 3 sp is below the skill's cost, so the next use must stop on the short-sp alert.
        hunter.setSp(3);
        Run("send UIManager/MenuSkill actionUse");
        Assert.Equal(gm.getTextData("alert_shortsp"), Text(ui.dialogalert, "Alert/Text1"));
        // The wait lets the alert finish sliding in before the tap closes it.
        Run("wait 0.5\ntap");
        hunter.setSp(20);
        // Requiring a BOW makes the use fail on the equipment check; clearing needid below removes
        // the requirement again.
        gm.getSkillDataBase()["SKILL-WEAKEN"].needid = "BOW";
        Run("send UIManager/MenuSkill actionUse");
        Assert.Equal(gm.getTextData("alert_needequip"), Text(ui.dialogalert, "Alert/Text1"));
        Run("wait 0.5\ntap");
        gm.getSkillDataBase()["SKILL-WEAKEN"].needid = "";
        Run("send UIManager/MenuSkill actionUse");
        Assert.True(Shown(ui.menutarget));
        // hate is kept per enemy slot, so slot 1 is read because that is the target.
        int hate = hunter.hate[1];
        Run("tap battle/enemy1\nwait 2");
        // Traced: sp 20 minus a cost of 4 leaves 16. The enemy gets 3 turns of statusdown 6, and
        // the hunter's hate toward it rises by 120.
        Assert.Equal(16, hunter.getSp());
        Assert.Equal(3, gm.playData.enemydata[1].statusdown[6]);
        Assert.Equal(hate + 120, hunter.hate[1]);

        NextCommand();
        hp = hunter.getHp();
        // The potion is used on the hunter's own slot, team0.
        Run("send UIManager/MenuCommand actionItem\nwait 0.5\nsend UIManager/MenuItem click " + potion + "\nsend UIManager/MenuItem actionUse\ntap battle/team0\nwait 2");
        Assert.True(hunter.getHp() > hp);
        // Using the potion removes it from the depot, so looking it up by id gives null.
        Assert.Null(gm.playData.getFindDepotData(potion));

        NextCommand();
        Run("send UIManager/MenuCommand actionNo\nwait 0.5");
        // Passing with No leaves the hunter's statusup index 33 at 1.
        Assert.Equal(1, hunter.statusup[33]);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AResistAllOrbWardsOffAStatusDown()
    {
        var hunter = Raid(false, "hunter")[0];
        hunter.level = 10;
        // resist2 of 99 on this orb, set on the item in enemy 1's equipment slot 2, should stop
        // the status down that otherwise always lands.
        gm.getItemDataBase()["ORB-SLEEPGUARD"].resist2 = 99;
        gm.getItemDataBase()[gm.playData.enemydata[1].equipment[2]].natureorb = new[] { "ORB-SLEEPGUARD" };
        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        NextCommand();
        Run("send UIManager/MenuCommand actionSkill\nsend UIManager/MenuSkill click SKILL-WEAKEN\nsend UIManager/MenuSkill actionUse\ntap battle/enemy1\nwait 2");
        Assert.Equal(0, gm.playData.enemydata[1].statusdown[6]);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void EachAttackItemStrikesItsOwnHits()
    {
        var hunter = Raid(false, "hunter")[0];
        // The ring gets its own attack skill with atnum 1. With the bow in slot 0 and the ring in
        // slot 3, one attack queues hits from both items.
        gm.getItemDataBase()["RING-POWER"].atskill = "AT-SWORD";
        gm.getItemDataBase()["RING-POWER"].atnum = 1;
        hunter.equipment[0] = gm.playData.addItem(gm.getFindItemData("WEP-BOW"));
        hunter.equipment[3] = gm.playData.addItem(gm.getFindItemData("RING-POWER"));
        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        NextCommand();
        Run("send UIManager/MenuCommand actionAttack\ntap battle/enemy2");
        // atnum 1 + num 1 each, less the one of the -1 start
        Assert.Equal(new[] { "AT-BOW", "AT-BOW", "AT-SWORD" }, bm.useskill.Select(u => u.skilldata.id));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TapsOnTeamAndEnemiesOpenTheirInfoAndBackReturns()
    {
        var hunter = Raid(false, "hunter")[0];
        Sortie(0, hunter, "Forward");
        // A tap on team0 from the battle menu opens the character info in place of the battle
        // menu.
        Run("send UIManager/MenuSortie back\ntap battle/team0");
        Assert.True(Shown(ui.menuinfochar));
        Assert.False(Shown(ui.menubattle));
        Assert.Equal(hunter.getName(), Text(ui.menuinfochar, "Info/Capa/TextName"));
        // A tap on enemy0 leaves the battle menu up and opens no enemy info, while a tap on enemy1
        // below does open it.
        Run("send UIManager/MenuInfoChar back\ntap battle/enemy0");
        Assert.True(Shown(ui.menubattle));
        Assert.False(Shown(ui.menuinfoenemy));
        Run("tap battle/enemy1");
        Assert.Equal(gm.playData.enemydata[1].getName(), Text(ui.menuinfoenemy, "Info/Capa/TextName"));
        Run("send UIManager/MenuInfoEnemy back");
        Assert.True(Shown(ui.menubattle));

        // During a member's command, enemy info takes the place of the command menu, and back
        // brings the command menu back.
        NextCommand();
        Run("tap battle/enemy2");
        Assert.True(Shown(ui.menuinfoenemy));
        Assert.False(Shown(ui.menucommand));
        Run("send UIManager/MenuInfoEnemy back");
        Assert.True(Shown(ui.menucommand));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AllEnemiesDownWinsRewardsThenTownAndTheAdOnTheTownMenu()
    {
        var ads = new System.Collections.Generic.List<string>();
        // Counts the log lines written when an interstitial ad is shown; the handler is removed
        // before the final count.
        Application.LogCallback onlog = (text, trace, type) => { if (text.StartsWith("NendAdInterstitial.Show")) ads.Add(text); };
        Application.logMessageReceived += onlog;
        var hunter = Raid(false, "hunter")[0];
        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        // Every enemy is left at hp 1, so each attack from Fight downs one.
        foreach (var enemy in gm.playData.enemydata.Where(e => e != null)) enemy.setHp(1);
        gm.playData.money = 1000;
        int turn = gm.playData.turn;

        Fight();
        Assert.Equal(gm.getTextData("win"), Text(ui.dialogbattleresult, "Info/Capa/Caption"));
        // A win raises fame from 1 to 2, sets repelnum to 1 and stores result 1.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { gm.playData.fame, gm.playData.repelnum, gm.playData.result });
        // The next raid's countdown is drawn between 7 and 9 turns.
        Assert.InRange(gm.playData.raidturn, 7, 9);
        Assert.Equal(new EnemyDataTable().getEnemyId(2), gm.playData.enemyid);
        Assert.True(gm.playData.raidexp > 0);
        // The only member receives all of the raid exp, and the raid gold is added to the 1000 set
        // above.
        Assert.Equal(gm.playData.raidexp, hunter.exp);
        Assert.Equal(1000 + gm.playData.raidgold, gm.playData.money);

        // Closing the result returns to town, and the turn advances by one.
        Run("wait 1\ntap\nwait 1");
        Assert.Equal("town", gm.playData.scene);
        Assert.True(GameObject.Find("town"));
        Assert.False(GameObject.Find("battle"));
        Assert.Equal(turn + 1, gm.playData.turn);
        Assert.Equal(-1, hunter.sortiestatus);
        // No ad is shown yet on the return itself; after four more taps through the town dialogs,
        // exactly one is shown once the town menu is up.
        Assert.Empty(ads);
        Run("tap\nwait 1\ntap\nwait 1\ntap\nwait 1\ntap\nwait 1");
        Application.logMessageReceived -= onlog;
        Assert.True(Shown(ui.menutown));
        Assert.Single(ads);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CastleDownLosesAndTheIntrudersCostDepotItemsBackInTown()
    {
        // No members are placed, so Fight never attacks, and the castle, left at hp 1, falls.
        Raid(false);
        for (int i = 0; i < 4; i++) gm.playData.addItem(gm.getFindItemData("ITEM-POTION"));
        gm.playData.castledata.setHp(1);

        Fight();
        Assert.Equal(gm.getTextData("lose"), Text(ui.dialogbattleresult, "Info/Capa/Caption"));
        Assert.Equal("0 G", Text(ui.dialogbattleresult, "Info/Capa/Gold"));
        // A loss keeps fame at 1 and stores result 2.
        Assert.Equal(new[] { 1, 2 }, new[] { gm.playData.fame, gm.playData.result });
        Assert.InRange(gm.playData.raidturn, 6, 9);

        Run("wait 1\ntap\nwait 1");
        Assert.Equal("town", gm.playData.scene);
        // The castle's hp is still 1 after the return to town.
        Assert.Equal(1, gm.playData.castledata.getHp());
        // Four potions minus the three lost to intruders leave one item, and the report says 3.
        Assert.Single(gm.playData.getDepotData());
        Assert.EndsWith(gm.getTextData("lostitem") + "  3", Text(ui.dialogrepot, "Alert/Text"));

        // the next loss counts only its own intruders
        for (int i = 0; i < 5; i++) gm.playData.addItem(gm.getFindItemData("ITEM-POTION"));
        Run("tap\nwait 1\ntap\nwait 1\ntap\nwait 1\ntap\nwait 1");
        // The countdown is reset to 0 so that this nextTurn starts a second raid.
        gm.playData.raidturn = 0;
        Run("send UIManager/MenuTown nextTurn\nwait 9");
        Fight();
        Run("wait 1\ntap\nwait 1");
        Assert.Equal(3, gm.playData.getItemNum());
        Assert.EndsWith(gm.getTextData("lostitem") + "  3", Text(ui.dialogrepot, "Alert/Text"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FameFortyBringsTheBossShadowTheBossFormsAndTheEnding()
    {
        NewGame();
        Run("send UIManager/Tutorial actionCancel");
        var hunter = new CharDataField();
        hunter.createNewchar("hunter", false);
        // The hunter and the castle get 100000 hp each; only the enemies' hp is lowered later.
        hunter.setMaxhp(100000);
        hunter.setHp(100000);
        gm.playData.addTeamData(hunter);
        gm.playData.castledata.setMaxhp(100000);
        gm.playData.castledata.setHp(100000);
        // Fame 40, together with the table's enemy ids for fame 40, makes this raid the boss one.
        gm.playData.fame = 40;
        gm.playData.enemyid = new EnemyDataTable().getEnemyId(40);
        gm.playData.raidturn = 0;
        Run("send UIManager/MenuTown nextTurn\nwait 3");
        // The boss shadow plays in place of the battle; after 20 s it is gone and the battle menu
        // is up with LASTBOSS1 in slot 0.
        Assert.True(GameObject.Find("bossshadow"));
        Assert.False(GameObject.Find("battle"));
        Run("wait 20");
        Assert.False(GameObject.Find("bossshadow"));
        Assert.True(Shown(ui.menubattle));
        Assert.Equal("LASTBOSS1", gm.playData.enemydata[0].id);

        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        // Unlike the other tests, this loop has no null filter, so every enemy slot must be filled
        // in this raid.
        foreach (var enemy in gm.playData.enemydata) enemy.setHp(1);
        var first = gm.playData.enemydata[0];
        // Stops as soon as slot 0 holds LASTBOSS2. bossmode is 3 by then, and the first form's
        // object is marked down at -1.
        Fight(() => gm.playData.enemydata[0].id == "LASTBOSS2");
        Assert.Equal(3, gm.playData.bossmode);
        Assert.Equal(-1, first.battlestatus);
        gm.playData.enemydata[0].setHp(1);
        // Downing the second form leads to the ending object, and no result dialog appears.
        Fight(() => GameObject.Find("ending"));
        Assert.True(GameObject.Find("ending"));
        Assert.False(Shown(ui.dialogbattleresult));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void EquipmentAndSettingsOpenFromTheBattleMenuAndComeBack()
    {
        var hunter = Raid(false, "hunter")[0];
        string bow = gm.playData.addItem(gm.getFindItemData("WEP-BOW"));
        // Equipment opens the char menu from the battle menu. Equipping the bow sets it in the
        // hunter's slot 0, and backing out of both menus returns to the battle menu.
        Run("send UIManager/MenuBattle actionEquipment\nwait 0.5");
        Assert.True(Shown(ui.menuchar));
        Run("send UIManager/MenuChar click " + hunter.id + "\nsend UIManager/MenuChar actionEquipment\nwait 0.5");
        Assert.True(Shown(ui.menuequip));
        Run("send UIManager/MenuEquip click " + bow + "\nsend UIManager/MenuEquip actionEquipment\nwait 0.5");
        Assert.Equal(bow, hunter.equipment[0]);
        Run("send UIManager/MenuEquip back\nwait 0.5\nsend UIManager/MenuChar back");
        Assert.True(Shown(ui.menubattle));

        // Settings replace the battle menu, and back brings it back.
        Run("send UIManager/MenuBattle showSetting");
        Assert.True(Shown(ui.menusetting));
        Assert.False(Shown(ui.menubattle));
        Run("send UIManager/MenuSetting back");
        Assert.True(Shown(ui.menubattle));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NextActorWaitsWhileASkillEffectIsStillShowing()
    {
        var hunter = Raid(false, "hunter")[0];
        Sortie(0, hunter, "Forward");
        Run("send UIManager/MenuSortie back");
        NextCommand();
        var effect = gm.instancePrefab("effectskill");    // an effect still playing: never inited, it stays
        // While the effect object exists, the turn does not move on, even after 5 s.
        Run("send UIManager/MenuCommand actionNo\nwait 5");
        Assert.Same(hunter, bm.commandchar);
        // Destroying the effect frees the queue, and within 1 s another character acts.
        Object.Destroy(effect);
        Run("wait 1");
        Assert.NotSame(hunter, bm.commandchar);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TapOnARobotShowsTheRobotOfThatSlotsMember()
    {
        var tinker = Raid(false, "tinker")[0];
        Sortie(0, tinker, "Forward");
        Run("send UIManager/MenuSortie back");
        NextCommand();
        // The robot's hp is 100 per tinker level; for example, a level 1 tinker gives 100 hp.
        Run("send UIManager/MenuCommand actionSkill\nsend UIManager/MenuSkill click SKILL-ROBOTMAKE\nsend UIManager/MenuSkill actionUse\nwait 2");
        Assert.Equal(tinker.level * 100, tinker.robot.getHp());
        NextCommand();
        // The robot joins battlechardata by the tinker's next command.
        Assert.Contains(tinker.robot, bm.battlechardata);
        // The robot is a child of the team0 slot, and tapping it shows the robot's info, not the
        // tinker's.
        Run("tap battle/team0/robot");
        Assert.True(Shown(ui.menuinfochar));
        Assert.Equal(tinker.robot.getName(), Text(ui.menuinfochar, "Info/Capa/TextName"));
        Assert.Empty(exceptions);
    }
}
