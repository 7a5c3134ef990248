/*
 * Holds lists of enemy and boss objects and returns the IEnemy component from one of them, either
 * by type or at random. No copy of the object is made here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;
    [SerializeField]
    public List<GameObject> enemies;
    [SerializeField]
    public List<GameObject> bosses;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public IEnemy GetEnemy(EnemyType enemyType)
    {
        // Every listed object needs an IEnemy component, and a matching type must exist, because
        // FirstOrDefault yields null when no entry matches.
        return enemies.FirstOrDefault(q => q.GetComponent<IEnemy>().enemyType == enemyType).GetComponent<IEnemy>();
    }

    public IEnemy GetRadomMonster()
    {
        // The integer Random.Range excludes Count, so any index in the list can be chosen.
        return enemies[Random.Range(0, enemies.Count)].GetComponent<IEnemy>();
    }

    public IEnemy GetRandomBoss()
    {
        return bosses[Random.Range(0, bosses.Count)].GetComponent<IEnemy>();
    }
}
