using System.Collections.Generic;

/// <summary>
/// Every enemy, read from Resources/Enemies.xml; Link is lower case and names the prefab.
/// </summary>
public class EnemyContainer
{
    public List<Enemy> Enemies;
}
