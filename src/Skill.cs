/*
 * Skill is the base data record. Its Unity object fields are marked XmlIgnore, so only plain data
 * goes through XML serialization. Each subclass overrides Trigger to instantiate an effect from
 * the SkillsEffects resources and configure it. AttackZone and MeleeSkill fill an
 * AttackZoneTrigger with damage, owner side, lifetime and skill id. LaserSkill and RangeSkill add
 * their own trigger components and fill them in the same way. HealSkill plays an effect and heals
 * the player. Initialize loads the icon Sprite from Link.
 */
using UnityEngine;

public class AttackZone : Skill
{
    public int enemyLayer;

    [System.Xml.Serialization.XmlIgnore]
    public GameObject Effect;

    public override void Initialize()
    {
        base.Initialize();

        // This is a bit mask with the Enemy bit set, not the layer index.
        enemyLayer = 1 << LayerMask.NameToLayer("Enemy");
    }


    public override void Trigger(Transform playerTransform, Transform skillSource)
    {
        base.Trigger(playerTransform, skillSource);

        // This effect is loaded by Name, while the other skills load theirs by Link.
        Effect = UnityEngine.Object.Instantiate(Resources.Load("SkillsEffects/" + Name)) as GameObject;

        Debug.Log(GameData.Instance.Player.AttackPos);

        // A player's zone lands on AttackPos, and an enemy's zone lands on the player.
        if(!IsEnemySkill)
            Effect.transform.position = GameData.Instance.Player.AttackPos;
        else
            Effect.transform.position = GameData.Instance.Player.transform.position;

        AttackZoneTrigger azt = Effect.GetComponent<AttackZoneTrigger>();
        azt.Damage = Damage;
        azt.FromPlayer = !IsEnemySkill;
        // The zone lasts one second longer than its particle system's duration.
        azt.TimeLeft = Effect.GetComponent<ParticleSystem>().main.duration + 1;
        azt.SkillId = Id;
    }
}

public class HealSkill : Skill
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Trigger(Transform playerTransform, Transform skillSource)
    {
        base.Trigger(playerTransform, skillSource);

        // The effect is placed at the player's x and z with y forced to 0.
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("SkillsEffects/" + Link), new Vector3(playerTransform.position.x, 0, playerTransform.position.z), Quaternion.identity) as GameObject;

        ParticleSystem = go.GetComponent<ParticleSystem>();
        ParticleSystem.Play();

        // Damage serves as the flat heal amount that Player.Heal adds to 6 percent of the Health
        // stat.
        GameData.Instance.Player.Heal(Damage);      
        
    }
}

public class LaserSkill : Skill
{
    [System.Xml.Serialization.XmlIgnore]
    public LaserSkillTrigger LaserSkillTrigger;
    public bool Triggered;

    public LaserSkill()
    {

    }

    public LaserSkill(Skill skill) : base(skill)
    {
        
    }

    public override void Initialize()
    {
        Triggered = false;

        base.Initialize();
    }

    /// <summary>
    /// Only one laser exists at a time. While its trigger object is alive, a repeated Trigger
    /// resets that trigger's ActualCd instead of spawning another. A destroyed trigger compares
    /// equal to null in Unity, which clears Triggered so the next call spawns a new laser.
    /// </summary>
    public override void Trigger(Transform playerTransform, Transform skillSource)
    {
        if (LaserSkillTrigger == null)
        {
            Triggered = false;
        }

        if (!Triggered)
        {
            base.Trigger(playerTransform, skillSource);

            var go = UnityEngine.Object.Instantiate(Resources.Load("SkillsEffects/" + Link), skillSource.position, playerTransform.rotation) as GameObject;

            ParticleSystem = go.GetComponent<ParticleSystem>();

            ParticleSystem.Play();

            LaserSkillTrigger = go.gameObject.AddComponent<LaserSkillTrigger>();
            LaserSkillTrigger.Damage = Damage;
            LaserSkillTrigger.FromPlayer = !IsEnemySkill;
            LaserSkillTrigger.SkillSource = skillSource;
            LaserSkillTrigger.SkillId = Id;

            Triggered = true;
        }
        else
        {
            LaserSkillTrigger.ActualCd = 0;
        }
    }
}

