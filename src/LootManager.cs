/*
 * Shows a loot window with gold and power counters that animate up to their totals, plus one
 * ItemSlot per distinct item. One Initialize overload groups an enemy group's loot list, and the
 * other takes an id-to-count dictionary. Close credits gold and power to the player and recomputes
 * stats. TakeAll adds every looted item to the inventory, then closes the window and saves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LootManager : MonoBehaviour
{
    public ItemSlot[] ItemSlots;
    public Inventory Inventory;
    public int Gold, Power;
    public Text GoldTxt, PowerTxt;
    public GameObject LootCanvas;

    private int goldCount, powerCount;

    public void Initialize(EnemyGroup enemyGroup)
    {
        GameObject loot = gameObject.transform.Find("Loot").gameObject;
        Gold = enemyGroup.Gold;
        Power = enemyGroup.Power;
        StartCoroutine(CountTo(Gold, Power));

        // Duplicate ids are counted, so a list of [5, 5, 7] becomes (5, 2) and (7, 1), giving one
        // slot for each id.
        var loots = enemyGroup.LootsList.GroupBy(v => v).Select(grp => new { value = grp.Key, count = grp.Count() });
        ItemSlots = new ItemSlot[loots.Count()];
        for (int i = 0; i < loots.Count(); i++)
        {
            ItemSlots[i] = Instantiate((GameObject) Resources.Load("ItemSlot"), loot.transform, false).GetComponent<ItemSlot>();
            ItemData itemData = new ItemData(GameData.Instance.ItemContainer.Items.Find(it => it.Id == loots.ElementAt(i).value), loots.ElementAt(i).count);
            
            ItemSlots[i].SetItem(itemData);
        }
    }

    IEnumerator CountTo(int targetGold, int targetPower)
    {
        int startGold = goldCount;
        int startPower = powerCount;
        // The counters are lerped over 0.5 seconds; at 0.25 seconds, a count heading from 0 to 100
        // shows 50.
        for (float timer = 0; timer < 0.5f; timer += Time.deltaTime)
        {
            float progress = timer / 0.5f;
            goldCount = (int)Mathf.Lerp(startGold, targetGold, progress);
            GoldTxt.text = "+" + goldCount;

            powerCount = (int)Mathf.Lerp(startPower, targetPower, progress);
            PowerTxt.text = "+" + powerCount;

            yield return null;
        }
        // The loop stops before progress reaches 1, so the exact targets are set here.
        goldCount = targetGold;
        GoldTxt.text = "+" + goldCount;
        powerCount = targetPower;
        PowerTxt.text = "+" + powerCount;
    }

    public void Initialize(int gold, int power, Dictionary<int, int> loots)
    {
        GameObject loot = gameObject.transform.Find("Loot").gameObject;
        Gold = gold;
        Power = power;
        StartCoroutine(CountTo(Gold, Power));

        // Each dictionary key is an item id and its value is the amount for that slot.
        ItemSlots = new ItemSlot[loots.Count()];
        for (int i = 0; i < loots.Count(); i++)
        {
            ItemSlots[i] = Instantiate((GameObject)Resources.Load("ItemSlot"), loot.transform, false).GetComponent<ItemSlot>();
            ItemData itemData = new ItemData(GameData.Instance.ItemContainer.Items.Find(it => it.Id == loots.ElementAt(i).Key), loots.ElementAt(i).Value);

            ItemSlots[i].SetItem(itemData);
        }
    }

    public void Close()
    {
        // Close alone grants only gold and power; the items are added only through TakeAll.
        GameData.Instance.Player.AddGold(Gold);
        GameData.Instance.Player.PlayerPower += Power;
        GameData.Instance.Player.ComputeStats();
        gameObject.SetActive(false);
    }

    public void TakeAll()
    {
        foreach (ItemSlot item in ItemSlots)
        {
            GameData.Instance.Inventory.AddItem(item.ItemData.Item, item.ItemData.Amount);
        }
        Close();
        GameData.Instance.ResaveData();
    }
}
