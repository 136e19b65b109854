/*
 * Pairs an item with a stack count; both constructors default the count to 1.
 */
using UnityEngine;

public class ItemData
{
    public Item Item;
    public int Amount;

    public ItemData()
    {
        Amount = 1;
    }

    public ItemData(Item item, int amount = 1)
    {
        this.Item = item;
        this.Amount = amount;
    }
}
