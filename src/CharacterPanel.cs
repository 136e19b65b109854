/*
 * Equips items from an inventory slot onto the character. Modules go into one slot per module
 * type, weapons into a single slot, and the player's stats are recomputed after either. Enabling
 * the panel flags a menu as open and requests a banner unless the noAds preference exists, and
 * disabling it reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterPanel : MonoBehaviour
{
    public WeaponSlot WeaponSlot;
    /// <summary>
    /// Sized one past the last module type so each EModuleType value indexes its own slot; with
    /// Speed = 4 that gives five slots.
    /// </summary>
    public ModuleSlot[] ModuleSlots = new ModuleSlot[(int) EModuleType.Speed + 1];


    public void EquipModule(ItemData itemData)
    {
        int type = (int) ((Module) itemData.Item).Type;

        if (ModuleSlots[type].ItemData == null)
        {
            ModuleSlots[type].SetItem(itemData);
        }
        else
        {
            // When the slot is already filled, only the new amount is added and the held item is
            // kept.
            ModuleSlots[type].AddItem(itemData.Amount);
        }
    }

    public void EquipWeapon(ItemData itemData)
    {
        if (WeaponSlot.ItemData != null)
        {
            // The weapon being replaced goes back into the inventory first.
            GameData.Instance.Inventory.AddItem(WeaponSlot.ItemData);
        }
        WeaponSlot.SetItem(itemData);

    }

    public void Equip(ItemSlot slot)
    {
        if (slot.ItemData.Item is Module)
        {
            this.EquipModule(slot.ItemData);
        }
        else if ( slot.ItemData.Item is Weapon)
        {
            this.EquipWeapon(slot.ItemData);
        }
        GameData.Instance.Player.ComputeStats();
    }

    private void OnEnable()
    {
        GameData.Instance.IsMenuOpen = true;
        if (!PlayerPrefs.HasKey("noAds")) {
            GameData.Instance.AdManager.RequestBanner();
        }
    }
 
    private void OnDisable()
    {
        GameData.Instance.IsMenuOpen = false;
        if (!PlayerPrefs.HasKey("noAds")) {
            GameData.Instance.AdManager.CloseBanner();
        }
    }

}
