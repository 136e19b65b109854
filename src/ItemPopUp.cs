/*
 * Fills a popup with an item's name and description at a screen position, pulled left when it
 * would cross the right screen edge. It sizes the two background boxes to fit their text and shows
 * the Equip button only for modules. Inventory.OnPointerUp calls Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPopUp : MonoBehaviour
{
    public GameObject ItemName;
    public GameObject ItemDesc;
    public GameObject EquipBtn;
    public Text ItemNameTxt;
    public Text ItemDescTxt;
    public ItemData ItemData;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        
    }

    public void Initialize(ItemData itemData, Vector3 pos)
    {
        ItemData = itemData;

        Item itemInfo = itemData.Item;

        // Example: a width of 300 at x 900 on a 1000-pixel screen gives 1200 > 1000, so x becomes
        // 700 and the popup ends at the edge.
        if (((RectTransform) transform).rect.width + pos.x > Screen.width)
        {
            pos = new Vector3(Screen.width - ((RectTransform)transform).rect.width, pos.y, pos.z);
        }

        transform.position = pos;
        gameObject.SetActive(true);
        ItemNameTxt.text = itemInfo.Name;
        ItemDescTxt.text = itemInfo.Description;
        // Each background is the text's preferred size plus 30 pixels in both directions.
        ItemDesc.GetComponent<RectTransform>().sizeDelta = new Vector2 (ItemDescTxt.preferredWidth + 30, ItemDescTxt.preferredHeight + 30);
        ItemName.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemNameTxt.preferredWidth + 30, ItemNameTxt.preferredHeight + 30);

        EquipBtn.SetActive(itemInfo is Module);
    }

}
