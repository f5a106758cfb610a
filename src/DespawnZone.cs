/*
 * A trigger volume that sends live objects tagged "Enemy" back to the scene's EnemySpawner pool;
 * dead enemies are left alone.
 */
using UnityEngine;

public class DespawnZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            if (enemy != null && enemy.isNowDead == false)
            {
                FindObjectOfType<EnemySpawner>().DespawnEnemy(other.gameObject);

            }
        }
    }
}
