/*
 * Activates sectionObject when a Player- or PolyStang-tagged collider enters this trigger and
 * deactivates it when one exits. Before deactivating, it records the Enemy-tagged direct children
 * whose Enemy component reports not dead, and reactivates those on the next entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class SectionManager : MonoBehaviour
{
    public GameObject sectionObject;
    private bool isSpawned = false;

    /// <summary>
    /// Refilled at each despawn, so it holds only the enemies alive at the last exit.
    /// </summary>
    private List<GameObject> aliveEnemies = new List<GameObject>();

    private void OnTriggerEnter(Collider other)
    {
        // Player or car enters the section
        if (other.CompareTag("Player") || other.CompareTag("PolyStang"))
        {
            // The isSpawned check makes a second entry while already active do nothing.
            if (!isSpawned)
            {
                SpawnSection();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Player or car leaves the section entirely
        if (other.CompareTag("Player") || other.CompareTag("PolyStang"))
        {
            if (isSpawned)
            {
                DespawnSection();
            }
        }
    }

    private void SpawnSection()
    {
        sectionObject.SetActive(true);
        isSpawned = true;

        // Reactivate alive enemies
        foreach (GameObject enemy in aliveEnemies)
        {
            enemy.SetActive(true);
        }
    }

    private void DespawnSection()
    {
        // Reset alive enemies list
        aliveEnemies.Clear();

        // Check and store alive enemies
        foreach (Transform child in sectionObject.transform)
        {
            if (child.CompareTag("Enemy"))
            {
                Enemy enemyComponent = child.GetComponent<Enemy>();
                if (enemyComponent != null && !enemyComponent.IsDead())
                {
                    aliveEnemies.Add(child.gameObject);
                }
            }
        }

        sectionObject.SetActive(false);
        isSpawned = false;
    }
}
