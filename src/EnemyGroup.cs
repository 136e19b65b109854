/*
 * Builds a random group of enemies. Initialize draws a size, sums the rarity weights, and picks
 * each member by weighted choice among enemyTypes, which is indexed in parallel with enemyRarity.
 * Members are template Enemy references, not copies, and their Power, Gold and ItemIds are
 * totalled into the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGroup
{
    public List<Enemy> EnemyList;
    public int Size;
    public int WeightTotal;
    public int Gold;
    public List<int> EnemyRarity;
    public List<int> LootsList;
    public Vector3 Position;
    public int AreaNumber;
    public int Power;

    public EnemyGroup()
    {
    }

    public void Initialize(List<string> enemyTypes, int sizeMin, int sizeMax, List<int> enemyRarity)
    {
        EnemyList = new List<Enemy>();
        // The int overload of Random.Range excludes the maximum, so + 1 makes sizeMax reachable;
        // 2..4 yields 2, 3 or 4.
        Size = UnityEngine.Random.Range(sizeMin, sizeMax + 1);
        foreach (var r in enemyRarity)
        {
            // WeightTotal is added to, not reset, so the sum is only correct on a fresh group.
            WeightTotal += r;
        }
        EnemyRarity = enemyRarity;

        GenerateList(enemyTypes);
        GenerateLoots();
    }

    public void GenerateList(List<string> enemyTypes)
    {
        for (var i = 0; i < Size; i++)
        {
            var rarity = RandomWeighted();
            // The type name is lowercased before it is matched against Link.
            var enemy = GameData.Instance.EnemyContainer.Enemies.Find(e => e.Link == enemyTypes[rarity].ToLower());
            EnemyList.Add(enemy);
            Power += enemy.Power;
        }
    }

    /// <summary>
    /// Example: weights [5, 3, 2] sum to 10; a draw of 6 passes 5, reaches 8 &gt; 6 and returns
    /// index 1.
    /// </summary>
    private int RandomWeighted()
    {
        var result = 0;
        var total = 0;
        var randNum = UnityEngine.Random.Range(0, WeightTotal);
        for (result = 0; result < EnemyRarity.Count; result++)
        {
            total += EnemyRarity[result];
            if (total > randNum)
            {
                break;
            }
        }
        return result;
    }

    public void GenerateLoots()
    {
        Gold = 0;
        LootsList = new List<int>();
        foreach (var enemy in EnemyList)
        {
            foreach (var item in enemy.ItemIds)
            {
                LootsList.Add(item);
            }
        }
        foreach (var enemy in EnemyList)
        {
            Gold += enemy.Gold;
        }
    }
}
