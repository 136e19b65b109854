/*
 * Plays the overworld and fight scenes through touch commands: walking, firing each skill class,
 * roaming enemy groups, fights won and lost, enemy hits, building reach and dialogue triggers.
 * Tests use "wait" to advance simulated seconds so that spawns, projectiles, cooldowns and fades
 * move on. They map world points to screen pixels with At so that taps hit moving objects. Fights
 * start either by touching a group or by calling LoadFight with a group built in the test.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class WorldTests : HostTest
{
    [Fact]
    public void HoldingATouchWalksTheHeroTowardIt()
    {
        Play();
        // Holding for half a second moves the hero from x 100 to between 110 and 120, with z kept
        // at 20.
        Run("hold 1460 540 0.5");
        var p = Hero.transform.position;
        Assert.InRange(p.x, 110, 120);
        Assert.Equal(20, p.z, 1);

        // A touch injected with fingerId 2 must be handled without printing any error line.
        Input.touch = new Touch { fingerId = 2, position = new Vector2(1460, 540), phase = TouchPhase.Began };
        Assert.DoesNotContain("[error]", Run("wait 0.1"));
    }

    [Fact]
    public void TappingFiresEachSkillClassTowardThePointWithinItsRangeWithItsCooldown()
    {
        Play();
        var bar = Data.SkillBarManager;
        for (int i = 1; i < 4; i++)
            bar.SkillBarSlots[i].SetSkill(Data.SkillContainer.FindSkillById(i));
        // With no skill chosen, a tap fires the default cone.
        Run("wait 0.1", "tap 960 300");
        Assert.Equal(1, Count("cone(Clone)"));

        Run("tap 1500 90");
        Assert.Same(bar.SkillBarSlots[1], bar.ActiveSkill);
        Run("tap 960 300");
        // The fireball flies toward the tapped point, which here gives it a negative z velocity.
        Assert.True(Find("fireball(Clone)").GetComponent<Rigidbody>().velocity.z < 0);

        Run("tap 1620 90", "tap 960 300");
        Assert.NotNull(Object.FindObjectOfType<LaserSkillTrigger>());

        // A meteor target far from the hero is clamped to 50 units from it, and the meteor falls
        // at that clamped point.
        Run("tap 1740 90", "tap 300 540");
        Assert.Equal(50, Vector3.Distance(Hero.AttackPos, Hero.transform.position), 1);
        Assert.Equal(Hero.AttackPos.x, Find("Meteor(Clone)").transform.position.x, 1);

        // Skill 4 in slot 3 heals: once 5 s have passed, a tap raises CurrHealth from 50 to 76.
        bar.SkillBarSlots[3].SetSkill(Data.SkillContainer.FindSkillById(4));
        Hero.CurrHealth = 50;
        Run("wait 5", "tap 960 300");
        Assert.Equal(76, Hero.CurrHealth);
    }

    [Fact]
    public void RoamingGroupsFillTheAreaAndATouchShowsTheirNames()
    {
        Play();
        // After 40 s, three groups roam, each standing upright.
        Run("wait 40");
        var groups = All<EnemyGroupController>();
        Assert.Equal(3, groups.Length);
        Assert.All(groups, g => Assert.Equal(1, (g.transform.rotation * Vector3.up).y, 3));

        var group = groups[0];
        // Pressing above a group shows its first member's name and how many members share that
        // name; releasing hides the info.
        var at = At(group.transform.position + Vector3.up * 4);
        var name = group.EnemyGroup.EnemyList[0].Name;
        Assert.Contains($"text \"{name} ({group.EnemyGroup.EnemyList.Count(e => e.Name == name)})", Run("press " + at, "screen"));
        Run("release " + at);
        Assert.False(group.GroupInfos.activeSelf);
    }

    [Fact]
    public void HittingAGroupStartsAFightThatWonGivesLootAndLostSendsTheHeroHome()
    {
        Play();
        Run("wait 40");
        var group = All<EnemyGroupController>()[0].EnemyGroup;
        // Placing the hero 6 units beside the group and tapping starts fight1, with one
        // EnemyController per member.
        Hero.transform.position = All<EnemyGroupController>()[0].transform.position + new Vector3(6, 0, 0);
        Run("wait 0.1", "tap 900 540");
        Assert.Equal("fight1", Engine.ActiveScene);
        var enemies = All<EnemyController>();
        Assert.Equal(group.EnemyList.Count, enemies.Length);
        Assert.All(enemies, e => Assert.Equal(1, (e.transform.rotation * Vector3.up).y, 3));
        float far = enemies.Min(e => Vector3.Distance(e.transform.position, Hero.transform.position));
        // The enemies close in on the hero over 4 s.
        Run("wait 4");
        Assert.True(enemies.Min(e => Vector3.Distance(e.transform.position, Hero.transform.position)) < far);
        // A tap on an enemy takes exactly 10 health from one enemy and never more than 10 from
        // any.
        Run("tap " + At(enemies[0].transform.position), "wait 0.2");
        Assert.Contains(enemies, e => e.Enemy.Health == e.Enemy.MaxHealth - 10);
        Assert.All(enemies, e => Assert.True(e.Enemy.MaxHealth - e.Enemy.Health <= 10));

        // Up to 40 rounds of tapping the first enemy and waiting end the fight. The kill
        // statistics and the per-enemy achievement counts then match the group.
        for (int i = 0; i < 40 && Engine.ActiveScene == "fight1"; i++)
        {
            var target = All<EnemyController>().FirstOrDefault();
            if (target != null) Run("tap " + At(target.transform.position));
            Run("wait 1");
        }
        Assert.Equal("MainScene", Engine.ActiveScene);
        Assert.True(Data.LootManager.gameObject.activeSelf);
        Assert.Equal(group.EnemyList.Count, Data.GameDataContainer.GameStatisticsData.TotalEnemyKill.Sum());
        foreach (var e in group.EnemyList)
            Assert.Equal(group.EnemyList.Count(x => x == e), PlayGamesPlatform.Instance.Achievements[e.AchName]);

        // After closing the loot, losing a fresh fight by setting CurrHealth to 0 returns to
        // MainScene at (100, 0, 20) with no loot screen.
        Run("tap 1080 320");
        Data.LoadFight(group, "fight1");
        Run("wait 0.1");
        Hero.CurrHealth = 0;
        Run("wait 0.1");
        Assert.Equal("MainScene", Engine.ActiveScene);
        Assert.Equal(new Vector3(100, 0, 20), Hero.transform.position);
        Assert.False(Data.LootManager.gameObject.activeSelf);
    }

    [Fact]
    public void HitsAddBonusAndDamageStatAndSlowWearsOff()
    {
        Play();
        var group = new EnemyGroup();
        group.Initialize(new System.Collections.Generic.List<string> { "Goblin" }, 1, 1, new System.Collections.Generic.List<int> { 1 });
        Data.LoadFight(group, "fight1");
        Run("wait 0.1");
        var enemy = Object.FindObjectOfType<EnemyController>();
        var agent = enemy.GetComponent<NavMeshAgent>();
        // A hit sent with 5 removes 8 + Bonus 2 + Damage stat 3 = 13 of the 30 health and shows
        // 13. It also drops speed from 10 to 5 until about 3 s later.
        Hero.Bonus = 2;
        Hero.SetStat(EStatType.Damage, 3);

        enemy.SendMessage("TakeDamage", 5);
        Assert.Equal(30 - (8 + 2 + 3), enemy.Enemy.Health);
        Assert.Equal(5, agent.speed);
        Assert.Contains("text \"13\"", Run("screen"));
        Run("wait 3.1");
        Assert.Equal(10, agent.speed);

        // Any hit, even of 0, sets the material's green to 0, and the colour returns to white
        // within 0.4 s.
        enemy.SendMessage("TakeDamage", 0);
        Assert.Equal(0, enemy.Renderer.material.color.g);
        Run("wait 0.4");
        Assert.Equal(Color.white.b, enemy.Renderer.material.color.b);
    }

    [Fact]
    public void TappingTheBuildingWithinReachOpensIt()
    {
        Play();
        // Tapping the forge from near it opens ForgeCanvas; from x 200, a tap on the same building
        // opens nothing.
        Run("tap 560 840");
        Assert.NotNull(Find("ForgeCanvas"));
        Run("tap 960 440");
        Hero.transform.position = new Vector3(200, 0, 20);
        Run("wait 0.1", "tap " + At(new Vector3(60, 4, 50)));
        Assert.Null(Find("ForgeCanvas"));
    }

    [Fact]
    public void WalkingIntoATriggerShowsItsDialogueOnce()
    {
        Play();
        // Holding toward the trigger shows PlayerDialogue0. Once it is dismissed, leaving and
        // walking back in does not show it again.
        Run("hold 760 240 1");
        Assert.NotNull(Find("PlayerDialogue0"));
        Run("tap 960 750");
        Assert.Null(Find("PlayerDialogue0"));
        Run("hold 1160 840 1", "hold 760 240 1");
        Assert.Null(Find("PlayerDialogue0"));
    }
}
