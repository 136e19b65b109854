/*
 * Keeps a grid of 16 item slots, two module slots and one weapon slot, and stacks each added item
 * onto the first slot already holding that Item, or else into the first empty slot. The add and
 * remove overloads taking an id, a name or an ItemData all funnel into the same slot lookups. The
 * drag handlers lift the pressed item image onto an overlay, move it with the pointer, and on
 * release raycast for a target slot to merge into or swap with. The image then goes back under its
 * original slot. A click without a drag opens an ItemPopUp for that slot, and Equip hands the
 * remembered slot to the character panel.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inventory : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public WeaponSlot WeaponSlot;
    public Text GoldTxt;
    public ItemPopUp ItemPopUp;
    public ItemSlot OnSlot;
    public GameObject DraggedItemImage;
    public GameObject DraggedSlot;
    public GameObject DraggedOnTop;
    /// <summary>
    /// Both constants are compile-time values, so sizing these arrays from them works even though
    /// they are declared further down.
    /// </summary>
    public ItemSlot[] ItemSlots = new ItemSlot[numItemSlots];
    public ModuleSlot[] ModuleSlots = new ModuleSlot[numModuleSlots];
    public bool Dragging;
    public const int numItemSlots = 16;
    public const int numModuleSlots = 2;

    private bool pointerDown;

    public void AddItem(Item itemToAdd, int amount = 1)
    {
        // The statistics total counts every added amount, whether or not the loop below finds a
        // slot for it.
        GameData.Instance.GameDataContainer.GameStatisticsData.TotalItems[itemToAdd.Id] += amount;

        // ItemExists gives -1 when no slot holds this Item; otherwise the amount is stacked onto
        // that slot.
        int slotExist = ItemExists(itemToAdd);
        if (slotExist == -1)
        {
            // Slots are scanned in array order, so a new item always lands in the lowest-index
            // empty slot.
            for (int i = 0; i < ItemSlots.Length; i++)
            {
                if (ItemSlots[i].ItemData == null)
                {
                    ItemData itemData = new ItemData(itemToAdd, amount);
                    ItemSlots[i].SetItem(itemData);
                    break;
                }
            }
        }
        else
        {
            ItemSlots[slotExist].AddItem(amount);
        }
    }

    public void AddItem(int id, int amount = 1)
    {
        Item itemToAdd = GameData.Instance.ItemContainer.FindItemById(id);
        AddItem(itemToAdd, amount);
    }

    public void AddItem(ItemData itemData)
    {
        AddItem(itemData.Item, itemData.Amount);
    }

    public int ItemExists(Item item)
    {
        // Empty slots are skipped by the null check. Only the first matching index is returned, or
        // -1 if none matches.
        return System.Array.FindIndex(ItemSlots, i => i.ItemData != null && i.ItemData.Item == item);
    }

    public int ItemExists(string name)
    {
        // This matches by Name, so the first slot whose item has this name wins.
        return System.Array.FindIndex(ItemSlots, i => i.ItemData != null && i.ItemData.Item.Name == name);
    }

    public bool RemoveItem(string name, int amount)
    {
        int i =  ItemExists(name);
        // Removal is all or nothing: holding 3 and asking for 5 returns false and leaves the slot
        // unchanged. ItemSlot.RemoveItem empties the slot when the amount reaches zero.
        if (i != -1 && ItemSlots[i].ItemData.Amount >= amount)
        {
            ItemSlots[i].RemoveItem(amount);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool RemoveItem(int id, int amount)
    {
        // The item is resolved through ItemContainer first and then checked with the same
        // all-or-nothing rule as the name overload.
        Item item = GameData.Instance.ItemContainer.FindItemById(id);
        int i = ItemExists(item);
        if (i != -1 && ItemSlots[i].ItemData.Amount >= amount)
        {
            ItemSlots[i].RemoveItem(amount);
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void OnBeginDrag(PointerEventData ped)
    {
        // Only an object named "Item" starts a drag; pressing any other part of the panel leaves
        // Dragging false.
        if (ped.pointerEnter.name == "Item")
        {
            DraggedItemImage = ped.pointerEnter;
            Dragging = true;
            // The parent slot is remembered so the image can be returned to it. Reparenting onto
            // DraggedOnTop draws the image above the other slots while it moves.
            DraggedSlot = DraggedItemImage.transform.parent.gameObject;
            DraggedItemImage.transform.SetParent(DraggedOnTop.transform);
        }
    }

    public virtual void OnDrag(PointerEventData ped)
    {
        if (Dragging)
        {
            DraggedItemImage.transform.position = ped.position;
        }
    }

    public virtual void OnEndDrag(PointerEventData ped)
    {
        if (Dragging)
        {
            Dragging = false;

            EventSystem eventSystem = EventSystem.current;
            List<RaycastResult> results = new List<RaycastResult>();
            eventSystem.RaycastAll(ped, results);

            // The dragged Item is read before any swap below changes what the source slot holds.
            Item thisItem = DraggedSlot.GetComponent<ItemSlot>().ItemData.Item;

            foreach (RaycastResult result in results)
            {
                ItemSlot otherSlot = result.gameObject.GetComponent<ItemSlot>();
                Debug.Log(otherSlot);
                // The results include every UI object under the pointer, so anything without an
                // ItemSlot, and the source slot itself, is skipped.
                if (otherSlot != null && otherSlot != DraggedSlot.GetComponent<ItemSlot>())
                {
                    // For the same Item, the whole stack moves: the target gains the full amount
                    // and the source loses it, which empties the source. The break stops any
                    // further results from being handled.
                    if (otherSlot.ItemData != null && otherSlot.ItemData.Item == DraggedSlot.GetComponent<ItemSlot>().ItemData.Item)
                    {
                        otherSlot.AddItem(DraggedSlot.GetComponent<ItemSlot>().ItemData.Amount);
                        DraggedSlot.GetComponent<ItemSlot>().RemoveItem(DraggedSlot.GetComponent<ItemSlot>().ItemData.Amount);
                        break;
                    }
                    else
                    {
                        // WeaponSlot and ModuleSlot derive from ItemSlot, so the typed slots are
                        // tested first. They accept only a Weapon or a Module; any other item
                        // leaves both slots as they were.
                        if (otherSlot is WeaponSlot)
                        {
                            if (thisItem is Weapon)
                            {
                                SwapItems(DraggedSlot.GetComponent<ItemSlot>(), otherSlot);
                            }
                        }
                        else if (otherSlot is ModuleSlot)
                        {
                            if (thisItem is Module)
                            {
                                SwapItems(DraggedSlot.GetComponent<ItemSlot>(), otherSlot);
                            }
                        }
                        else if (otherSlot != null)
                        {
                            SwapItems(DraggedSlot.GetComponent<ItemSlot>(), otherSlot);
                        }
                    }
                }
            }
            
            // Whatever happened above, the image is reparented under its original slot and centred
            // there.
            DraggedItemImage.transform.SetParent(DraggedSlot.transform);
            DraggedItemImage.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
    }

    public void SwapItems(ItemSlot slotFrom, ItemSlot slotTo)
    {
        // The target may be empty, in which case SetItem(null) clears the source slot and the
        // dragged item simply moves.
        ItemData tempItem = slotFrom.ItemData;
        slotFrom.SetItem(slotTo.ItemData);
        slotTo.SetItem(tempItem);
    }

    public int GetSlotNumber(GameObject g)
    {
        // Every non-digit run is removed, so a name like "Slot12" becomes "12" and returns 12.
        string digits = Regex.Replace(g.name, "[^0-9]+", string.Empty);
        return System.Convert.ToInt32(digits);
    } 

    public void SetModule(Module module, int slot)
    {
        // The slot index must be 0 or 1 to fit the two-element ModuleSlots array.
        ModuleSlots[slot].SetItem(new ItemData(module, 1));
    }

    public void SetWeapon(Weapon weapon)
    {
        WeaponSlot.SetItem(new ItemData(weapon, 1));
    }
    public void UpdateGold()
    {
        GoldTxt.text = GameData.Instance.Player.Gold.ToString();
    }

    private void OnEnable()
    {
        GameData.Instance.IsMenuOpen = true;

        UpdateGold();

        // The banner is requested only when no PlayerPrefs key named noAds exists; OnDisable
        // applies the same check before closing it.
        if (!PlayerPrefs.HasKey("noAds"))
        {
            GameData.Instance.AdManager.RequestBanner();
        }
    }

    private void OnDisable()
    {
        GameData.Instance.IsMenuOpen = false;

        ItemPopUp.gameObject.SetActive(false);
        // Resetting pointerDown lets the first release after reopening the inventory open a popup
        // instead of closing one.
        pointerDown = false;
        if (!PlayerPrefs.HasKey("noAds"))
        {
            GameData.Instance.AdManager.CloseBanner();
        }
    }

    private void Update()
    {
    }

    public void OnPointerDown(PointerEventData ped)
    {
    }

    public void OnPointerUp(PointerEventData ped)
    {
        // pointerDown marks an open popup. A release with no drag and no popup opens one, and the
        // next release closes it. Unity's input module sends pointer-up before end-drag, so
        // Dragging is still true on the release that ends a drag, and no popup opens then.
        if (!Dragging && !pointerDown)
        {
            if (ped.pointerEnter.name == "Item")
            {
                // The slot is the parent of the "Item" image. It is stored in OnSlot so that Equip
                // knows which slot to act on.
                OnSlot = ped.pointerEnter.transform.parent.gameObject.GetComponent<ItemSlot>();
                ItemPopUp.Initialize(OnSlot.ItemData, ped.position);
                pointerDown = true;
            }
        }
        else if (pointerDown)
        {
            ItemPopUp.gameObject.SetActive(false);
            pointerDown = false;
        }
    }

    public void Equip()
    {
        // Equip works on the slot from the most recent popup and empties that slot after handing
        // it to the character panel.
        GameData.Instance.CharacterPanel.Equip(OnSlot);
        OnSlot.SetItem(null);
    }
}
