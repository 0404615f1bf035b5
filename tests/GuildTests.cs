/*
 * Plays the guild and the buildings tied to it through the scripted UI, and checks both the screen
 * text and the play data behind it. Each test starts a new game with OpenGuild and builds a team
 * with Hire. The training and hospital tests then place a new building on lot build0 with
 * OpenNewBuilding. The helpers leave the guild menu open, so their calls can be chained. Each
 * script sent to Run names UI objects and actions, with waits between steps that must settle
 * first, and every test ends by checking that no exception was recorded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildTests : GameTest
{
    /// <summary>A new game with the tutorial skipped, the guild (build5) open.</summary>
    void OpenGuild()
    {
        NewGame();
        // The tutorial is cancelled before build5 is tapped, so the guild menu is reached with no
        // tutorial step in the way.
        Run("send UIManager/Tutorial actionCancel\nwait 1\ntap town/BuildImage/build5");
    }

    /// <summary>From the guild: pays the fee, picks the first candidate of that job and hires it; back at the guild.</summary>
    void Hire(string job = "blacksmith")
    {
        // The first recruit click pays the fee and fills the candidates, and the wait of 3 comes
        // before a job is chosen. The tap closes the joined-your-teams alert, and the final back
        // returns from the job list to the guild. A later call pays nothing and hires the next
        // first candidate of the job, so two calls give two teams.
        Run("send UIManager/MenuBuild click recruit\nwait 3\n" +
            "send UIManager/MenuJob click " + job + "\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\n" +
            "send UIManager/MenuChar actionAdopt\nwait 1\ntap\nwait 1\n" +
            "send UIManager/MenuJob back");
    }

    /// <summary>From the guild: back to the town, a level 1 building of that id on the lot build0 (as menuvancatlot makes it), its menu open.</summary>
    void OpenNewBuilding(string id)
    {
        // Lot build0 is tapped twice. The first tap opens MenuVancatlot to place the building
        // chosen by id, and the second tap, after the wait, opens that building's own menu.
        Run("send UIManager/MenuBuild back\nwait 1\ntap town/BuildImage/build0\n" +
            "send UIManager/MenuVancatlot click " + id + "\nsend UIManager/MenuVancatlot action\nwait 1\n" +
            "tap town/BuildImage/build0\nwait 1");
    }

    /// <summary>
    /// Text of the alert dialog. Tests read it right after an action and send a tap to close it
    /// before the next step.
    /// </summary>
    string Alert { get { return Screen("UIManager/DialogAlert"); } }

    [Fact]
    public void RecruitPaysOnceListsTheSchoolJobsAndHires()
    {
        OpenGuild();
        int money = gm.playData.money;
        // After this click, 500 G is gone, isrecruit is set and four candidates exist, two for
        // each school job.
        Run("send UIManager/MenuBuild click recruit\nwait 3");

        Assert.Equal(money - 500, gm.playData.money);
        Assert.True(gm.playData.isrecruit);
        // floor(sqrt(600) * 0.1) = 2 candidates for each of the school's 2 jobs
        Assert.Equal(4, gm.playData.getRecruitCharNum());
        Assert.Equal(2, gm.playData.getRecruitData().Values.Count(c => c.job == "blacksmith"));
        string jobs = Screen("UIManager/MenuJob");
        Assert.Contains("Blacksmith", jobs);
        Assert.Contains("Doctor", jobs);

        Run("send UIManager/MenuJob click blacksmith\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1");
        // gm.selectcharid holds the candidate picked by the Button0 click, so its name is what
        // MenuChar must show.
        string name = gm.playData.getFindRecruitCharData(gm.selectcharid).getName();
        Assert.Contains("TextName: " + name, Screen("UIManager/MenuChar"));
        Run("send UIManager/MenuChar actionAdopt\nwait 1");

        // Adopting turns the candidate into the only team member, with 100 max HP. It leaves one
        // candidate fewer, and the alert names it.
        var member = Assert.Single(gm.playData.getTeamData().Values);
        Assert.Equal(name, member.getName());
        Assert.Equal(100, member.getMaxhp());
        Assert.Equal(3, gm.playData.getRecruitCharNum());
        Assert.Contains(name + " joined your teams!", Alert);

        // A second recruit click, with isrecruit already set, charges nothing and does not refill
        // the list: the money and the count of 3 stay as they were.
        Run("tap\nwait 1\nsend UIManager/MenuJob back\nsend UIManager/MenuBuild click recruit\nwait 1");
        Assert.Equal(money - 500, gm.playData.money);
        Assert.Equal(3, gm.playData.getRecruitCharNum());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CheckTeamShowsStatsSkillsAndIcons()
    {
        OpenGuild();
        Hire();
        var member = gm.playData.getTeamData().Values.First();
        // Setting statusdown[2], capa[0] and capa[2] by hand gives the info panel a known status
        // icon and the str 7 and itl 12 that the attack note below relies on.
        member.statusdown[2] = 1;
        member.capa[0] = 7;
        member.capa[2] = 12;
        Run("send UIManager/MenuBuild click checkteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1");

        string info = Screen("UIManager/MenuChar/Info");
        Assert.Contains("TextName: " + member.getName(), info);
        Assert.Contains("TextStr: " + member.getStr(0), info);
        Assert.Contains("TextAt: 9-17", info);    // bare hands 2-5, str 7, itl 12
        Assert.Contains("TextHp: 100 / 100", info);
        // The first special icon belongs to the lowest index whose special value is non-zero, so
        // the expected buttonid is built from that index.
        int special = System.Array.FindIndex(member.special, s => s != 0);
        var icon = GameObject.Find("UIManager/MenuChar/Info/Special/ImageSpecial0").GetComponent<button>();
        Assert.Equal("special" + special, icon.buttonid);
        Assert.Equal("statusdown2", GameObject.Find("UIManager/MenuChar/Info/Status/ImageStatus0").GetComponent<button>().buttonid);

        // clickimage on an icon opens the alert with element 0 of that table row's name, and for a
        // special also its text.
        Run("send UIManager/MenuChar/Info/Status/ImageStatus0 clickimage\nwait 1");
        Assert.Contains(new StatusdownDataTable().field[2].name[0], Alert);
        Run("tap\nwait 1\nsend UIManager/MenuChar/Info/Special/ImageSpecial0 clickimage\nwait 1");
        var row = new SpecialDataTable().field[special];
        Assert.Contains(row.name[0], Alert);
        Assert.Contains(row.text[0], Alert);

        // The skill menu reached from the member lists SKILL-DOUBLESLASH for this blacksmith, and
        // its info panel is checked by name.
        Run("tap\nwait 1\nsend UIManager/MenuChar actionSkill\nwait 1\n" +
            "send UIManager/MenuSkill/ScrollView/Vertical/Button_SKILL-DOUBLESLASH click\nwait 1");
        Assert.Contains("Info/TextName: Double Slash", Screen("UIManager/MenuSkill"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MemberSlotsMoveByHundreds()
    {
        OpenGuild();
        Hire();
        // Each actionIncrease adds 100 max HP, so 100 becomes 200 and then 300. Current HP follows
        // to 300, and the population line shows 300 of 600 in use.
        Run("send UIManager/MenuBuild click memberteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1\n" +
            "send UIManager/MenuChar actionIncrease\nsend UIManager/MenuChar actionIncrease\nwait 1");

        var member = gm.playData.getTeamData().Values.First();
        Assert.Equal(300, member.getMaxhp());
        Assert.Equal(300, member.getHp());
        Assert.Contains("TextPop: 300 / 600", Screen("UIManager/MenuChar"));
        Assert.Contains("hp: 300 / 300", Screen("UIManager/MenuChar/ScrollView"));

        // One decrease takes back 100, so 300 falls to 200 and the population in use falls with
        // it.
        Run("send UIManager/MenuChar actionDecrease\nwait 1");
        Assert.Equal(200, member.getMaxhp());
        Assert.Contains("TextPop: 200 / 600", Screen("UIManager/MenuChar"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RetireAsksAndDisbandsOrKeeps()
    {
        OpenGuild();
        Hire();
        Hire();
        // enroll is set to 5 on every member, which passes the five-years-of-service check that
        // MemberRetireAndCureRefusals shows refusing.
        foreach (var c in gm.playData.getTeamData().Values) c.enroll = 5;
        gm.playData.addItem(gm.getFindItemData("WEP-SWORD"));
        // The sword is tied to member "0" from both sides, in its equipment slot and in the depot
        // item's equiper, so disbanding can be seen to clear the item's side.
        var member = gm.playData.getFindTeamData("0");
        member.equipment[0] = "0";
        gm.playData.getFindDepotData("0").equiper = "0";
        // actionCancel sent straight after actionRetire, with no wait between, leaves the check
        // dialog open: after the wait it sits at x 0 with full y scale.
        Run("send UIManager/MenuBuild click retireteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1\n" +
            "send UIManager/MenuChar actionRetire\nsend UIManager/DialogRetireCheck actionCancel\nwait 1");
        Assert.Equal(0, ui.dialogretirecheck.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(1, ui.dialogretirecheck.GetComponent<RectTransform>().localScale.y);

        // A cancel sent once the dialog is open moves it back to x 480 and removes nobody.
        Run("send UIManager/DialogRetireCheck actionCancel\nwait 1");
        Assert.Equal(480, ui.dialogretirecheck.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(2, gm.playData.getTeamDataNum());

        // After the two disbands, team "0" is gone and one team is left. The sword's equiper is
        // back to "-1" and the dialog is at x 480 again.
        Run("send UIManager/MenuChar actionRetire\nwait 1\nsend UIManager/DialogRetireCheck actionDisband\nsend UIManager/DialogRetireCheck actionDisband\nwait 1");
        Assert.Null(gm.playData.getFindTeamData("0"));
        Assert.Equal(1, gm.playData.getTeamDataNum());
        Assert.Equal("-1", gm.playData.getFindDepotData("0").equiper);
        Assert.Equal(480, ui.dialogretirecheck.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.DoesNotContain(member.getName(), Screen("UIManager/MenuChar"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void EquipSwapsItemsAndDisarmFreesThem()
    {
        OpenGuild();
        Hire();
        // addItem returns the new depot entry's bag id. That id names its list button and is what
        // equipment slots and equiper fields store.
        string sword = gm.playData.addItem(gm.getFindItemData("WEP-SWORD"));
        string axe = gm.playData.addItem(gm.getFindItemData("WEP-AXE"));
        string shield = gm.playData.addItem(gm.getFindItemData("SHIELD-BUCKLER"));
        var member = gm.playData.getTeamData().Values.First();
        Run("send UIManager/MenuBuild click equipteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1\n" +
            "send UIManager/MenuChar actionEquipment\nwait 1");
        // before is taken while the member is bare handed, so its attack line differs from the one
        // after the sword is worn.
        string before = Screen("UIManager/MenuEquip/Info");
        Assert.Contains("TextEquipName0: Bare Hands", before);

        // Equipping the sword, switching to shields and equipping the buckler puts the two bag ids
        // in slots 0 and 1. Each depot item's equiper then holds the member's id.
        Run("send UIManager/MenuEquip/ScrollView/Vertical/Button_" + sword + " click\nsend UIManager/MenuEquip actionEquipment\n" +
            "send UIManager/MenuEquip actionShields\nwait 1\n" +
            "send UIManager/MenuEquip/ScrollView/Vertical/Button_" + shield + " click\nsend UIManager/MenuEquip actionEquipment\nwait 1");
        Assert.Equal(new[] { sword, shield }, member.equipment.Take(2));
        Assert.Equal(member.id, gm.playData.getFindDepotData(sword).equiper);
        string after = Screen("UIManager/MenuEquip/Info");
        Assert.Contains("TextEquipName0: " + gm.getFindItemData("WEP-SWORD").name[0], after);
        Assert.Contains("TextAt: " + member.getAt1(0) + "-" + member.getAt2(0), after);
        Assert.DoesNotContain("TextAt: " + member.getAt1(0) + "-", before);

        // the two-handed axe takes off the sword and the shield; the shield then takes off the axe
        Run("send UIManager/MenuEquip actionWeapons\nwait 1\n" +
            "send UIManager/MenuEquip/ScrollView/Vertical/Button_" + axe + " click\nsend UIManager/MenuEquip actionEquipment\nwait 1");
        // Empty slots hold the NONE item ids rather than bag ids, and each item taken off gets
        // equiper "-1".
        Assert.Equal(new[] { axe, "SHIELD-NONE" }, member.equipment.Take(2));
        Assert.Equal("-1", gm.playData.getFindDepotData(sword).equiper);
        Assert.Equal("-1", gm.playData.getFindDepotData(shield).equiper);
        Run("send UIManager/MenuEquip actionShields\nwait 1\n" +
            "send UIManager/MenuEquip/ScrollView/Vertical/Button_" + shield + " click\nsend UIManager/MenuEquip actionEquipment\nwait 1");
        Assert.Equal(new[] { "WEP-NONE", shield }, member.equipment.Take(2));
        Assert.Equal("-1", gm.playData.getFindDepotData(axe).equiper);

        // disarm resets all four slots to their NONE ids and frees every worn item.
        Run("send UIManager/MenuEquip disarm\nwait 1");
        Assert.Equal(new[] { "WEP-NONE", "SHIELD-NONE", "ARMOR-NONE", "RING-NONE" }, member.equipment);
        Assert.Equal("-1", gm.playData.getFindDepotData(shield).equiper);
        Assert.Contains("TextEquipName1: " + gm.getFindItemData("SHIELD-NONE").name[0], Screen("UIManager/MenuEquip/Info"));

        // a category chosen while the weapons are still being listed lists only its own items
        Run("send UIManager/MenuEquip actionWeapons\nsend UIManager/MenuEquip actionShields\nwait 1");
        // The list children are read in order: SHIELD-NONE first, then the single shield in the
        // depot.
        var list = GameObject.Find("UIManager/MenuEquip/ScrollView/Vertical").transform.Cast<Transform>();
        Assert.Equal(new[] { "Button_SHIELD-NONE", "Button_" + shield }, list.Select(t => t.name));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TrainingPaysAndShowsEachLevelUp()
    {
        OpenGuild();
        Hire();
        Hire();
        OpenNewBuilding("training");
        // A level 1 training building shows 1 pt. trainingnum is then set to 2 so both members can
        // train in one go.
        Assert.Contains("Text1: 1 pt", Screen("UIManager/MenuBuild/Info"));
        gm.playData.trainingnum = 2;
        int money = gm.playData.money;
        var team = gm.playData.getTeamData().Values.ToArray();
        int str = team[1].capa[0];
        // Both members are selected before the panel shows the cost of 1000 G for the pair.
        Run("send UIManager/MenuBuild click training\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button1 click\nwait 1");
        Assert.Contains("Cost/Text: 1000 G", Screen("UIManager/MenuChar/PanelTraining"));

        // Training takes 1000 G and uses both points, 2 down to 0. It then shows one level-up
        // dialog per member in team order, each closed by a tap.
        Run("send UIManager/MenuChar actionTraining\nwait 1");
        Assert.Equal(money - 1000, gm.playData.money);
        Assert.Equal(0, gm.playData.trainingnum);
        string first = Screen("UIManager/DialogLevelup");
        Assert.Contains("TextName: " + team[0].getName(), first);
        Assert.Contains("TextLevel2: 2", first);
        Assert.Contains("New skill learned!", first);
        Run("tap\nwait 1");
        Assert.Contains("TextName: " + team[1].getName(), Screen("UIManager/DialogLevelup"));
        Run("tap\nwait 1");

        // After the last tap the dialog is back at x 480 and both members are level 2. team[1]'s
        // capa[0] has risen, and the list shows Lv: 2.
        Assert.Equal(480, ui.dialoglevelup.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.All(team, c => Assert.Equal(2, c.level));
        Assert.True(team[1].capa[0] > str);
        Assert.Contains("Lv: 2", Screen("UIManager/MenuChar/ScrollView"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void HospitalCuresOneOrAllAtHome()
    {
        OpenGuild();
        Hire();
        Hire();
        Hire("doctor");
        OpenNewBuilding("hospital");
        var team = gm.playData.getTeamData().Values.ToArray();
        // All three members are set to 40 HP. team[2] gets dungeonstatus 0, and the all-cure below
        // leaves it out.
        foreach (var c in team) c.setHp(40);
        team[2].dungeonstatus = 0;
        int money = gm.playData.money;
        Run("send UIManager/MenuBuild click cure\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nwait 1");
        // Curing one member at 40 of 100 HP costs 180 G, which is 3 G for each of the 60 missing
        // HP.
        Assert.Contains("TextSortie: Cost 180 G", Screen("UIManager/MenuChar/Info"));

        Run("send UIManager/MenuChar actionCure\nwait 1");
        Assert.Equal(money - 180, gm.playData.money);
        Assert.Equal(100, team[0].getHp());
        Assert.Contains("hp: 100 / 100", Screen("UIManager/MenuChar/ScrollView/Vertical/Button0"));

        Run("send UIManager/MenuChar back\nwait 1");
        // Once team[0] is cured, the all-cure cost is 180. Only team[1] still counts, since
        // team[0] is full and team[2] has dungeonstatus 0.
        Assert.Equal(180, gm.playData.getAllCureCost());
        Run("send UIManager/MenuBuild click allcure\nwait 1");
        // The all-cure takes that 180, for 360 G in all. It heals team[1] while team[2] stays at
        // 40.
        Assert.Equal(money - 360, gm.playData.money);
        Assert.Equal(100, team[1].getHp());
        Assert.Equal(40, team[2].getHp());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void LaboratorySpendsAndReturnsPointsAndSchoolListsItsJobs()
    {
        OpenGuild();
        Hire();
        // Building ids and levels are written straight into builddata, and the lot is tapped again
        // so the menus read the new values.
        gm.playData.builddata[0].id = "laboratory";
        gm.playData.builddata[0].level = 2;
        gm.playData.builddata[1].id = "school";
        gm.playData.builddata[1].level = 1;
        Run("send UIManager/MenuBuild back\nwait 1\ntap town/BuildImage/build0\nwait 1");
        // A level 2 laboratory gives 2 research points.
        Assert.Contains("Text1: 2 pt", Screen("UIManager/MenuBuild/Info"));

        // actionUp with no skill chosen only raises an alert.
        Run("send UIManager/MenuBuild click research\nwait 1\nsend UIManager/MenuSkill actionUp\nwait 1");
        Assert.Contains("Choose a skill first.", Alert);
        Run("tap\nwait 1\n" +
            "send UIManager/MenuSkill/ScrollView/Vertical/Button_SKILL-DOUBLESLASH click\n" +
            "send UIManager/MenuSkill actionUp\nsend UIManager/MenuSkill actionUp\nwait 1");
        // Two ups after choosing Double Slash spend both points: powerlv becomes 2, the points
        // become 0, and the button reads + 2.
        Assert.Equal(2, gm.playData.getFindSkillLevelData("SKILL-DOUBLESLASH").powerlv);
        Assert.Equal(0, gm.playData.getSkillPowPoint());
        Assert.Contains("TextButton: Double Slash + 2", Screen("UIManager/MenuSkill"));

        // actionDown gives one point back, and leaving the skill menu refreshes the building info
        // to 1 pt.
        Run("send UIManager/MenuSkill actionDown\nwait 1\nsend UIManager/MenuSkill back\nwait 1");
        Assert.Equal(1, gm.playData.getFindSkillLevelData("SKILL-DOUBLESLASH").powerlv);
        Assert.Contains("Text1: 1 pt", Screen("UIManager/MenuBuild/Info"));

        Run("send UIManager/MenuBuild back\nwait 1\ntap town/BuildImage/build1\nwait 1");
        string school = Screen("UIManager/MenuBuild");
        // A level 1 school shows 3 and lists the first three jobs of getSchoolJob by name.
        Assert.Contains("Info/Text1: 3", school);
        var jobs = gm.playData.getSchoolJob();
        for (int i = 0; i < 3; i++) Assert.Contains("PanelSchool/job" + i + ": " + jobs[i].name[0], school);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RecruitRefusalsForMoneyPopulationNoCandidateAndLimits()
    {
        OpenGuild();
        int money = gm.playData.money;
        // 499 G is one short of the 500 G fee.
        gm.playData.money = 499;
        Run("send UIManager/MenuBuild click recruit\nwait 1");
        Assert.Contains("Not enough money.", Alert);
        gm.playData.money = money;
        // builddata[12].people is the count the recruit check reads. At 99 the recruit is refused,
        // and neither the fee nor the flag changes.
        gm.playData.builddata[12].people = 99;
        Run("tap\nwait 1\nsend UIManager/MenuBuild click recruit\nwait 1");
        Assert.Contains("You need 100 people to recruit.", Alert);
        Assert.False(gm.playData.isrecruit);
        Assert.Equal(money, gm.playData.money);

        // 100 people: one candidate a job, and no room for a second team
        gm.playData.builddata[12].people = 100;
        // With 100 people, floor(sqrt(100) * 0.1) = 1. Hire therefore takes the only blacksmith,
        // and the job list then refuses blacksmith.
        Run("tap\nwait 1");
        Hire();
        Run("send UIManager/MenuBuild click recruit\nwait 1\nsend UIManager/MenuJob click blacksmith\nwait 1");
        Assert.Contains("Nobody with this job is looking for work.", Alert);
        // The doctor candidate is picked, but adopting it as a second team is refused for lack of
        // people.
        Run("tap\nwait 1\nsend UIManager/MenuJob click doctor\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nsend UIManager/MenuChar actionAdopt\nwait 1");
        Assert.Contains("Not enough people for another team.", Alert);

        // At 1000 people the population is no longer the limit. Three clones bring the teams to
        // four, the cap for this guild, so adopting is refused and the doctor candidate stays.
        gm.playData.builddata[12].people = 1000;
        var member = gm.playData.getTeamData().Values.First();
        for (int i = 0; i < 3; i++) gm.playData.addTeamData(member.clone());
        Run("tap\nwait 1\nsend UIManager/MenuChar actionAdopt\nwait 1");
        Assert.Contains("The guild cannot hold more teams. Upgrade it.", Alert);
        Assert.Equal(4, gm.playData.getTeamDataNum());
        Assert.Equal(1, gm.playData.getRecruitCharNum());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MemberRetireAndCureRefusals()
    {
        OpenGuild();
        Hire();
        var member = gm.playData.getTeamData().Values.First();
        // actionDecrease at 100 max HP leaves it at 100.
        Run("send UIManager/MenuBuild click memberteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nsend UIManager/MenuChar actionDecrease\nwait 1");
        Assert.Equal(100, member.getMaxhp());
        // 199 people are too few for another 100 HP step, so the increase leaves max HP at 100.
        gm.playData.builddata[12].people = 199;
        Run("send UIManager/MenuChar actionIncrease\nwait 1");
        Assert.Equal(100, member.getMaxhp());
        gm.playData.builddata[12].people = 600;
        // With 600 people, the only block is HP one short of full, which gives the heal-first
        // alert.
        member.setHp(99);
        Run("send UIManager/MenuChar actionIncrease\nwait 1");
        Assert.Contains("Heal the team fully before changing its size.", Alert);
        Assert.Equal(100, member.getMaxhp());

        // This member's enroll was never raised, so retiring is refused and the check dialog stays
        // at x 480.
        Run("tap\nwait 1\nsend UIManager/MenuChar back\nwait 1\nsend UIManager/MenuBuild click retireteam\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nsend UIManager/MenuChar actionRetire\nwait 1");
        Assert.Contains("Only members with 5 years of service can retire.", Alert);
        Assert.Equal(480, ui.dialogretirecheck.GetComponent<RectTransform>().anchoredPosition.x);

        Run("tap\nwait 1\nsend UIManager/MenuChar back\nwait 1");
        OpenNewBuilding("hospital");
        // With 2 G, even curing 1 missing HP, 3 G at the rate in HospitalCuresOneOrAllAtHome, is
        // refused, as is the all-cure. HP and money stay as they were.
        gm.playData.money = 2;
        Run("send UIManager/MenuBuild click allcure\nwait 1");
        Assert.Contains("Not enough money.", Alert);
        Run("tap\nwait 1\nsend UIManager/MenuBuild click cure\nwait 1\n" +
            "send UIManager/MenuChar/ScrollView/Vertical/Button0 click\nsend UIManager/MenuChar actionCure\nwait 1");
        Assert.Contains("Not enough money.", Alert);
        Assert.Equal(99, member.getHp());
        Assert.Equal(2, gm.playData.money);
        Assert.Empty(exceptions);
    }
}
