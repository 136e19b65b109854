using System.Collections.Generic;

/// <summary>
/// Everything written to the save file.
/// </summary>
public class GameDataContainer
{
    public PlayerData PlayerData = new PlayerData();
    public GameStatisticsData GameStatisticsData = new GameStatisticsData();
    public NpcData NpcData = new NpcData();
    public PlayerDialogueData PlayerDialogueData = new PlayerDialogueData();
    public InventoryData InventoryData = new InventoryData();
    /// <summary>
    /// Only read: WorldSpawnArea keeps the groups it adds to itself.
    /// </summary>
    public List<EnemyGroup> EnemyGroups = new List<EnemyGroup>();
}
