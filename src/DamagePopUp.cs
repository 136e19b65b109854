using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rises one unit per frame and destroys itself when the SkillCooldown on the same object finishes.
/// </summary>
public class DamagePopUp : MonoBehaviour
{
    private SkillCooldown Cooldown;
    // Start is called before the first frame update
    void Start()
    {
        Cooldown = transform.GetComponent<SkillCooldown>();
        Cooldown.StartCooldown();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        if (Cooldown.Ready)
        {
            Destroy(gameObject);
        }
 
    }
}
