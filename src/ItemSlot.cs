/*
 * Holds one slot's ItemData and mirrors it into an image and a quantity label, with null ItemData
 * meaning the slot is empty. SetItem replaces the contents, while AddItem and RemoveItem change
 * the amount in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlot : MonoBehaviour
{
    public ItemData ItemData;
    public Image ItemImage;
    public Text ItemQuantity;

    public ItemSlot()
    {
    }

    public ItemSlot(ItemData itemData, Image itemImage)
    {
        ItemData = itemData;
        ItemImage = itemImage;
        ItemQuantity.text = itemData.Amount.ToString();
    }
    
    /// <summary>
    /// This is virtual so that ModuleSlot can react to every content change.
    /// </summary>
    public virtual void SetItem(ItemData itemData)
    {
        ItemData = itemData;
        if (ItemData != null)
        {
            ItemImage.sprite = ItemData.Item.Sprite;
            ItemQuantity.text = ItemData.Amount.ToString();
            ItemImage.enabled = true;
        }
        else
        {
            ItemImage.enabled = false;
            ItemImage.sprite = null;
            ItemQuantity.text = string.Empty;
        }
    }

    /// <summary>
    /// ItemData must not be null here, so this is only used on occupied slots.
    /// </summary>
    public void AddItem(int amount)
    {
        ItemData.Amount += amount;
        ItemQuantity.text = ItemData.Amount.ToString();
    }

    public void RemoveItem(int amount)
    {
        ItemData.Amount -= amount;
        ItemQuantity.text = ItemData.Amount.ToString();
        // Any result of zero or less empties the slot; for example, removing 5 from 3 gives -2 and
        // clears it.
        if (ItemData.Amount <= 0)
        {
            ItemData = null;
            ItemImage.enabled = false;
            ItemQuantity.text = string.Empty;
        }
    }
}
