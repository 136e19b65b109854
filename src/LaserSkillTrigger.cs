/*
 * Drives a laser that follows its source for LaserCd seconds and then destroys itself. Each frame
 * it sphere-casts forward. On a fight map it sends TakeDamageLaser with the skill id to every hit
 * on the opposing layer. Off a fight map, the first hit starts loading a fight against that
 * enemy's group.
 */
using UnityEngine;

public class LaserSkillTrigger : MonoBehaviour
{
    public float LaserCd = 1;
    public int Damage;
    public int SkillId;

    public float ActualCd;
    public bool LoadingFight;

    public bool FromPlayer;
    public Transform SkillSource;
    // Start is called before the first frame update
    void Start()
    {
        LoadingFight = false;
        ActualCd = 0;

    }

    // Update is called once per frame
    void Update()
    {
        // Elapsed lifetime in seconds, starting from 0 in Start.
        ActualCd += Time.deltaTime;

        if (ActualCd >= LaserCd)
        {
            Destroy(gameObject);
            ActualCd = 0;
        }
        else
        {
            transform.position = SkillSource.position;
            transform.rotation = SkillSource.parent.rotation;

            int layerMask = 0;
            // Player lasers hit the Enemy layer, and all other lasers hit the Player layer.
            if (FromPlayer)
            {
                layerMask = LayerMask.GetMask("Enemy");

            }
            else
            {
                layerMask = LayerMask.GetMask("Player");

            }
            // Radius 5 and reach 40 along the forward direction, cast again every frame, so one
            // target can take damage on many frames.
            RaycastHit[] hits = Physics.SphereCastAll(transform.position, 5, transform.TransformDirection(Vector3.forward), 40, layerMask);
            foreach (RaycastHit hit in hits)
            {

                if (GameData.Instance.FightMap)
                {
                    hit.transform.SendMessage("TakeDamageLaser", SkillId);
                }
                else if (!LoadingFight)
                {
                    // Set before the call so that no later hit on this laser calls LoadFight
                    // again.
                    LoadingFight = true;
                    GameData.Instance.LoadFight(hit.transform.GetComponent<EnemyGroupController>().EnemyGroup, "fight1");

                }
            }
        }

    }
}
