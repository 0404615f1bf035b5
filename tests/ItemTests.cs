/*
 * Plays the shop, depot, factory and guild item menus through the scripted UI, and checks the
 * depot, money and equipment behind them. Open puts the building under test straight onto lot 0 at
 * a chosen level, adds fresh members of the given jobs and opens its menu. Add fills the depot and
 * returns the bag id that names the item's list button. The refusal tests also check that money,
 * items and equipment are unchanged after a refused action.
 */
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    /// <summary>A new game with the tutorial declined, that building on lot 0 and members of these jobs; opens its menu.</summary>
    void Open(string building, int level, params string[] jobs)
    {
        // The tutorial is cancelled before builddata is changed, and the lot is tapped only
        // afterwards, so the menu opens as the chosen building at the chosen level.
        NewGame();
        Run("send UIManager/Tutorial actionCancel\nwait 1");
        gm.playData.builddata[0].id = building;
        gm.playData.builddata[0].level = level;
        foreach (var job in jobs)
        {
            // Members are made with createNewchar and added directly, with no recruiting. The
            // first one is team "0", the id later tests use as an equiper.
            var member = new CharDataField();
            member.createNewchar(job, false);
            gm.playData.addTeamData(member);
        }
        Run("tap town/BuildImage/build0\nwait 1");
    }

    /// <summary>Puts that item in the depot, with those orbs set, and gives its bag id.</summary>
    string Add(string id, params string[] orbs)
    {
        // In a new game bag ids count up from "0", so tests can name later entries directly, as
        // Item("1") does.
        string bag = gm.playData.addItem(gm.getFindItemData(id));
        foreach (var orb in orbs) Item(bag).setOrb(orb);
        return bag;
    }

    ItemDataField Item(string bag) { return gm.playData.getFindDepotData(bag); }

    string Menu { get { return Screen("UIManager/MenuItem"); } }

    string Alert { get { return Screen("UIManager/DialogAlert"); } }

    [Fact]
    public void BuyEquipmentListsByJobShopLevelAndCategoryThenEquipsOrKeeps()
    {
        Open("shop", 3, "blacksmith", "doctor");
        int money = gm.playData.money;
        // With member 0 as leader, weapons are listed first and filtered by job and shop level:
        // the axe is there, but the bow and every shield are not.
        Run("send UIManager/MenuBuild click buyequip\nwait 1\nsend UIManager/MenuChar click 0\nsend UIManager/MenuChar actionBuy");
        Assert.Contains("Button_WEP-AXE/", Menu);
        Assert.DoesNotContain("Button_WEP-BOW/", Menu);
        Assert.DoesNotContain("SHIELD", Menu);
        Run("send UIManager/MenuItem actionShields");
        Assert.Contains("Button_SHIELD-BUCKLER/", Menu);
        Assert.DoesNotContain("Button_SHIELD-BOOK1/", Menu);
        Assert.DoesNotContain("WEP", Menu);

        // Buying asks whether to equip. Cancel still keeps the bought buckler, unworn, so after
        // the second purchase with OK there are two bucklers for 160 G, 80 each. Only bag "1" is
        // worn by member "0".
        Run("send UIManager/MenuItem click SHIELD-BUCKLER\nsend UIManager/MenuItem actionBuy\nwait 1");
        Assert.Contains("Equip Buckler?", Screen("UIManager/DialogEquipCheck"));
        Run("send UIManager/DialogEquipCheck actionCancel\nwait 1\nsend UIManager/MenuItem actionBuy\nwait 1\nsend UIManager/DialogEquipCheck actionOk\nwait 1");
        Assert.Equal(money - 160, gm.playData.money);
        Assert.Equal("-1", Item("0").equiper);
        Assert.Equal("0", Item("1").equiper);
        Assert.Equal("1", gm.playData.getFindTeamData("0").equipment[1]);
        Assert.Contains("In stock 2", Menu);

        // With the doctor as leader, the shield list includes SHIELD-BOOK1, which the blacksmith
        // did not see.
        Run("send UIManager/MenuItem back\nwait 1\nsend UIManager/MenuChar click 1\nsend UIManager/MenuChar actionBuy");
        Assert.Contains("Button_SHIELD-BOOK1/", Menu);

        // the free shop lifts the shop level and job limits, not the category
        gm.isFreeshop = true;
        Run("send UIManager/MenuItem actionRings");
        Assert.Contains("Button_RING-GUARD/", Menu);
        Assert.DoesNotContain("Button_WEP", Menu);
        Assert.DoesNotContain("Button_ITEM", Menu);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ShopRefusesBuyingWithoutLeaderItemMoneyOrRoomAndSellingNothing()
    {
        Open("shop", 1, "blacksmith");
        // With no leader picked, the buy button only raises an alert.
        Run("send UIManager/MenuBuild click buyequip\nwait 1\nsend UIManager/MenuChar actionBuy");
        Assert.Contains("Choose a team leader first.", Alert);
        Run("send UIManager/MenuChar click 0\nsend UIManager/MenuChar actionBuy\nsend UIManager/MenuItem actionBuy");
        Assert.Contains("Choose an item first.", Alert);
        // 99 G is refused for the dagger. At 100 G the next refusal comes from the depot full of
        // 20 items instead.
        gm.playData.money = 99;
        Run("send UIManager/MenuItem click WEP-DAGGER\nsend UIManager/MenuItem actionBuy");
        Assert.Contains("Not enough money.", Alert);
        gm.playData.money = 100;
        for (int i = 0; i < 20; i++) Add("ITEM-POTION");
        Run("send UIManager/MenuItem actionBuy");
        Assert.Contains("The depot is full.", Alert);
        Assert.Equal(100, gm.playData.money);
        Assert.Equal(20, gm.playData.getItemNum());

        // Selling with nothing chosen is refused, and the 20 items stay.
        Run("send UIManager/MenuItem back\nwait 1\nsend UIManager/MenuChar back\nwait 1\nsend UIManager/MenuBuild click sell\nsend UIManager/MenuItem actionSell");
        Assert.Contains("Choose an item first.", Alert);
        Assert.Equal(20, gm.playData.getItemNum());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void BuyItemListsConsumablesWithinShopLevelAndStoresThem()
    {
        // A level 1 shop with no members: buyitem opens without a leader and lists consumables
        // within the shop level.
        Open("shop", 1);
        int money = gm.playData.money;
        Run("send UIManager/MenuBuild click buyitem\nwait 1");
        Assert.Contains("Button_ITEM-POTION/", Menu);
        Assert.DoesNotContain("Button_ITEM-ANTIDOTE/", Menu);
        Assert.DoesNotContain("WEP", Menu);
        // A potion costs 50 G, lands in bag "0" and is counted on the stock line.
        Run("send UIManager/MenuItem click ITEM-POTION\nsend UIManager/MenuItem actionBuy\nwait 1");
        Assert.Equal(money - 50, gm.playData.money);
        Assert.Equal("ITEM-POTION", Item("0").id);
        Assert.Contains("In stock 1", Menu);

        // The free shop adds higher items such as ITEM-ELIXIR but still lists no weapons.
        gm.isFreeshop = true;
        Run("send UIManager/MenuItem back\nwait 1\nsend UIManager/MenuBuild click buyitem\nwait 1");
        Assert.Contains("Button_ITEM-ELIXIR/", Menu);
        Assert.DoesNotContain("Button_WEP", Menu);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CheckItemsShowsStatsOrbsAndWearer()
    {
        Open("depot", 1, "blacksmith");
        // The dagger is marked as worn by member "0" only through its equiper, and that alone is
        // enough for the wearer line.
        string bag = Add("WEP-DAGGER", "ORB-FIRE");
        Item(bag).equiper = "0";
        Run("send UIManager/MenuBuild click checkitem\nwait 1\nsend UIManager/MenuItem/ScrollView/Vertical/Button_" + bag + " click");
        Assert.Contains("Info/TextName: Dagger", Menu);
        Assert.Contains("Info/TextData0: 10-14", Menu);
        Assert.Contains(gm.playData.getFindTeamData("0").getName() + " has this equipped", Menu);
        Assert.Equal("ORB-FIRE", GameObject.Find("UIManager/MenuItem/Info/Orb/ImageOrb0").GetComponent<button>().buttonid);
        // An orb icon with no orb set has an empty buttonid.
        Assert.Equal("", GameObject.Find("UIManager/MenuItem/Info/Orb/ImageOrb1").GetComponent<button>().buttonid);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SellSellsUnequippedForAQuarterAndAsksBeforeLosingOrbs()
    {
        Open("shop", 1, "blacksmith");
        string dagger = Add("WEP-DAGGER"), cloth = Add("ARMOR-CLOTH"), sword = Add("WEP-SWORD", "ORB-FIRE");
        // The cloth is marked as worn, and money is set to 1000 so the sums are plain.
        Item(cloth).equiper = "0";
        int money = gm.playData.money = 1000;
        string list = "send UIManager/MenuItem/ScrollView/Vertical/Button_";
        // Dagger and cloth are both chosen. The dagger sells for 25 G, while the worn cloth stays
        // and the alert says why.
        Run("send UIManager/MenuBuild click sell\nwait 1\n" + list + dagger + " click\n" + list + cloth + " click\nsend UIManager/MenuItem actionSell");
        Assert.Contains("Equipped items cannot be sold.", Alert);
        Assert.Null(Item(dagger));
        Assert.NotNull(Item(cloth));
        Assert.Equal(money + 25, gm.playData.money);

        // Clicking cloth again unselects it and adds the sword. Because the sword holds an orb, a
        // check dialog comes first: cancel keeps it, and OK sells it for 75 G.
        Run(list + cloth + " click\n" + list + sword + " click\nsend UIManager/MenuItem actionSell\nwait 1");
        Assert.Contains("Orbs set in these items will be lost.", Screen("UIManager/DialogSellCheck"));
        Run("send UIManager/DialogSellCheck actionCancel\nwait 1");
        Assert.NotNull(Item(sword));
        Run("send UIManager/MenuItem actionSell\nwait 1\nsend UIManager/DialogSellCheck actionOk\nwait 1");
        Assert.Null(Item(sword));
        Assert.Equal(money + 25 + 75, gm.playData.money);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RemodelSetsAFittingOrbForItsCostUntilTheSocketsAreFull()
    {
        Open("factory", 1);
        string dagger = Add("WEP-DAGGER"), fire = Add("ORB-FIRE"), guard = Add("ORB-GUARD");
        int money = gm.playData.money;
        // Before an item is picked, the remodel list holds no orbs.
        Run("send UIManager/MenuBuild click remodeling\nwait 1");
        Assert.DoesNotContain("Button_" + fire + "/", Menu);
        // Once the dagger is picked, only orbs that fit it are listed, with their price: ORB-FIRE
        // at 10, but not ORB-GUARD.
        Run("send UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem actionRemodeling\nwait 1");
        Assert.Contains("Button_" + fire + "/TextPrice: 10", Menu);
        Assert.DoesNotContain("Button_" + guard + "/", Menu);
        // Setting the orb uses up the orb item and costs 10 G. It fills the dagger's first orb
        // entry, and the menu returns to the dagger's info.
        Run("send UIManager/MenuItem click " + fire + "\nsend UIManager/MenuItem actionOrb\nwait 1");
        Assert.Equal(new[] { "ORB-FIRE", "", "" }, Item(dagger).orb);
        Assert.Null(Item(fire));
        Assert.Equal(money - 10, gm.playData.money);
        Assert.Contains("Info/TextName: Dagger", Menu);

        // A second remodel of the same dagger is refused, because one orb fills its slots.
        Run("send UIManager/MenuItem actionRemodeling");
        Assert.Contains("This item has no free orb slot.", Alert);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DissolveReturnsTheOrbsOfAnUnequippedItem()
    {
        Open("factory", 1);
        string dagger = Add("WEP-DAGGER", "ORB-FIRE");
        // Dissolving the dagger, bag "0", removes it and stores its orb as a new depot item in bag
        // "1".
        Run("send UIManager/MenuBuild click dissolution\nwait 1\nsend UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem actionDissolution\nwait 1");
        Assert.Null(Item(dagger));
        Assert.Equal("ORB-FIRE", Item("1").id);
        Assert.DoesNotContain("Dagger", Menu);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PowerUpRaisesPowAndStatsForItsCostUpToTheFactoryLevel()
    {
        Open("factory", 2);
        string dagger = Add("WEP-DAGGER");
        int money = gm.playData.money;
        // At factory level 2 the first power-up costs 10 G. It makes pow 1, adds + 1 to the name
        // and raises the attack from 10-14 to 11-16.
        Run("send UIManager/MenuBuild click powerup\nwait 1\nsend UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem actionPowerup\nwait 1");
        Assert.Contains("Info/TextName: Dagger + 1", Menu);
        Assert.Contains("Info/TextData0: 11-16", Menu);
        // The second power-up costs 40 G and makes pow 2. The third is refused because pow may not
        // go past the factory level.
        Run("send UIManager/MenuItem actionPowerup\nsend UIManager/MenuItem actionPowerup");
        Assert.Contains("Upgrade the workshop to power this up further.", Alert);
        Assert.Equal(2, Item(dagger).pow);
        Assert.Equal(money - 10 - 40, gm.playData.money);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FactoryRefusesNoSelectionShortMoneyAndEquippedItems()
    {
        Open("factory", 1, "blacksmith");
        // The bags are the worn dagger with its orb "0", the sword "1" and the orb "2". 29 G falls
        // short of each cost tried here.
        string dagger = Add("WEP-DAGGER", "ORB-FIRE"), sword = Add("WEP-SWORD"), orb = Add("ORB-FIRE");
        Item(dagger).equiper = "0";
        gm.playData.money = 29;
        Run("send UIManager/MenuBuild click remodeling\nwait 1\nsend UIManager/MenuItem actionRemodeling");
        Assert.Contains("Choose an item first.", Alert);
        Run("send UIManager/MenuItem click " + sword + "\nsend UIManager/MenuItem actionRemodeling\nwait 1\nsend UIManager/MenuItem click " + orb + "\nsend UIManager/MenuItem actionOrb");
        Assert.Contains("Not enough money.", Alert);
        Assert.NotNull(Item(orb));

        // Two backs leave the orb list and then the remodel menu before dissolution is opened.
        Run("send UIManager/MenuItem back\nsend UIManager/MenuItem back\nwait 1\nsend UIManager/MenuBuild click dissolution\nwait 1\nsend UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem actionDissolution");
        Assert.Contains("Equipped items cannot be dismantled.", Alert);
        Assert.NotNull(Item(dagger));

        // The sword's first power-up costs more than 29 G, so pow stays 0 and the money is
        // untouched.
        Run("send UIManager/MenuItem back\nwait 1\nsend UIManager/MenuBuild click powerup\nwait 1\nsend UIManager/MenuItem click " + sword + "\nsend UIManager/MenuItem actionPowerup");
        Assert.Contains("Not enough money.", Alert);
        Assert.Equal(0, Item(sword).pow);
        Assert.Equal(29, gm.playData.money);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void GuildItemsBeginUnchosenAndUnfilteredAfterASaleOrEquipping()
    {
        Open("guild", 1, "blacksmith");
        string potion = Add("ITEM-POTION"), dagger = Add("WEP-DAGGER"), shield = Add("SHIELD-BUCKLER");
        // Selling the potion from the guild's item check removes it, and opening the check again
        // afterwards must raise no exception.
        Run("send UIManager/MenuBuild click checkitem\nwait 1\nsend UIManager/MenuItem/ScrollView/Vertical/Button_" + potion + " click" +
            "\nsend UIManager/MenuItem actionSell\nwait 1\nsend UIManager/MenuItem back\nwait 1\nsend UIManager/MenuBuild click checkitem\nwait 1");
        Assert.Null(Item(potion));
        Assert.Empty(exceptions);

        // The shields filter opened in the equip menu does not carry over: check items lists both
        // the dagger and the shield.
        Run("send UIManager/MenuItem back\nwait 1\nsend UIManager/MenuBuild click equipteam\nwait 1\nsend UIManager/MenuChar click 0\n" +
            "send UIManager/MenuChar actionEquipment\nwait 1\nsend UIManager/MenuEquip actionShields\nwait 1\nsend UIManager/MenuEquip back\nwait 1\n" +
            "send UIManager/MenuChar back\nwait 1\nsend UIManager/MenuBuild click checkitem\nwait 1");
        Assert.Contains("Button_" + dagger + "/", Menu);
        Assert.Contains("Button_" + shield + "/", Menu);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WorkshopItemChosenInRemodelIsNotDissolvedFromDissolution()
    {
        Open("factory", 1);
        string dagger = Add("WEP-DAGGER");
        // A dagger picked in remodeling and left with back is not picked in dissolution, which
        // refuses and keeps it.
        Run("send UIManager/MenuBuild click remodeling\nwait 1\nsend UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem back\nwait 1\n" +
            "send UIManager/MenuBuild click dissolution\nwait 1\nsend UIManager/MenuItem actionDissolution");
        Assert.NotNull(Item(dagger));
        Assert.Contains("Choose an item first.", Alert);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void OrbTutorialFollowsItsOwnFlag()
    {
        Open("factory", 1);
        string dagger = Add("WEP-DAGGER");
        // With tutorial and tutorial_job at 2 and tutorial_orb at 1, picking a remodel target
        // shows the orb step.
        gm.playData.tutorial = 2;
        gm.playData.tutorial_orb = 1;
        gm.playData.tutorial_job = 2;
        Run("send UIManager/MenuBuild click remodeling\nwait 1\nsend UIManager/MenuItem click " + dagger + "\nsend UIManager/MenuItem actionRemodeling\nwait 1");
        Assert.Contains("Choose the orb to set", Screen("UIManager/Tutorial"));
        Assert.Empty(exceptions);
    }
}
