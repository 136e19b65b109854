/// <summary>
/// Holds a saveable snapshot of NPC state, sized from GameData.Instance.Npcs at construction, so
/// that array must be filled first. SaveNpcData copies each NPC's FirstTalk flag and current prices
/// in, and LoadNpcData writes them back, matched by index.
/// </summary>
public class NpcData
{
    public int[] Id;
    public int[][] ItemCurrentPrice;
    public bool[] FirstTalk;
    public NpcData()
    {
        // Id is allocated only for its length, which bounds the save and load loops.
        Id = new int[GameData.Instance.Npcs.Length];
        ItemCurrentPrice = new int[GameData.Instance.Npcs.Length][];
        for (var i = 0; i < GameData.Instance.Npcs.Length; i++)
        {
            ItemCurrentPrice[i] = new int[GameData.Instance.Npcs[i].ItemCurrentPrice.Count];
        }

        FirstTalk = new bool[Id.Length];
        for (var i = 0; i < GameData.Instance.Npcs.Length; i++)
        {
            FirstTalk[i] = true;
        }
    }

    public void LoadNpcData()
    {
        for (var i = 0; i < Id.Length; i++)
        {
            GameData.Instance.Npcs[i].FirstTalk = FirstTalk[i];
            for (int j = 0; j < ItemCurrentPrice[i].Length; j++)
            {
                // A zero price counts as no saved value and leaves the NPC's current price
                // unchanged.
                if (ItemCurrentPrice[i][j] != 0)
                {
                    GameData.Instance.Npcs[i].ItemCurrentPrice[j] = ItemCurrentPrice[i][j];
                }
            }
        }
    }

    public void SaveNpcData()
    {
        for (int i = 0; i < Id.Length; i++)
        {
            FirstTalk[i] = GameData.Instance.Npcs[i].FirstTalk;
            for (int j = 0; j < ItemCurrentPrice[i].Length; j++)
            {
                ItemCurrentPrice[i][j] = GameData.Instance.Npcs[i].ItemCurrentPrice[j];
            }
        }
    }
}
