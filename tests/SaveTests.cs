/*
 * Builds up progress in gold, power, skills, items, equipment, the trader and a dialogue, then
 * wins a fight, resaves and restarts the host. After the restart it checks that each of these came
 * back. Program.Start() here reloads the save written by ResaveData, because only the constructor
 * clears the data directory.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests : HostTest
{
    [Fact]
    public void ProgressSurvivesAFightAndARestart()
    {
        Play();
        Hero.AddGold(220);
        Hero.PlayerPower = 40;
        Hero.ComputeStats();
        Data.SkillListManager.SkillListSlots[2].Unlocked = true;
        Data.SkillBarManager.SkillBarSlots[2].SetSkill(Data.SkillContainer.FindSkillById(2));
        Data.Inventory.AddItem(ItemNamed("Crystal"), 4);
        Data.CharacterPanel.EquipModule(new ItemData(ItemNamed("Health Module")));
        Data.CharacterPanel.EquipWeapon(new ItemData(ItemNamed("Iron Sword")));
        // Buying item 0 costs 100, taking gold from 220 to 120 and the item's price to 200.
        Data.Npcs[0].Buy(0);
        Data.Npcs[0].FirstTalk = false;
        // Walking into the dialogue trigger and dismissing it records dialogue 0 in Seen.
        Run("hold 760 240 1", "tap 960 750");

        var group = new EnemyGroup();
        group.Initialize(new List<string> { "Goblin" }, 1, 1, new List<int> { 1 });
        Data.LoadFight(group, "fight1");
        Run("wait 0.1");
        Assert.Equal(120, Hero.Gold);
        Assert.Equal(100 + 20 + 20, Hero.GetStat(EStatType.Health));
        Assert.Equal("Laser", Data.SkillBarManager.SkillBarSlots[2].Skill.Name);
        // Killing the only Goblin wins the fight. Gold rises by 20 to 140, and TotalGold becomes
        // 220 + 20 = 240.
        Object.FindObjectOfType<EnemyController>().Enemy.Health = 0;
        Run("wait 0.1", "tap 1080 320");
        var position = Hero.transform.position;

        Data.ResaveData();
        Program.Start();
        Play();
        Run("wait 0.1");
        Assert.Equal(120 + 20, Hero.Gold);
        Assert.Equal(240, Data.GameDataContainer.GameStatisticsData.TotalGold);
        Assert.Equal(1, Data.GameDataContainer.GameStatisticsData.TotalEnemyKill[0]);
        Assert.Equal(position, Hero.transform.position);
        Assert.True(Data.SkillListManager.SkillListSlots[2].Unlocked);
        Assert.Equal("Laser", Data.SkillBarManager.SkillBarSlots[2].Skill.Name);
        Assert.Equal(4, Data.Inventory.ItemSlots[0].ItemData.Amount);
        Assert.Same(ItemNamed("Crystal"), Data.Inventory.ItemSlots[0].ItemData.Item);
        Assert.Equal("Iron Sword", Data.CharacterPanel.WeaponSlot.ItemData.Item.Name);
        // Health after the restart is expected as 100 + (40 + 10) / 2 + 20 = 145 in integer
        // division, against 140 before the fight.
        Assert.Equal(100 + (40 + 10) / 2 + 20, Hero.GetStat(EStatType.Health));
        Assert.Equal(200, Data.Npcs[0].ItemCurrentPrice[0]);
        Assert.False(Data.Npcs[0].FirstTalk);
        Assert.Contains(0, Data.PlayerDialogueManager.Seen);
    }
}
