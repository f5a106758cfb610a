using UnityEngine;

public class SpawnZone : MonoBehaviour
{
    public Transform spawnPoint; // Assign a spawn point in the inspector

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            EnemySpawner spawner = FindObjectOfType<EnemySpawner>();
            // Fires on every Player entry, so re-entering spawns another enemy.
            spawner.SpawnEnemy(spawnPoint.position);
        }
    }
}
