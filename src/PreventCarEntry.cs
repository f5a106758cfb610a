using UnityEngine;

public class PreventCarEntry : MonoBehaviour
{
    public string restrictedTag = "PolyStang"; // Tag for the car
    public float pushBackForce = 10f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(restrictedTag))
        {
            Debug.Log(other.name + " is not allowed in the restricted zone!");

            // Get the car's Rigidbody
            Rigidbody carRigidbody = other.GetComponent<Rigidbody>();
            // The push runs from this zone's centre out through the car; VelocityChange ignores
            // mass, adding pushBackForce metres per second, 10 by default.
            if (carRigidbody != null)
            {
                // Calculate the push-back direction
                Vector3 pushBackDirection = (other.transform.position - transform.position).normalized;

                // Apply a reverse velocity change
                carRigidbody.AddForce(pushBackDirection * pushBackForce, ForceMode.VelocityChange);
            }
        }
    }
}
