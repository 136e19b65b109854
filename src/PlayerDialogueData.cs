/*
 * Saves and restores the ids of dialogues already shown by handing the list reference to or from
 * PlayerDialogueManager; the entries are not copied.
 */
using System.Collections.Generic;

public class PlayerDialogueData
{
    public List<int> Seen;

    public PlayerDialogueData()
    {
        Seen = new List<int>();
    }

    public void LoadPlayerDialogueData()
    {
        GameData.Instance.PlayerDialogueManager.Seen = Seen;
    }

    public void SavePlayerDialogueData()
    {
        Seen = GameData.Instance.PlayerDialogueManager.Seen;
    }
}