public class MeleeSkill : Skill
{
    [System.Xml.Serialization.XmlIgnore]
    public GameObject AttackZone;
    
    public override void Initialize()
    {
        base.Initialize();
    }
    
    public override void Trigger(Transform playerTransform, Transform skillSource)
    {
        base.Trigger(playerTransform, skillSource);

        // The cone is parented to the caster with worldPositionStays false, so it keeps its local
        // placement and follows the caster. TimeLeft 0.1 removes it within a fraction of a second.
        AttackZone = UnityEngine.Object.Instantiate(Resources.Load("SkillsEffects/" + "cone")) as GameObject;
        AttackZone.transform.SetParent(playerTransform, false);

        AttackZoneTrigger azt = AttackZone.GetComponent<AttackZoneTrigger>();
        azt.FromPlayer = !IsEnemySkill;
        azt.Damage = Damage;
        azt.TimeLeft = 0.1f;
        azt.SkillId = Id;
    }
}

public class RangeSkill : Skill
{
    [System.Xml.Serialization.XmlIgnore]
    public RangeSkillTrigger RangeSkillTrigger;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Trigger(Transform sourceTransform, Transform skillSource)
    {
        base.Trigger(sourceTransform, skillSource);

        // The projectile starts at the caster's right-wrist child, found by its hierarchy path.
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("SkillsEffects/" + Link), sourceTransform.Find("Character1_Ctrl_Reference/Character1_Ctrl_RightWristEffector").position, sourceTransform.rotation) as GameObject;

        ParticleSystem = go.GetComponent<ParticleSystem>();
        ParticleSystem.Play();

        // The velocity is 200 units per second along the projectile's forward axis.
        ParticleSystem.GetComponent<Rigidbody>().velocity = ParticleSystem.transform.TransformDirection(Vector3.forward * 200);

        RangeSkillTrigger = go.gameObject.AddComponent<RangeSkillTrigger>();
        RangeSkillTrigger.FromPlayer = !IsEnemySkill;
        RangeSkillTrigger.Damage = Damage;
        RangeSkillTrigger.Range = Range;
        RangeSkillTrigger.SkillId = Id;

    }
}

public class Skill
{
    [System.Xml.Serialization.XmlIgnore]
    public GameObject Icon;

    [System.Xml.Serialization.XmlIgnore]
    public ParticleSystem ParticleSystem;
    
    public string Name;
    public string Link;
    public string Description;
    
    public int Id;
    public int Cost;
    public int Range;
    public int Damage;
    public int ConditionEffect;

    public float Speed;
    public float ConditionTime;

    [System.Xml.Serialization.XmlIgnore]
    public Sprite Sprite;

    public bool IsEnemySkill;
    public EConditionType ConditionType;

    public Skill()
    {
        
    }

    /// <summary>
    /// Only the listed fields are copied. Cost, IsEnemySkill, Icon and ParticleSystem keep their
    /// defaults in the copy.
    /// </summary>
    public Skill(Skill skill)
    {
        Name = skill.Name;
        Link = skill.Link;
        Description = skill.Description;
        Id = skill.Id;
        Range = skill.Range;
        Damage = skill.Damage;
        Speed = skill.Speed;
        Sprite = skill.Sprite;
        ConditionEffect = skill.ConditionEffect;
        ConditionType = skill.ConditionType;
        ConditionTime = skill.ConditionTime;
    }

    public virtual void Initialize()
    {
        // For example, Link "fire" loads the sprite SkillsIcons/fireIco.
        Sprite = Resources.Load<Sprite>("SkillsIcons/" + Link + "Ico");
    }


    /// <summary>
    /// Does nothing by itself; each subclass calls it first.
    /// </summary>
    public virtual void Trigger(Transform playerTransform, Transform skillSource)
    {

    }
}
