/*
 * Spawns a short-lived blood effect where this object first touches anything on carLayer.
 */
using UnityEngine;

public class RagdollBloodEffect : MonoBehaviour
{
    public GameObject bloodEffect;
    public LayerMask carLayer;

    void OnCollisionEnter(Collision collision)
    {
        // Tests the collider's layer bit in the mask; layer 8, for example, checks bit value 256.
        if ((carLayer & (1 << collision.gameObject.layer)) > 0)
        {
            SpawnBlood(collision.contacts[0].point);
        }
    }

    void SpawnBlood(Vector3 position)
    {
        if (bloodEffect)
        {
            GameObject blood = Instantiate(bloodEffect, position, Quaternion.identity);
            blood.layer = LayerMask.NameToLayer("BloodEffect");
            Destroy(blood, 0.5f);
        }
    }
}
