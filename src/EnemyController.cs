/*
 * Drives one spawned enemy each frame. When Health drops to zero it destroys itself and reports
 * the kill; it fires any skill whose range reaches the player, chases the player through a
 * NavMeshAgent, and counts down an active condition. Start resolves the Enemy template by Link
 * when none was assigned, then sets agent speed and attack cooldown; Update relies on both. Damage
 * arrives through the TakeDamage coroutine, which looks up the hitting skill by id, while
 * TakeDamageLaser throttles laser hits with its own cooldown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

public class EnemyController : MovementController 
{
    public Enemy Enemy;
    public string EName;
    public Image HealthBar;
    public SkillCooldown SkillCooldown;
    public SkillCooldown LaserCd;
    public bool Chase;
    public Renderer Renderer;
    public Transform SkillSource;
    public EConditionType ConditionType;
    public float ConditionTime;
    public Color NormalColor;

    public override void Start()
    {
        LaserCd = gameObject.AddComponent<SkillCooldown>();
        LaserCd.Cooldown = 0.5f;
        NormalColor = Renderer.material.color;
        if (Enemy == null)
        {
            // Enemies not given an Enemy by FightSpawnArea find their template by matching Link
            // against EName; the copy gives this enemy its own Health.
            Enemy = new Enemy(GameData.Instance.EnemyContainer.Enemies.Find(e => e.Link == EName));
        }
        var moveAnim = Enemy.Link + "Run";
        this.GetComponent<Animation>()[moveAnim].speed = 1.3f;
        this.Enemy.Initialize();
        this.transform.Find("EnemyCanvas/GroupInfos").gameObject.SetActive(false);
        // LaserCd was just added, so a count of one means no attack cooldown exists yet and one is
        // created; otherwise the SkillCooldown field must already be set.
        if (GetComponents<SkillCooldown>().Length == 1)
        {
            SkillCooldown = gameObject.AddComponent<SkillCooldown>();
        }
        this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = this.Enemy.MovementSpeed;
        // Example: AttackSpeed 50 gives a cooldown of 100 / 50 = 2, so higher AttackSpeed means
        // shorter waits.
        SkillCooldown.Cooldown = 100 / Enemy.AttackSpeed;
        base.Start();
	}

    public override void Update()
    {
        if (Enemy.Health <= 0)
        {
            // Destroy takes effect at the end of the frame, so the rest of Update still runs; the
            // parent SpawnArea gets the EnemyKilled message.
            Destroy(this.gameObject);
            this.transform.parent.GetComponent<SpawnArea>().SendMessage("EnemyKilled");
            GameData.Instance.GameDataContainer.GameStatisticsData.TotalEnemyKill[Enemy.Id]++;
            // The achievement named by AchName advances by one, and the result callback does
            // nothing.
            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(Enemy.AchName, 1, (bool success) =>
            {
            });
        }
        // Every skill whose Range reaches the player is tried each frame, but all of them share
        // one SkillCooldown inside Attack.
        for (var i = 0; i < Enemy.Skills.Count(); i++)
        {
            if (Vector3.Distance(this.transform.position, GameData.Instance.Player.transform.position) <= Enemy.Skills[i].Range)
            {
                Attack(i);
            }
        }

        if (Chase)
        {
            // Turns toward the player by 5 * deltaTime of the remaining angle each frame, easing
            // in rather than snapping.
            this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(GameData.Instance.Player.transform.position - transform.position), 5 * Time.deltaTime);
            // Beyond the agent's stoppingDistance the enemy paths to the player and plays Run;
            // inside it the agent stops and Idle plays once, on the frame IsMoving flips.
            if (Vector3.Distance(transform.position, GameData.Instance.Player.transform.position) > this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance)
            {
                this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
                this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(GameData.Instance.Player.transform.position);
                this.transform.GetComponent<Animation>().CrossFade(Enemy.Link + "Run");
                IsMoving = true;
            }
            else if (IsMoving)
            {
                this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                this.transform.GetComponent<Animation>().CrossFade(Enemy.Link + "Idle");
                IsMoving = false;
            }
        }

        // ConditionTime counts down to zero, then RemoveCondition runs once and sets ConditionType
        // back to None.
        if (ConditionTime > 0)
        {
            ConditionTime -= Time.deltaTime;
        }
        else if (ConditionType != EConditionType.None)
        {
            RemoveCondition();
        }
    }

    public IEnumerator TakeDamage(int id)
    {
        var skill = GameData.Instance.SkillContainer.FindSkillById(id);
        var dmg = skill.Damage;
        // Example: skill Damage 10, player Bonus 2.7 and Damage stat 3 give 10 + 2 + 3 = 15,
        // because the cast drops the fraction.
        dmg += (int)GameData.Instance.Player.Bonus + GameData.Instance.Player.GetStat(EStatType.Damage);
        this.Enemy.Health -= dmg;
        DamagePopUp(dmg);
        // Health is cast to float so the fill is a fraction; for example, 30 of 120 gives 0.25.
        HealthBar.fillAmount = (float)Enemy.Health / Enemy.MaxHealth;
        // A skill with a condition tints the enemy through ApplyCondition instead of the red
        // flash; otherwise the material shows red for 0.3 seconds and then returns to NormalColor.
        if (skill.ConditionTime != 0)
        {
            ApplyCondition(skill);
        }
        else
        {
            Renderer.material.SetColor("_Color", new Color(1, 0, 0, 1));
            yield return new WaitForSeconds(.3F);
            Renderer.material.SetColor("_Color", NormalColor);
        }
    }

    public void TakeDamageLaser(int id)
    {
        // Calls made while LaserCd is running are dropped, so laser damage lands at most once per
        // 0.5 cooldown.
        if (LaserCd.Ready)
        {
            LaserCd.StartCooldown();
            StartCoroutine(TakeDamage(id));
        }
    }

    public void Attack(int skillId)
    {
        // The attack cooldown must be ready, and either the enemy must stand still or the skill
        // must be a RangeSkill or LaserSkill, which can fire while moving.
        if (this.SkillCooldown.Ready && !IsMoving || this.SkillCooldown.Ready && Enemy.Skills[skillId] is RangeSkill || this.SkillCooldown.Ready && Enemy.Skills[skillId] is LaserSkill)
        {
            Enemy.Skills[skillId].IsEnemySkill = true;
            this.GetComponent<Animation>().CrossFade(Enemy.Link + "Attack");
            Enemy.Skills[skillId].Trigger(this.transform, SkillSource);
            SkillCooldown.StartCooldown();
        }
    }

    private void DamagePopUp(int dmg)
    {
        // The DamagePopUp prefab comes from Resources, and its Text shows the damage number.
        var damagePopUpGo = Instantiate(Resources.Load("DamagePopUp"), this.transform.position, this.transform.rotation) as GameObject;
        var damagePopUp = damagePopUpGo.GetComponent<DamagePopUp>();
        damagePopUp.GetComponent<Text>().text = dmg.ToString();
    }

    public void ApplyCondition(Skill skill)
    {
        if (skill.ConditionType == EConditionType.Slow)
        {
            // The slow is taken from the template MovementSpeed rather than the current agent
            // speed, so a second slow replaces the first instead of adding to it.
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = this.Enemy.MovementSpeed - skill.ConditionEffect;
        }
        else if (skill.ConditionType == EConditionType.Burn)
        {
            
        }
        ConditionType = skill.ConditionType;
        ConditionTime = skill.ConditionTime;
        Renderer.material.SetColor("_Color", new Color(0, 0, 1, 1));
    }

    public void RemoveCondition()
    {
        if (ConditionType == EConditionType.Slow)
        {
            this.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = this.Enemy.MovementSpeed;
        }
        // Speed is restored only for Slow, but the color always returns to the NormalColor
        // captured in Start.
        Renderer.material.SetColor("_Color", NormalColor);
        ConditionType = EConditionType.None;
    }
}
