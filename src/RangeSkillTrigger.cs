/*
 * Controls a projectile that destroys itself once it is farther than Range from where it started.
 * On a fight map, the first collider on the opposing layer gets TakeDamage with the skill id, and
 * the projectile is destroyed. Elsewhere, touching an enemy starts loading a fight against that
 * enemy's group, once.
 */
using UnityEngine;

public class RangeSkillTrigger : MonoBehaviour
{
    public int Range;
    public int Damage;
    public int SkillId;


    public Vector3 StartPos;
    public bool FromPlayer;
    public bool LoadingFight;
    // Start is called before the first frame update
    void Start()
    {
        LoadingFight = false;
        // Recorded so Update can measure the distance travelled; with Range 10, the projectile is
        // removed past 10 units.
        StartPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(StartPos, transform.position) > Range)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if(GameData.Instance.FightMap){

            if (FromPlayer){
                if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    other.SendMessage("TakeDamage", SkillId);
                    Destroy(gameObject);
                }
            }
            else
            {
                if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    other.SendMessage("TakeDamage", SkillId);
                    Destroy(gameObject);
                }
            }
        }
        else{
            if (other.gameObject.layer == LayerMask.NameToLayer("Enemy") && !LoadingFight){
                Destroy(gameObject);
                // Destroy takes effect only at the end of the frame, so this flag blocks a second
                // fight load from another trigger in the same frame.
                LoadingFight = true;
                
                GameData.Instance.LoadFight(other.GetComponent<EnemyGroupController>().EnemyGroup, "fight1");
                
            }
        }
    }
}
