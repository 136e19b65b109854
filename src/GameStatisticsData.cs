/// <summary>
/// Lifetime totals: kills by enemy id, items gained by item id, and gold gained.
/// </summary>
public class GameStatisticsData
{
    public int[] TotalEnemyKill = new int[GameData.Instance.EnemyContainer.Enemies.Count];
    public int[] TotalItems = new int[GameData.Instance.ItemContainer.Items.Count];
    public int TotalGold;
}
