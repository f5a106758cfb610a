/*
 * One trigger component serves two roles, chosen by this object's name: ForestTrigger enables
 * forestSection and WarehouseTrigger enables warehouseSection, on the Player's first entry.
 */
using UnityEngine;

public class SectionSpawner : MonoBehaviour
{
    public GameObject forestSection; // Assign in Inspector
    public GameObject warehouseSection; // Assign in Inspector

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (gameObject.name == "ForestTrigger" && forestSection != null)
            {
                forestSection.SetActive(true);
                // Destroying the trigger object makes the activation happen once.
                Destroy(gameObject); // Remove the trigger
            }
            else if (gameObject.name == "WarehouseTrigger" && warehouseSection != null)
            {
                warehouseSection.SetActive(true);
                Destroy(gameObject); // Remove the trigger
            }
        }
    }
}
