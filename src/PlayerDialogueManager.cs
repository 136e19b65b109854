/*
 * Shows each dialogue at most once while Seen holds its id; the id is an index into
 * PlayerDialogues, not PlayerDialogue.Id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDialogueManager : MonoBehaviour 
{
    public List<PlayerDialogue> PlayerDialogues;
    public List<int> Seen;
	
    public void Show(int id)
    {
        if (!Seen.Contains(id))
        {
            PlayerDialogues[id].gameObject.SetActive(true);
            Seen.Add(id);
        }
    }

    public void Close(int id)
    {
        PlayerDialogues[id].gameObject.SetActive(false);
    }
}
