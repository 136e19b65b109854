using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Bag, weapon and module slots saved as item ids and amounts, -1 for an empty slot. Loading puts
/// back the container's own Item objects, which Inventory compares by reference.
/// </summary>
public class InventoryData
{
    public int[] ItemIds;
    public int[] Amounts;

    private static List<ItemSlot> Slots()
    {
        var slots = new List<ItemSlot>(GameData.Instance.Inventory.ItemSlots);
        slots.Add(GameData.Instance.CharacterPanel.WeaponSlot);
        slots.AddRange(GameData.Instance.CharacterPanel.ModuleSlots);
        return slots;
    }

    public void LoadInventoryData()
    {
        // A new game has nothing saved yet.
        if (ItemIds == null)
        {
            return;
        }
        List<ItemSlot> slots = Slots();
        for (var i = 0; i < slots.Count; i++)
        {
            // SetItem, not AddItem, so loading does not count towards the statistics.
            slots[i].SetItem(ItemIds[i] == -1 ? null : new ItemData(GameData.Instance.ItemContainer.FindItemById(ItemIds[i]), Amounts[i]));
        }
    }

    public void SaveInventoryData()
    {
        List<ItemSlot> slots = Slots();
        ItemIds = slots.Select(s => s.ItemData == null ? -1 : s.ItemData.Item.Id).ToArray();
        Amounts = slots.Select(s => s.ItemData == null ? 0 : s.ItemData.Amount).ToArray();
    }
}
