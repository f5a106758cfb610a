/*
 * Pre-creates poolSize inactive copies of enemyPrefab at start and recycles them: spawning
 * activates the next queued copy at a given position, despawning deactivates it and returns it to
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public GameObject enemyPrefab;
    public int poolSize = 50;
    public Transform[] spawnPoints; // Düşmanlarýn doğacađý noktalar
    private Queue<GameObject> enemyPool = new Queue<GameObject>();

    void Start()
    {
        // Düşman havuzu oluţtur
        for (int i = 0; i < poolSize; i++)
        {
            GameObject enemy = Instantiate(enemyPrefab);
            enemy.SetActive(false);
            enemyPool.Enqueue(enemy);
        }
    }

    public void SpawnEnemy(Vector3 position)
    {
        // When every copy is out, the spawn request is dropped.
        if (enemyPool.Count > 0)
        {
            GameObject enemy = enemyPool.Dequeue();
            enemy.transform.position = position;
            enemy.SetActive(true);
        }
    }

    public void DespawnEnemy(GameObject enemy)
    {
        enemy.SetActive(false);
        // Returned enemies join the back of the queue, so the longest-idle copy is reused first.
        enemyPool.Enqueue(enemy);
    }
}
