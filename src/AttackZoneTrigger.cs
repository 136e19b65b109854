/*
 * Counts down the lifetime of a spawned skill-effect object and destroys it once TimeLeft falls
 * below zero. On a fight map, a collider that enters the zone on the opposing layer is sent
 * TakeDamage with SkillId. Off a fight map, touching an enemy starts loading a fight.
 */
using UnityEngine;

public class AttackZoneTrigger : MonoBehaviour
{
    public int Damage;

    public int SkillId;

    public CapsuleCollider Capsule;

    public float TimeLeft;

    public float TimeSpent;

    public bool FromPlayer, LoadingFight;

    void Start()
    {
        TimeSpent = 0.0f;
        LoadingFight = false;
    }

    void Update()
    {

        TimeLeft -= Time.deltaTime;

        if (TimeLeft < 0)
            Destroy(gameObject);

        TimeSpent += Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (GameData.Instance.FightMap)
        {
            if (FromPlayer)
            {
                if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    other.SendMessage("TakeDamage", SkillId);
                }

                // This check runs only when something enters the zone, so once 0.7 seconds have
                // passed the next entry turns the player's capsule off.
                if(TimeSpent >= 0.7f)
                    Capsule.enabled = false;
            }
            else
            {
                if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    other.SendMessage("TakeDamage", SkillId);
                }
            }
        }
        else
        {
            if(other.gameObject.layer == LayerMask.NameToLayer("Enemy") && !LoadingFight)
            {
                // The flag is set before the load starts, so a second enemy touching this zone
                // does not start another load.
                LoadingFight = true;
                GameData.Instance.LoadFight(other.gameObject.GetComponent<EnemyGroupController>().EnemyGroup, "fight1");
            }
        }
    }
}
