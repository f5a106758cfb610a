/*
 * Spawns a short-lived blood particle where this object is struck, by raycasting from its own
 * position toward the first collision contact.
 */
using UnityEngine;

public class BloodEffects : MonoBehaviour
{
    public GameObject bloodParticle;
    public float impactRadius = 0.5f;

    private void OnCollisionEnter(Collision collision)
    {
        RaycastHit hit;
        // Only contacts within impactRadius of the object's origin produce an effect.
        if (Physics.Raycast(transform.position, (collision.contacts[0].point - transform.position).normalized, out hit, impactRadius))
        {
            GameObject bloodInstance = Instantiate(bloodParticle, hit.point, Quaternion.identity);
            Destroy(bloodInstance, 0.5f); // 0.5 saniye sonra parçacýðý yok et
        }
    }
}
