/*
 * An item slot that hides its quantity label when it starts.
 */
using UnityEngine;

public class WeaponSlot : ItemSlot
{
    private void Start()
    {
        ItemQuantity.enabled = false;
    }
}
