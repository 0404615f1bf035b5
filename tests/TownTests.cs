/*
 * Exercises the town: building on empty lots, levelling buildings and the wall, demolition,
 * collecting income, the next-turn report chain, intrusion losses, quests, the start tutorial and
 * the review prompt. Town starts a new game with the tutorial skipped. Member adds a blacksmith at
 * 100 hp. Offer loads a quest from the data and redraws the town. Panels count as on screen at x 0
 * and off at 480, and Alert reads the alert dialog's text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TownTests : GameTest
{
    float X(GameObject panel) { return panel.GetComponent<RectTransform>().anchoredPosition.x; }

    string Alert() { return Screen("UIManager/DialogAlert"); }

    /// <summary>A new game on that difficulty with the start tutorial skipped: the town menu is up.</summary>
    void Town(int difficulty = 1)
    {
        NewGame(difficulty);
        Run("send UIManager/Tutorial actionCancel\nwait 1");
    }

    CharDataField Member()
    {
        var ch = new CharDataField();
        ch.createNewchar("blacksmith", false);
        ch.setMaxhp(100);
        ch.setHp(100);
        gm.playData.addTeamData(ch);
        return ch;
    }

    /// <summary>Offers that quest of the data, as nextTurn does, and redraws the town.</summary>
    void Offer(string id)
    {
        // The quest JSON is read from Resources and parsed on every call; First throws if no quest
        // has that id.
        var quests = LitJson.JsonMapper.ToObject<QuestData[]>((Resources.Load("Data/quest") as TextAsset).text);
        gm.playData.quest = quests.First(q => q.id == id);
        Run("send UIManager/MenuTown init");
    }

    [Fact]
    public void ConstructPutsALevelOneBuildingOnAnEmptyLot()
    {
        Town();
        int money = gm.playData.money;
        // Lot 0 is empty, so a tap opens the lot menu, where Button4 is the Market.
        Run("tap town/BuildImage/build0");
        Assert.Equal(0, X(ui.menuvancatlot));
        Assert.Contains("Button4/Name/TextName: Market", Screen("UIManager/MenuVancatlot"));

        Run("send UIManager/MenuVancatlot/ScrollView/Horizon/Button4 click\nsend UIManager/MenuVancatlot action\nwait 1");
        Assert.Equal("market", gm.playData.builddata[0].id);
        Assert.Equal(1, gm.playData.builddata[0].level);
        // Building the market costs 1500, and the lot's sprite switches to it.
        Assert.Equal(money - 1500, gm.playData.money);
        Assert.Equal("market", GameObject.Find("town/BuildImage/build0").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, X(ui.menutown));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RefusalsLeaveTheTownAsItWas()
    {
        Town();
        // Pressing build with nothing selected is refused.
        Run("tap town/BuildImage/build0\nsend UIManager/MenuVancatlot action");
        Assert.Contains("Choose a building first.", Alert());
        // 100 is below the market's 1500.
        gm.playData.money = 100;
        Run("wait 1\ntap\nsend UIManager/MenuVancatlot click market\nsend UIManager/MenuVancatlot action");
        Assert.Contains("Not enough money.", Alert());
        // 200 people on the house lot trigger the population check.
        gm.playData.builddata[12].people = 200;
        Run("wait 1\ntap\nsend UIManager/MenuVancatlot action");
        Assert.Contains("Not enough people for another building", Alert());
        // After three refusals, lot 0 is still empty.
        Assert.Equal("vancatlot", gm.playData.builddata[0].id);

        gm.playData.builddata[12].people = 600;
        gm.playData.money = 10000;
        // The guild on lot 5 levels to 2 for 5000 (10000 down to 5000); a second attempt in the
        // same season is refused.
        Run("wait 1\ntap\nsend UIManager/MenuVancatlot back\ntap town/BuildImage/build5\nsend UIManager/MenuBuild click rebuild\nwait 1");
        Run("tap town/BuildImage/build5\nsend UIManager/MenuBuild click rebuild");
        Assert.Contains("already worked on this season", Alert());
        Assert.Equal(2, gm.playData.builddata[5].level);
        Assert.Equal(5000, gm.playData.money);

        // The wall is at full hp, so repair is refused.
        Run("wait 1\ntap\nsend UIManager/MenuBuild back\ntap town/Wall\nsend UIManager/MenuBuild click repair");
        Assert.Contains("The wall needs no repair.", Alert());
        // 999 is one short of the wall's 1000 level-up cost, so the level and the money both stay
        // as they were.
        gm.playData.money = 999;
        Run("wait 1\ntap\nsend UIManager/MenuBuild click rebuild");
        Assert.Contains("Not enough money.", Alert());
        Assert.Equal(1, gm.playData.castledata.level);
        Assert.Equal(999, gm.playData.money);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void LevelUpPaysOnceAndALaboratoryGainsAPoint()
    {
        Town();
        // Lot 0 is replaced directly with a level 1 laboratory.
        gm.playData.builddata[0] = new TownBuildData { id = "laboratory", level = 1, isaction = true };
        int money = gm.playData.money;
        Run("tap town/BuildImage/build0");
        Assert.Contains("LV1 Laboratory", Screen("UIManager/MenuBuild"));
        Assert.Contains("Text1: 1 pt", Screen("UIManager/MenuBuild"));

        // Levelling it costs 5000 and raises the skill points from 1 to 2.
        Run("send UIManager/MenuBuild click rebuild\nwait 1");
        Assert.Equal(2, gm.playData.builddata[0].level);
        Assert.Equal(money - 5000, gm.playData.money);
        Assert.Equal(2, gm.playData.getSkillPowPoint());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheWallIsRebuiltAndRepaired()
    {
        Town();
        int money = gm.playData.money;
        // Level 2 sets the wall's max and current hp to 600 and costs 1000.
        Run("tap town/Wall\nsend UIManager/MenuBuild click rebuild\nwait 1");
        Assert.Equal(2, gm.playData.castledata.level);
        Assert.Equal(600, gm.playData.castledata.getMaxhp());
        Assert.Equal(600, gm.playData.castledata.getHp());
        Assert.Equal(money - 1000, gm.playData.money);

        // Repairing from 100 to 600 costs another 1000, so money ends 2000 below the start.
        gm.playData.castledata.setHp(100);
        Run("tap town/Wall\nsend UIManager/MenuBuild click repair");
        Assert.Equal(600, gm.playData.castledata.getHp());
        Assert.Equal(money - 2000, gm.playData.money);
        Assert.Contains("LV2 Castle Wall", Screen("UIManager/MenuBuild"));
        Assert.Contains("Text1: 600 / 600", Screen("UIManager/MenuBuild"));
        // The wall's menu lists four entries.
        Assert.Equal(4, GameObject.Find("UIManager/MenuBuild/ScrollView/Vertical").transform.childCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DemolitionEmptiesTheLotAndShrinksTheTeamToThePopulation()
    {
        Town();
        var ch = Member();
        // A max hp of 500 checks that demolition caps the member down to 100.
        ch.setMaxhp(500);
        // Cancelling keeps the house and leaves the building menu up.
        Run("tap town/BuildImage/build12\nsend UIManager/MenuBuild demolition\nwait 1\nsend UIManager/DialogDemolition cancel\nwait 1");
        Assert.Equal("house", gm.playData.builddata[12].id);
        Assert.Equal(0, X(ui.menubuild));

        // With the house gone, population falls to 100 and the member's max hp follows it.
        Run("send UIManager/MenuBuild demolition\nwait 1\nsend UIManager/DialogDemolition ok\nwait 1");
        Assert.Equal("vancatlot", gm.playData.builddata[12].id);
        Assert.Equal(100, gm.playData.getPopulation());
        Assert.Equal(100, ch.getMaxhp());
        Assert.Equal(0, X(ui.menutown));
        Assert.Empty(exceptions);
    }

    [Fact]
    public async Task DemolishingALaboratoryWithUnspentPointsEnds()
    {
        Town();
        gm.playData.builddata[0] = new TownBuildData { id = "laboratory", level = 2, isaction = true };
        var skill = new SkillLevelData { skillid = "TURN-HEALING", powerlv = 1 };
        gm.playData.skillleveldata.Add(skill.skillid, skill);
        // Run goes on a worker task and races a 20000 ms delay; WhenAny returns run only if it
        // finished first, so a hang fails the assertion instead of blocking.
        var run = Task.Run(() => Run("tap town/BuildImage/build0\nsend UIManager/MenuBuild demolition\nwait 1\nsend UIManager/DialogDemolition ok\nwait 1"));
        Assert.Same(run, await Task.WhenAny(run, Task.Delay(20000)));
        Assert.Equal("vancatlot", gm.playData.builddata[0].id);
        // The point spent on TURN-HEALING is taken back when the laboratory goes.
        Assert.Equal(0, skill.powerlv);
    }

    [Fact]
    public void ATapOnABuildingWithIncomeCollectsIt()
    {
        Town();
        gm.playData.money = 1000;
        // 700 of income shows an icon on lot 12 after the redraw.
        gm.playData.builddata[12].income = 700;
        Run("send UIManager/MenuTown init");
        Assert.True(GameObject.Find("town/BuildImage/build12").transform.FindChild("icon_income"));

        // One tap collects all of it (1000 becomes 1700), clears the icon and plays the effect
        // without opening the building menu.
        Run("tap town/BuildImage/build12");
        Assert.Equal(1700, gm.playData.money);
        Assert.Equal(0, gm.playData.builddata[12].income);
        Assert.True(GameObject.Find("town/effectIncome"));
        Assert.False(GameObject.Find("town/BuildImage/build12").transform.FindChild("icon_income"));
        Assert.Equal(480, X(ui.menubuild));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NextTurnPassesASeasonAndRunsTheReportChain()
    {
        Town();
        // 21 items exceed the depot, so nextTurn is refused and the turn stays at 1.
        for (int i = 0; i < 21; i++) gm.playData.addItem(gm.getFindItemData("WEP-NONE"));
        Run("send UIManager/MenuTown nextTurn");
        Assert.Contains("Too many items for the depot.", Alert());
        Assert.Equal(1, gm.playData.turn);

        gm.playData.depotdata.Clear();
        // Season 3 wraps to 0 (Spring) on the next turn.
        gm.playData.month = gm.playData.season = 3;
        gm.playData.builddata[0] = new TownBuildData { id = "market", level = 1 };
        gm.playData.builddata[1] = new TownBuildData { id = "farm", level = 1 };
        gm.playData.builddata[5].isaction = false;
        gm.playData.isrecruit = true;
        // The member's exp is set to the next threshold to force a level up, and its hp of 1 shows
        // healing; the old member sits one year below max age.
        var leveled = Member();
        leveled.exp = leveled.getNextExp();
        leveled.setHp(1);
        var old = Member();
        old.age = old.maxage - 1;
        Run("wait 1\ntap\nsend UIManager/MenuTown nextTurn\nwait 1");
        Assert.Equal(2, gm.playData.turn);
        Assert.Equal(0, gm.playData.season);
        // The raid countdown after this turn is 7.
        Assert.Equal(7, gm.playData.raidturn);
        Assert.True(gm.playData.builddata[0].income > 0);
        Assert.True(gm.playData.builddata[12].income > 0);
        // 600 people grow to between 602 and 604.
        Assert.InRange(gm.playData.builddata[12].people, 602, 604);
        Assert.True(gm.playData.builddata[5].isaction);
        Assert.False(gm.playData.isrecruit);
        Assert.True(leveled.getHp() > 1);
        Assert.Equal(old.maxage, old.age);
        Assert.NotEmpty(gm.playData.skillleveldata);
        Assert.Contains("DialogReport/Alert/Text: Population  +", Screen());
        // Each tap moves the chain on: the second report, then the level-up dialog, then the
        // retire dialog, and after the check the town menu.
        Run("tap UIManager/DialogReprot\nwait 1");
        Assert.Contains("DialogReport/Alert/Text", Screen());
        Assert.Contains("Spring", Screen("town"));

        Run("tap\nwait 1");
        Assert.Equal(0, X(ui.dialoglevelup));
        Run("tap\nwait 1");
        Assert.Equal(0, X(ui.dialogretire));
        Run("send UIManager/DialogRetire actionCheck\nwait 1");
        Assert.Equal(0, X(ui.menutown));
        Assert.Equal(2, leveled.level);
        Assert.True(gm.playData.retiredata.ContainsKey(old.id));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnIntrusionCostsPeopleOnDifficulty2AndItemsAboveDifficulty0()
    {
        Town(2);
        gm.playData.addItem(gm.getFindItemData("WEP-NONE"));
        var town = GameObject.Find("town").GetComponent<town>();
        // init is called directly with "battle", so the loss path runs without a raid. On
        // difficulty 2, people fall from 600 to 540–546 and the one item is lost.
        town.init("battle", 5);
        Assert.InRange(gm.playData.getPopulation(), 540, 546);
        Assert.Equal(0, gm.playData.getItemNum());
        Assert.Contains("Items lost  1", ui.dialogrepot.transform.Find("Alert/Text").GetComponent<Text>().text);

        // On difficulty 0 the same call costs no people and keeps the item.
        gm.playData.difficulty = 0;
        gm.playData.addItem(gm.getFindItemData("WEP-NONE"));
        int pop = gm.playData.getPopulation();
        town.init("battle", 5);
        Assert.True(gm.playData.getPopulation() >= pop);
        Assert.Equal(1, gm.playData.getItemNum());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ATeamQuestIsPostponedThenDoneForItsReward()
    {
        Town();
        var ch = Member();
        // The escort rewards +1 to capa[0] and 100 money.
        int str = ch.capa[0];
        Offer("QUEST-TEAM-ESCORT");
        Assert.True(GameObject.Find("town/Quest").activeSelf);
        Assert.Equal("civ4_down", GameObject.Find("town/Quest/civ").GetComponent<Animator>().state);
        Run("tap town/Quest\nwait 1");
        Assert.Contains("Texttitle: Merchant Escort", Screen("UIManager/MenuQuest"));
        // Cancel only postpones the quest: it stays offered and the town menu returns.
        Run("send UIManager/MenuQuest actionCancel\nwait 1");
        Assert.Equal(0, X(ui.menutown));
        Assert.NotNull(gm.playData.quest);

        gm.playData.money = 1000;
        Run("tap town/Quest\nwait 1\nsend UIManager/MenuQuest actionOk\nwait 1");
        Assert.Equal(0, X(ui.menuchar));
        // Choosing a member carries the quest out, pays the reward and clears it.
        Run("send UIManager/MenuChar click " + ch.id + "\nsend UIManager/MenuChar actionQuest\nwait 5");
        Assert.Contains("Merchant Escort", Screen("UIManager/MenuQuest"));
        Assert.Null(gm.playData.quest);
        Assert.Equal(1100, gm.playData.money);
        Assert.Equal(str + 1, ch.capa[0]);
        Run("send UIManager/MenuQuest actionCheck\nwait 1");
        Assert.Equal(480, X(ui.menuquest));
        Assert.Equal(0, X(ui.menutown));
        Assert.False(GameObject.Find("town/Quest").activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RecruitAndItemQuestsTakeTheirOwnPaths()
    {
        Town();
        Offer("QUEST-RECRUIT0");
        // The recruit quest adds its member at once and then opens the char menu on that member.
        Run("tap town/Quest\nwait 1\nsend UIManager/MenuQuest actionOk");
        Assert.Contains("joined your teams!", Alert());
        Assert.Equal(1, gm.playData.getTeamDataNum());
        Run("wait 1\ntap\nwait 1");
        Assert.Equal(0, X(ui.menuchar));
        Assert.Equal(gm.playData.getTeamData().Keys.First(), gm.selectcharid);

        // The old member is moved into retiredata and set as returnteam; three more members make
        // four in the team.
        var old = Member();
        gm.playData.delTeamData(old.id);
        gm.playData.addRetireTeamData(old);
        gm.playData.returnteam = old;
        for (int i = 0; i < 3; i++) Member();
        Offer("QUEST-RECRUIT1");
        Run("tap town/Quest\nwait 1\nsend UIManager/MenuQuest actionOk");
        // With four members the offer is refused; after one is removed, the retired member
        // rejoins, and the team is back at four.
        Assert.Contains("cannot hold more teams", Alert());
        gm.playData.delTeamData(gm.playData.getTeamData().Keys.Last());
        Run("wait 1\ntap\nsend UIManager/MenuQuest actionOk");
        Assert.Contains(old.getName() + " joined your teams!", Alert());
        Assert.Empty(gm.playData.retiredata);
        Assert.Equal(4, gm.playData.getTeamDataNum());

        // The item quest goes through the item menu: the chosen sword gains pow 1 and the quest
        // clears.
        string bag = gm.playData.addItem(gm.getFindItemData("WEP-SWORD"));
        Offer("QUEST-ITEMPOWERUP");
        Run("wait 1\ntap\nwait 1\nsend UIManager/MenuChar back\ntap town/Quest\nwait 1\nsend UIManager/MenuQuest actionOk\nwait 1");
        Assert.Equal(0, X(ui.menuitem));
        Run("send UIManager/MenuItem click " + bag + "\nsend UIManager/MenuItem actionQuest\nwait 5");
        Assert.Contains("Short Sword is now +1.", Screen("UIManager/MenuQuest"));
        Assert.Equal(1, gm.playData.getFindDepotData(bag).pow);
        Assert.Null(gm.playData.quest);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheStartTutorialStepsOnTapsAndEachBuildingExplainsItselfOnce()
    {
        NewGame();
        Assert.Contains("Welcome, lord!", Screen("UIManager/Tutorial"));
        // OK, then a tap, moves the start tutorial to step 2.
        Run("send UIManager/Tutorial actionOk\nwait 1\ntap");
        Assert.Equal(2, gm.playData.tutorial);
        Assert.Contains("This is your town.", Screen("UIManager/Tutorial"));
        Run("tap\ntap");
        Assert.Contains("Tap an empty lot", Screen("UIManager/Tutorial"));
        Run("tap\nwait 1");
        Assert.Equal(2, gm.playData.tutorial_town);
        Assert.False(gm.istutorial);

        // The first tap on an empty lot starts the lot tutorial, and leaving it sets
        // tutorial_vancatlot to 2.
        Run("tap town/BuildImage/build0\nwait 1");
        Assert.Contains("Pick a building from the list", Screen("UIManager/Tutorial"));
        Run("tap\ntap\ntap\ntap\nwait 1\nsend UIManager/MenuVancatlot back\nwait 1");
        Assert.Equal(2, gm.playData.tutorial_vancatlot);
        Assert.Contains("Your first building stands.", Screen("UIManager/Tutorial"));

        Run("tap\ntap\ntap\nwait 1\ntap town/BuildImage/build5\nwait 1");
        Assert.Contains("This is the Guild.", Screen("UIManager/Tutorial"));
        // After its explanation, a second visit to the guild shows no tutorial.
        Run("tap\ntap\ntap\ntap\ntap\nwait 1\nsend UIManager/MenuBuild back\ntap town/BuildImage/build5\nwait 1");
        Assert.Equal(2, gm.playData.tutorial_guild);
        Assert.Equal(480, X(ui.tutorial));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheReviewPromptAtFame15And35GivesAnOrbOnOk()
    {
        Town();
        // Fame 15 brings up the prompt; cancelling sets review to 1 and gives no item.
        gm.playData.fame = 15;
        Run("send UIManager/MenuTown init\nwait 1");
        Assert.Contains("Enjoying the game?", Screen("UIManager/Tutorial"));
        Run("send UIManager/Tutorial actionCancel\nwait 1");
        Assert.Equal(1, gm.systemData.review);
        Assert.Equal(0, gm.playData.getItemNum());

        gm.playData.fame = 35;
        // Console output is captured in a StringWriter to catch the OpenURL line, then sent back
        // to the standard output.
        var console = new StringWriter();
        Console.SetOut(console);
        Run("send UIManager/MenuTown init\nwait 1\nsend UIManager/Tutorial actionOk\nwait 1");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("OpenURL: http", console.ToString());
        // OK gives exactly one ORB-BLASTBOLT2, and review -1 is saved to systemdata.
        Assert.Equal("ORB-BLASTBOLT2", gm.playData.getDepotData().Values.Single().id);
        Assert.Equal(-1, gm.systemData.review);
        Assert.Contains("\"review\":-1", PlayerPrefs.GetString("systemdata"));
        Assert.Equal(480, X(ui.tutorial));
        Assert.Empty(exceptions);
    }
}
