/*
 * Spawns the pending GroupToSpawn as live enemies inside this area's collider bounds and reloads
 * the map once all are killed. Each enemy is instantiated from its Link resource at a random x and
 * z at height 0 with a random yaw. It is set to chase and given its own Enemy copy.
 */
using UnityEngine;

public class FightSpawnArea : SpawnArea
{
    public EnemyGroup EnemyGroup;
    public bool Done;

    void Start()
    {
        Done = false;
        EnemyGroup = GameData.Instance.GroupToSpawn;
        Initialize();
        EnemiesLeft = EnemyGroup.EnemyList.Count;
    }

    public void Initialize()
    {
        var bounds = GetComponent<Collider>().bounds;
        foreach (var enemy in EnemyGroup.EnemyList)
        {
            var enemyGo = Instantiate(Resources.Load(enemy.Link), 
                new Vector3(Random.Range(bounds.min.x, bounds.max.x), 0, 
                Random.Range(bounds.min.z, bounds.max.z)), 
                Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up), 
                this.transform) as GameObject;
            var enemyController = enemyGo.GetComponent<EnemyController>();
            enemyController.Chase = true;
            enemyController.Enemy = new Enemy(enemy);
        }
    }

    void Update()
    {
        // Done keeps LoadMap from firing again on later frames while EnemiesLeft stays at 0.
        if (EnemiesLeft == 0 && !Done)
        {
            Done = true;
            GameData.Instance.LoadMap(true);
        }
    }
}
