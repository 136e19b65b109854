/*
 * Runs an NPC shop. On the first visit it steps through dialogue lines and then switches to the
 * trade UI. ItemId, ItemCurrentPrice, MoneyType and PriceTxt are parallel lists indexed by the
 * offer number passed to Buy. Each purchase doubles that offer's price.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Npc : MonoBehaviour
{
    public List<string> Dialogues;
    public int Id;
    public int DialogueIdx;
    public List<int> ItemId;
    public List<int> ItemCurrentPrice;
    public List<int> MoneyType;
    public Text DialogueTxt;
    public List<Text> PriceTxt;
    public GameObject NpcCanvas;
    public GameObject FirstTalkUI;
    public GameObject TalkUI;
    public bool FirstTalk = true;

    void Update()
    {
        if (TalkUI.activeSelf)
        {
            // While the trade UI is visible, the price labels are refreshed every frame from
            // ItemCurrentPrice.
            for(int i = 0; i < PriceTxt.Count; i++)
            {
                PriceTxt[i].text = ItemCurrentPrice[i].ToString();
            }
        }
    }

    public void Initialize()
    {
        NpcCanvas.SetActive(true);
        if (FirstTalk)
        {
            FirstTalkUI.SetActive(true);
            ShowDialogue();
        }
        else
        {
            TalkUI.SetActive(true);
        }
    }

    public void ShowDialogue()
    {
        DialogueTxt.text = Dialogues[DialogueIdx];
    }

    public void Next()
    {
        DialogueIdx++;

        if(DialogueIdx < Dialogues.Count)
        {
            ShowDialogue();
        }
        else
        {
            // Clearing FirstTalk makes later Initialize calls open the trade UI directly.
            FirstTalk = false;
            FirstTalkUI.SetActive(false);
            TalkUI.SetActive(true);
        }
    }

    public void Buy(int id)
    {
        // A MoneyType of -1 means the price is paid in gold. Any other value is the id of an
        // inventory item used as currency.
        if (MoneyType[id] == -1)
        {
            if (GameData.Instance.Player.Gold >= ItemCurrentPrice[id])
            {
                GameData.Instance.Player.Gold -= ItemCurrentPrice[id];
                // Prices double after each purchase, so an offer at 10 then costs 20, and then 40.
                ItemCurrentPrice[id] *= 2;
                GameData.Instance.Inventory.AddItem(GameData.Instance.ItemContainer.FindItemById(ItemId[id]), 1);
            }
        }
        else
        {
            // Inventory.RemoveItem takes nothing and returns false when fewer than the price are
            // held, so a failed payment grants no item.
            if (GameData.Instance.Inventory.RemoveItem(MoneyType[id], ItemCurrentPrice[id]))
            {
                ItemCurrentPrice[id] *= 2;
                GameData.Instance.Inventory.AddItem(GameData.Instance.ItemContainer.FindItemById(ItemId[id]), 1);
            }
        }

    }

    public void Close()
    {
        NpcCanvas.SetActive(false);
        FirstTalkUI.SetActive(false);
        TalkUI.SetActive(false);
    }
}

public class NpcElement
{
}
