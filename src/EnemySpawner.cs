/*
 * Pools maxEnemies inactive enemy copies created at the spawner's position, activating one at a
 * given position on spawn and tracking it in an active list until it is despawned back into the
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public int maxEnemies = 100;
    private List<GameObject> activeEnemies = new List<GameObject>();
    private Queue<GameObject> pooledEnemies = new Queue<GameObject>();

    void Start()
    {
        for (int i = 0; i < maxEnemies; i++)
        {
            GameObject enemy = Instantiate(enemyPrefab, transform.position, Quaternion.identity);
            enemy.SetActive(false);
            pooledEnemies.Enqueue(enemy);
        }
    }

    public void SpawnEnemy(Vector3 position)
    {
        if (pooledEnemies.Count > 0)
        {
            GameObject enemy = pooledEnemies.Dequeue();
            enemy.transform.position = position;
            enemy.SetActive(true);
            // Clears the dead flag so a reused copy counts as alive again.
            enemy.GetComponent<Enemy>().isNowDead = false;
            activeEnemies.Add(enemy);
        }
    }

    public void DespawnEnemy(GameObject enemy)
    {
        // Enemies marked dead are not returned to the pool.
        if (!enemy.GetComponent<Enemy>().isNowDead)
        {
            enemy.SetActive(false);
            pooledEnemies.Enqueue(enemy);
            activeEnemies.Remove(enemy);
        }
    }
}
