/*
 * An item slot that recomputes the player's stats after every content change.
 */
using UnityEngine;

public class ModuleSlot : ItemSlot
{
    public override void SetItem(ItemData itemData)
    {
        base.SetItem(itemData);
        GameData.Instance.Player.ComputeStats();
    }
}
