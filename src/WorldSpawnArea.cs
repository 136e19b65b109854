/*
 * Fills a world area with enemy groups. At start it takes the stored groups whose area number
 * matches and places each one. After that it keeps adding new random groups until SpawnLimit is
 * reached, with a random cooldown between spawns. Each group appears as one enemy model at a
 * random point inside the area's collider bounds. That model has its own controller disabled and
 * gets a group controller added.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldSpawnArea : SpawnArea
{
    public List<string> EnemyTypes;
    public List<int> EnemyRarity;
    public int SpawnLimit;
    public int GroupSizeMin;
    public int GroupSizeMax;

    
    public List<EnemyGroup> EnemyGroupList;

    public bool Ready;
    public float Cooldown;
    public float ActualCd;

    // Start is called before the first frame update
    void Start()
    {
        // FindAll returns a new list, so groups added below go into this list and not into the
        // container's list.
        EnemyGroupList = GameData.Instance.GameDataContainer.EnemyGroups.FindAll(e => e.AreaNumber == AreaNumber);
        InstantiateGroups();

        // Starts the first spawn timer only when the area is below its limit.
        if (EnemyGroupList.Count < SpawnLimit)
        {
            Ready = false;
            this.RandomCooldown();
        }
        
    }

    void Update()
    {
        if (EnemyGroupList != null && EnemyGroupList.Count < SpawnLimit) {
            if (Ready)
            {
                EnemyGroup enemyGroup = new EnemyGroup();
                enemyGroup.AreaNumber = this.AreaNumber;
                enemyGroup.Initialize(EnemyTypes, GroupSizeMin, GroupSizeMax, EnemyRarity);
                this.Instantiate(enemyGroup);
   
                EnemyGroupList.Add(enemyGroup);

                Ready = false;
                this.RandomCooldown();
            }
            else if (ActualCd >= Cooldown)
            {
                Ready = true;
            }
            else
            {
                ActualCd += Time.deltaTime;
            }

        }
    }

    void RandomCooldown()
    {
        // The integer overload returns a whole number from 5 to 9, since its upper bound is
        // exclusive.
        Cooldown = Random.Range(5, 10); 
        ActualCd = 0;
    }

    void InstantiateGroups()
    {
        foreach (EnemyGroup eg in EnemyGroupList)
        {
            this.Instantiate(eg);
        }
    }

    void Instantiate(EnemyGroup enemyGroup)
    {
        Bounds bounds = GetComponent<Collider>().bounds;
        // Only the first enemy's prefab is loaded from Resources; it is placed at height 0 with a
        // random turn around the vertical axis.
        GameObject newEnemy = Instantiate((GameObject) Resources.Load(enemyGroup.EnemyList[0].Link), 
            new Vector3(Random.Range(bounds.min.x, bounds.max.x), 0, 
                Random.Range(bounds.min.z, bounds.max.z)), 
            Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up));
        newEnemy.AddComponent<EnemyGroupController>();
        newEnemy.GetComponent<EnemyController>().enabled = false;
        EnemyGroupController egc = newEnemy.GetComponent<EnemyGroupController>();
        egc.EnemyGroup = enemyGroup;
        // Setting the tag through the component tags the whole GameObject.
        egc.tag = "EnemyGroup";
        egc.Initialize();


    }


}
