/*
 * Holds a saveable snapshot of the player: position, spawn point, power, gold, five stats, which
 * skills are unlocked and which skill id sits in each bar slot. SavePlayerData reads these from
 * the Player and the skill managers. LoadAllPlayerData restores them in order: stats first, then
 * unlocked flags, then bar slots. Array sizes come from the skill count and slot count when the
 * object is created, so GameData must already hold its skills.
 */
using UnityEngine;

public class PlayerData 
{
    public Vector3 Position;
    public Vector3 SpawnPoint;

    public int PlayerPower;
    public int Power;

    public int Gold;

    public int Damage;
    public int Health;
    public int Speed;
    public int AttackSpeed;

    public bool[] SkillUnlocked = new bool[GameData.Instance.SkillContainer.Skills.Count];
    public int[] SkillBar = new int[SkillBarManager.numSkillBarSlots];

    public PlayerData()
    {
        // A new game starts at (100, 0, 20) with only skill 0 unlocked and placed in bar slot 0;
        // every other slot holds -1 for empty.
        Position = SpawnPoint = new Vector3(100, 0, 20);
        PlayerPower = 0;
        Power = 0;
        Gold = 0;
        Damage = 0;
        Health = 100;
        Speed = 50;
        AttackSpeed = 0;

        SkillUnlocked[0] = true;
        for (var i = 1; i < SkillUnlocked.Length; i++)
        {
            SkillUnlocked[i] = false;
        }

        SkillBar[0] = 0;
        for (var i = 1; i < SkillBar.Length; i++)
        {
            SkillBar[i] = -1;
        }
    }

    public void Initialize()
    {
    }

    public void SavePlayerData(Player player)
    {
        Position = player.transform.position;
        PlayerPower = player.PlayerPower;
        Power = player.GetStat(EStatType.Power);
        Health = player.GetStat(EStatType.Health);
        Speed = player.GetStat(EStatType.Speed);
        AttackSpeed = player.GetStat(EStatType.AttackSpeed);
        Damage = player.GetStat(EStatType.Damage);
        SpawnPoint = player.SpawnPoint;
        Gold = player.Gold;

        for (var i = 0; i < SkillUnlocked.Length; i++)
        {
            // Unlocked flags are saved by slot position, and LoadSkillListData restores them by
            // the same position.
            SkillUnlocked[i] = GameData.Instance.SkillListManager.SkillListSlots[i].Unlocked;
        }

        for (var i = 0; i < SkillBar.Length; i++)
        {
            // An empty bar slot is saved as -1.
            if (GameData.Instance.SkillBarManager.SkillBarSlots[i].Skill != null)
            {
                SkillBar[i] = GameData.Instance.SkillBarManager.SkillBarSlots[i].Skill.Id;
            }
            else
            {
                SkillBar[i] = -1;
            }
        }
    }

    public void LoadAllPlayerData(Player player)
    {
        LoadPlayerData(player);
        LoadSkillListData();
        LoadSkillBarData();
    }

    public void LoadPlayerData(Player player)
    {
        player.PlayerPower = PlayerPower;
        player.SetStat(EStatType.Power, Power);
        player.SetStat(EStatType.Health, Health);
        player.SetStat(EStatType.Speed, Speed);
        player.SetStat(EStatType.AttackSpeed, AttackSpeed);
        player.SetStat(EStatType.Damage, Damage);
        player.SpawnPoint = SpawnPoint;
        player.Gold = Gold;
    }

    public void LoadSkillListData()
    {
        // An empty slot array means the skill list has not been built yet, so Initialize runs
        // before the flags are written.
        if (GameData.Instance.SkillListManager.SkillListSlots.Length == 0)
        {
            GameData.Instance.SkillListManager.Initialize();
        }
        for (var i = 0; i < SkillUnlocked.Length; i++)
        {
            GameData.Instance.SkillListManager.SkillListSlots[i].Unlocked = SkillUnlocked[i];
        }
    }

    public void LoadSkillBarData()
    {
        for (var i = 0; i < SkillBar.Length; i++)
        {
            // Slots saved as -1 are skipped, which leaves whatever the bar already holds in them.
            if (SkillBar[i] != -1)
            {
                GameData.Instance.SkillBarManager.SkillBarSlots[i].SetSkill(GameData.Instance.SkillContainer.FindSkillById(SkillBar[i]));
            }
        }
    }
}
