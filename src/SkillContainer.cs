using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The player's skills, read from Resources/Skills.xml as polymorphic elements named by their type.
/// </summary>
public class SkillContainer
{
    [XmlArray("Skills")]
    [XmlArrayItem("RangeSkill", typeof(RangeSkill))]
    [XmlArrayItem("MeleeSkill", typeof(MeleeSkill))]
    [XmlArrayItem("LaserSkill", typeof(LaserSkill))]
    [XmlArrayItem("AttackZone", typeof(AttackZone))]
    [XmlArrayItem("HealSkill", typeof(HealSkill))]
    public List<Skill> Skills;

    public Skill FindSkillById(int id)
    {
        return Skills.Find(s => s.Id == id);
    }

    /// <summary>
    /// Enemy skills live in the enemy definitions, with ids of their own.
    /// </summary>
    public Skill FindEnemySkillById(int id)
    {
        return GameData.Instance.EnemyContainer.Enemies.SelectMany(e => e.Skills).FirstOrDefault(s => s.Id == id);
    }
}
