/*
 * Knocks this enemy away from any object tagged "Player" or "PolyStang" that collides with it,
 * applying an impulse of pushForce to its Rigidbody.
 */
using UnityEngine;

public class EnemyCollision : MonoBehaviour
{
    public float pushForce = 5f;
    private Rigidbody rb;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            Debug.LogError("Rigidbody is missing on the enemy!");
        }
    }

    
    void OnCollisionEnter(Collision collision)
    {
        

        if (collision.gameObject.CompareTag("Player")|| collision.gameObject.CompareTag("PolyStang"))
        {
            
            // Pointing from the other object to this one pushes the enemy away from it;
            // normalizing keeps the impulse size fixed at pushForce.
            Vector3 forceDirection = transform.position - collision.transform.position;
            forceDirection.Normalize(); // Kuvvet yönünü normalleţtirin
           

            rb.AddForce(forceDirection * pushForce, ForceMode.Impulse);
            Debug.Log("enemycollison script working with player");
        }
    }
}
