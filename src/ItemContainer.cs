using System.Collections.Generic;

/// <summary>
/// Every item, read from Resources/Items.xml; ids run 0..n-1 in list order.
/// </summary>
public class ItemContainer
{
    public List<Item> Items;

    public Item FindItemById(int id)
    {
        return Items.Find(i => i.Id == id);
    }
}
