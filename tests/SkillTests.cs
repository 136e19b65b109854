/*
 * Exercises the skill list, the skill bar and enemy group generation. The list unlocks a skill by
 * consuming a Capacity Enhancer added by id 0. The bar picks the active skill and sets its
 * cooldown. EnemyGroup.Initialize is called directly to check how members, power, gold and loot
 * add up.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SkillTests : HostTest
{
    [Fact]
    public void SkillListUnlocksWithACapacityEnhancerAndDragsUnlockedSkillsOntoTheBar()
    {
        Play();
        var screen = Run("tap 1840 930", "wait 0.1", "screen");
        // The screen prints one skill line per skill plus one more, hence the minus one.
        Assert.Equal(Data.SkillContainer.Skills.Count, screen.Split('\n').Count(l => l.StartsWith("skill ")) - 1);
        Assert.Contains("skill \"Fireball\" (locked) at 420 800", screen);

        Run("tap 420 800");
        Assert.Contains("text \"A bolt of fire.\"", Run("screen"));
        // Unlocking without an enhancer shows FailedUnlockUI; with one, the unlock consumes it and
        // empties bag slot 0.
        Run("tap 420 700", "tap 580 480");
        Assert.NotNull(Find("FailedUnlockUI"));
        Run("tap 700 480");

        Data.Inventory.AddItem(0);
        Run("tap 420 800", "tap 420 800", "tap 420 700", "tap 580 480");
        var fireball = Data.SkillListManager.SkillListSlots[1];
        Assert.True(fireball.Unlocked);
        Assert.Null(Data.Inventory.ItemSlots[0].ItemData);

        var bar = Data.SkillBarManager.SkillBarSlots;
        // A locked skill dragged to the bar is ignored, leaving slot 2 empty, while the unlocked
        // Fireball lands in slot 1.
        Run("drag 540 800 1620 90", "drag 420 800 1500 90");
        Assert.Null(bar[2].Skill);
        Assert.Equal("Fireball", bar[1].Skill.Name);
    }

    [Fact]
    public void SkillBarChoosesTheActiveSkillWithACooldownFromSkillAndAttackSpeed()
    {
        Play();
        var slot = Data.SkillBarManager.SkillBarSlots[1];
        slot.SetSkill(Data.SkillContainer.FindSkillById(1));
        // The cooldown is 100 over attack speed: 100 / 50 = 2 s, and with the attack speed module
        // 100 / 55 ≈ 1.82 s. SetSkill is called again to recompute it.
        Assert.Equal(100f / 50, slot.SkillCooldown.Cooldown);
        Data.CharacterPanel.EquipModule(new ItemData(Data.ItemContainer.Items.Find(i => i is AttackSpeedModule)));
        slot.SetSkill(slot.Skill);
        Assert.Equal(100f / 55, slot.SkillCooldown.Cooldown);

        Run("tap 1500 90");
        Assert.Same(slot, Data.SkillBarManager.ActiveSkill);
        Run("tap 960 300");
        Assert.False(slot.SkillCooldown.Ready);
        // After casting, 1.7 s falls short of 1.82 s, and 1.7 + 0.2 = 1.9 s is past it.
        Run("wait 1.7");
        Assert.False(slot.SkillCooldown.Ready);
        Run("wait 0.2");
        Assert.True(slot.SkillCooldown.Ready);
    }

    [Fact]
    public void EnemyGroupPicksMembersByWeightAndSumsTheirLoot()
    {
        Play();
        var group = new EnemyGroup();
        group.Initialize(new List<string> { "Goblin", "Shaman" }, 2, 2, new List<int> { 0, 5 });
        // With weights 0 for Goblin and 5 for Shaman, only Shamans are picked. The two give power
        // 50, gold 100, and their loot lists joined end to end.
        Assert.All(group.EnemyList, e => Assert.Equal("Shaman", e.Name));
        Assert.Equal(50, group.Power);
        Assert.Equal(100, group.Gold);
        Assert.Equal(new List<int> { 8, 6, 3, 5, 8, 6, 3, 5 }, group.LootsList);
    }
}
