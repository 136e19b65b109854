/*
 * Shows this trigger's dialogue when a collider on the Player layer enters it.
 */
using UnityEngine;

public class PlayerDialogueTrigger : MonoBehaviour 
{
    public int Id;
	
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            GameData.Instance.PlayerDialogueManager.Show(Id);
        }
    }
}
