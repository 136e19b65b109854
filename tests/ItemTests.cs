/*
 * Drives the item systems through the host: the loot screen, bag stacking and removal, drag and
 * drop between bag and character slots, the item pop-up, equipping from the bag, and the trader.
 * Each test enters the map with Play(), then mixes direct calls on the GameData.Instance objects
 * with typed tap and drag commands. It checks slot contents, hero stats and printed screen lines.
 * Commands act on screen pixels, so the positions used here depend on the layout the host builds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : HostTest
{
    /// <summary>
    /// Bag slots are read through ItemSlot.ItemData, which is null for an empty slot; the
    /// Assert.Null checks below rely on that.
    /// </summary>
    static Inventory Bag => GameData.Instance.Inventory;
    static ItemData In(ItemSlot slot) => slot.ItemData;

    [Fact]
    public void LootCountsUpGroupsItemsAndOnlyTakeAllKeepsThemAndSaves()
    {
        Play();
        var loot = Data.LootManager;
        // Loot ids 4, 4, 8 show on screen as two Damage Modules and one Crystal, and the same
        // group is reused for the second round.
        var group = new EnemyGroup { Gold = 70, Power = 30, LootsList = new List<int> { 4, 4, 8 } };
        loot.gameObject.SetActive(true);
        loot.Initialize(group);
        // The gold text counts up: after 0.2 s it has not reached +70 yet, and it reads +70 only
        // after a further 0.4 s.
        Run("wait 0.2");
        Assert.NotEqual("+70", loot.GoldTxt.text);
        var screen = Run("wait 0.4", "screen");
        Assert.Contains("text \"+70\"", screen);
        Assert.Contains("item \"Damage Module\" x2", screen);
        Assert.Contains("item \"Crystal\" x1", screen);

        // This tap credits gold and power but leaves every bag slot empty, so the looted items are
        // not kept.
        Run("tap 1080 320");
        Assert.Equal(70, Hero.Gold);
        Assert.Equal(30, Hero.PlayerPower);
        Assert.All(Bag.ItemSlots, s => Assert.Null(In(s)));

        // Reopening the loot needs both SetActive and Initialize. After the 0.6 s wait, the tap at
        // 840 320 keeps the items: the two modules stack in slot 0, the Crystal goes to slot 1,
        // and gold adds up to 70 + 70 = 140.
        loot.gameObject.SetActive(true);
        loot.Initialize(group);
        Run("wait 0.6", "tap 840 320");
        Assert.Equal(140, Hero.Gold);
        Assert.Equal(2, In(Bag.ItemSlots[0]).Amount);
        Assert.Equal("Crystal", In(Bag.ItemSlots[1]).Item.Name);
        // Taking all also writes save.xml under persistentDataPath, and its Gold element holds the
        // new total.
        Assert.Contains("<Gold>140</Gold>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.xml")));
    }

    [Fact]
    public void BagStacksAndRefusesRemovalsItCannotMake()
    {
        Play();
        // Removing an item from an empty bag fails and returns false.
        Assert.False(Bag.RemoveItem("Crystal", 1));
        Bag.AddItem(ItemNamed("Crystal"), 2);
        // Adding by id 8 stacks onto the two Crystals in slot 0 rather than filling slot 1, and
        // the statistics count 3 for that id.
        Bag.AddItem(8);
        Assert.Equal(3, In(Bag.ItemSlots[0]).Amount);
        Assert.Null(In(Bag.ItemSlots[1]));
        Assert.Equal(3, Data.GameDataContainer.GameStatisticsData.TotalItems[8]);
        // Asking for more than is held, or for an id not in the bag, fails and leaves the amount
        // at 3; removing exactly 3 empties the slot.
        Assert.False(Bag.RemoveItem("Crystal", 4));
        Assert.False(Bag.RemoveItem(0, 1));
        Assert.Equal(3, In(Bag.ItemSlots[0]).Amount);
        Assert.True(Bag.RemoveItem(8, 3));
        Assert.Null(In(Bag.ItemSlots[0]));
    }

    [Fact]
    public void DragAndDropMovesSwapsMergesAndFitsSlotsToTheirKind()
    {
        Play();
        Bag.AddItem(ItemNamed("Crystal"), 3);
        Bag.AddItem(ItemNamed("Power Module"));
        Bag.AddItem(ItemNamed("Iron Sword"));
        // Opens the bag panel so the drags below land on its slots.
        Run("tap 1840 1020");

        // Dragging onto an empty slot moves the whole stack. Dragging onto a filled slot swaps the
        // two items. Dragging onto the same item merges the amounts, 3 + 2 = 5, and clears the
        // source slot.
        Run("drag 250 820 360 710");
        Assert.Null(In(Bag.ItemSlots[0]));
        Assert.Equal(3, In(Bag.ItemSlots[5]).Amount);
        Run("drag 360 710 360 820");
        Assert.Equal("Crystal", In(Bag.ItemSlots[1]).Item.Name);
        Assert.Equal("Power Module", In(Bag.ItemSlots[5]).Item.Name);
        Bag.ItemSlots[3].SetItem(new ItemData(ItemNamed("Crystal"), 2));
        Run("drag 580 820 360 820");
        Assert.Equal(5, In(Bag.ItemSlots[1]).Amount);
        Assert.Null(In(Bag.ItemSlots[3]));

        // A module dropped on the weapon slot, or a weapon dropped on a module slot, is refused
        // and both slots stay empty. Matching drops are accepted, and the equipped Power Module
        // raises Power to 1.
        Run("drag 360 710 1000 800", "drag 470 820 890 600");
        Assert.Null(Data.CharacterPanel.WeaponSlot.ItemData);
        Assert.Null(Data.CharacterPanel.ModuleSlots[1].ItemData);
        Run("drag 360 710 780 600", "drag 470 820 1000 800");
        Assert.Equal("Power Module", In(Data.CharacterPanel.ModuleSlots[0]).Item.Name);
        Assert.Equal("Iron Sword", In(Data.CharacterPanel.WeaponSlot).Item.Name);
        Assert.Equal(1, Hero.GetStat(EStatType.Power));
    }

    [Fact]
    public void ItemPopUpShowsTheItemAndEquipsAModule()
    {
        Play();
        Bag.AddItem(ItemNamed("Crystal"));
        Bag.AddItem(ItemNamed("Health Module"));
        // Tapping a bag slot opens the item pop-up; for a Crystal it shows the description and no
        // Equip button.
        Run("tap 1840 1020", "tap 250 820");
        var screen = Run("screen");
        Assert.Contains("text \"Traders take it as money.\"", screen);
        Assert.DoesNotContain("button \"Equip\"", screen);
        // For a module, the pop-up offers Equip. Pressing it moves the module from bag slot 1 into
        // the module slot indexed by its EModuleType.
        Run("tap 700 300", "tap 360 820");
        Assert.Contains("button \"Equip\" at 360 720", Run("screen"));
        Run("tap 360 720");
        Assert.Null(In(Bag.ItemSlots[1]));
        Assert.Equal("Health Module", In(Data.CharacterPanel.ModuleSlots[(int)EModuleType.Health]).Item.Name);
    }

    [Fact]
    public void CharacterPanelStacksModulesSwapsWeaponsAndRecomputesStats()
    {
        Play();
        // PlayerPower of 300 shows in the Power stat as 300, plus 1 from the Power Module.
        Hero.PlayerPower = 300;
        foreach (var name in new[] { "Health Module", "Health Module", "Power Module", "Speed Module", "Iron Sword", "Hunter Bow" })
        {
            Bag.AddItem(ItemNamed(name));
            // Equip acts on Bag.OnSlot, so each item is located with ItemExists and selected
            // before equipping.
            Bag.OnSlot = Bag.ItemSlots[Bag.ItemExists(ItemNamed(name))];
            Bag.Equip();
        }
        // Both Health Modules stack in one module slot. The Health stat is expected as 100 + 150 +
        // 40 = 290, and CurrHealth matches it.
        Assert.Equal(2, In(Data.CharacterPanel.ModuleSlots[(int)EModuleType.Health]).Amount);
        Assert.Equal(301, Hero.GetStat(EStatType.Power));
        Assert.Equal(100 + 150 + 40, Hero.GetStat(EStatType.Health));
        Assert.Equal(55, Hero.GetStat(EStatType.Speed));
        Assert.Equal(3, Hero.Bonus);
        Assert.Equal(290, Hero.CurrHealth);
        // Equipping the bow while the sword is worn swaps them, and the sword returns to bag slot
        // 1.
        Assert.Equal("Hunter Bow", In(Data.CharacterPanel.WeaponSlot).Item.Name);
        Assert.Equal("Iron Sword", In(Bag.ItemSlots[1]).Item.Name);
    }

    [Fact]
    public void TraderTalksFirstThenSellsForGoldOrItemsDoublingPrices()
    {
        Play();
        // The first tap on the trader opens the greeting. Three taps step through it, clear
        // FirstTalk and reach the shop, whose first price reads 100.
        Assert.Contains("text \"Welcome, traveller.\"", Run("tap 1160 640", "screen"));
        Run("tap 960 420", "tap 960 420", "tap 960 420");
        var npc = Data.Npcs[0];
        Assert.False(npc.FirstTalk);
        Assert.Contains("text \"100\"", Run("screen"));

        Hero.Gold = 150;
        // Two taps buy the first item for 100 of the 150 gold, leaving 50, and double its price to
        // 200.
        Run("tap 1250 640", "tap 1250 640");
        Assert.Equal(50, Hero.Gold);
        Assert.Equal(200, npc.ItemCurrentPrice[0]);
        Assert.Equal("Capacity Enhancer", In(Bag.ItemSlots[0]).Item.Name);

        Bag.AddItem(ItemNamed("Crystal"), 4);
        // The second item is paid in Crystals: of the 4 held, 1 is left, so it cost 3, and its
        // price doubles to 6.
        Run("tap 1250 520", "tap 1250 520");
        Assert.Equal(1, In(Bag.ItemSlots[1]).Amount);
        Assert.Equal("Health Module", In(Bag.ItemSlots[2]).Item.Name);
        Assert.Equal(6, npc.ItemCurrentPrice[1]);

        // With FirstTalk false, talking again opens TalkUI instead of FirstTalkUI.
        Run("tap 960 340", "tap 1160 640");
        Assert.NotNull(Find("TalkUI"));
        Assert.Null(Find("FirstTalkUI"));
    }
}
