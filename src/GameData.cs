using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One per scene. Loads the item, skill and enemy definitions and the save, hands the save to the
/// scene in Awake (Player.Start reads it), and writes it back on scene changes.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData Instance;

    /// <summary>
    /// Static so the group survives the scene change from the map to the fight and back.
    /// </summary>
    private static EnemyGroup groupToSpawn;

    public Player Player;
    public SkillBarManager SkillBarManager;
    public SkillListManager SkillListManager;
    public Inventory Inventory;
    public CharacterPanel CharacterPanel;
    public PlayerDialogueManager PlayerDialogueManager;
    public LootManager LootManager;
    public AdManager AdManager;
    public Npc[] Npcs;

    public bool FightMap;
    public bool DungeonFight;
    public bool IsMenuOpen;

    public ItemContainer ItemContainer;
    public SkillContainer SkillContainer;
    public EnemyContainer EnemyContainer;
    public GameDataContainer GameDataContainer;

    public EnemyGroup GroupToSpawn
    {
        get { return groupToSpawn; }
        set { groupToSpawn = value; }
    }

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.xml"); }
    }

    void Awake()
    {
        Instance = this;

        ItemContainer = Load<ItemContainer>("Items");
        SkillContainer = Load<SkillContainer>("Skills");
        EnemyContainer = Load<EnemyContainer>("Enemies");
        foreach (Item item in ItemContainer.Items)
        {
            item.Initialize();
        }
        foreach (Skill skill in SkillContainer.Skills)
        {
            skill.Initialize();
        }

        if (File.Exists(SavePath))
        {
            using (var stream = File.OpenRead(SavePath))
            {
                GameDataContainer = (GameDataContainer)new XmlSerializer(typeof(GameDataContainer)).Deserialize(stream);
            }
        }
        else
        {
            GameDataContainer = new GameDataContainer();
        }

        if (FightMap)
        {
            GameDataContainer.PlayerData.LoadPlayerData(Player);
            GameDataContainer.PlayerData.LoadSkillBarData();
        }
        else
        {
            GameDataContainer.PlayerData.LoadAllPlayerData(Player);
            GameDataContainer.NpcData.LoadNpcData();
            GameDataContainer.PlayerDialogueData.LoadPlayerDialogueData();
            GameDataContainer.InventoryData.LoadInventoryData();

            // A group left by a won fight opens its loot once.
            if (GroupToSpawn != null)
            {
                LootManager.gameObject.SetActive(true);
                LootManager.Initialize(GroupToSpawn);
                GroupToSpawn = null;
            }
        }
    }

    private static T Load<T>(string resource)
    {
        TextAsset asset = Resources.Load<TextAsset>(resource);
        using (var reader = new StringReader(asset.text))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    /// <summary>
    /// Collects the map scene's state into the container and writes it.
    /// </summary>
    public void ResaveData()
    {
        GameDataContainer.PlayerData.SavePlayerData(Player);
        GameDataContainer.NpcData.SaveNpcData();
        GameDataContainer.PlayerDialogueData.SavePlayerDialogueData();
        GameDataContainer.InventoryData.SaveInventoryData();
        Save();
    }

    private void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (var stream = File.Create(SavePath))
        {
            new XmlSerializer(typeof(GameDataContainer)).Serialize(stream, GameDataContainer);
        }
    }

    public void LoadFight(EnemyGroup group, string scene)
    {
        ResaveData();
        GroupToSpawn = group;
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The fight scene holds no map state, so only the container is written: a lost fight sends
    /// the hero back to the spawn point without loot.
    /// </summary>
    public void LoadMap(bool won)
    {
        if (!won)
        {
            Player.SpawnToSpawnPoint();
            GroupToSpawn = null;
        }
        Save();
        SceneManager.LoadScene("MainScene");
    }
}
