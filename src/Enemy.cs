/*
 * Holds an enemy's stats, loot item ids and skills as XmlSerializer reads them, with the Skills
 * element names mapped to concrete skill subclasses. A template is cloned for each spawned enemy
 * by the copy constructor, and Initialize resets Health to MaxHealth.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class Enemy
{
    public string Name;
    public string Link;
    public string AchName;
    public int Damage;
    public int Power;
    public int Health;
    public int MaxHealth;
    public int Id;
    public float AttackSpeed;
    public float MovementSpeed;
    public int SpawnArea;
    public int Gold;

    /// <summary>
    /// Each loot id is written as an Id element inside the ItemIds array.
    /// </summary>
    [XmlArrayItem("Id")]
    public List<int> ItemIds;

    [XmlArray("Skills")]
    [XmlArrayItem("RangeSkill", typeof(RangeSkill))]
    [XmlArrayItem("MeleeSkill", typeof(MeleeSkill))]
    [XmlArrayItem("LaserSkill", typeof(LaserSkill))]
    [XmlArrayItem("AttackZone", typeof(AttackZone))]
    [XmlArrayItem("HealSkill", typeof(HealSkill))]
    public List<Skill> Skills; 

    public Enemy()
    {
    }

    /// <summary>
    /// Runtime copy of a template. LaserSkill is copied per enemy, but other skills are shared with
    /// the template. Power, Gold and ItemIds are not copied.
    /// </summary>
    public Enemy(Enemy e)
    {
        Id = e.Id;
        Name = e.Name;
        Link = e.Link;
        AchName = e.AchName;
        Health = e.Health;
        MaxHealth = e.MaxHealth;
        Damage = e.Damage;
        AttackSpeed = e.AttackSpeed;
        MovementSpeed = e.MovementSpeed;
        SpawnArea = e.SpawnArea;
        this.Skills = new List<Skill>();

        foreach (var s in e.Skills)
        {
            if (s is LaserSkill)
            {
                // The new LaserSkill is built from the template's, so state set on it stays with
                // this enemy; IsEnemySkill set in Attack on any other skill lands on the
                // template's object.
                Skills.Add(new LaserSkill(s));
            }
            else
            {
                Skills.Add(s);
            }
        }
    }

    public void Initialize()
    {
        Health = MaxHealth;
    }
}
