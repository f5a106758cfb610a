/*
 * Switches an enemy from animation to ragdoll physics when struck hard by a "PolyStang" object: it
 * disables the Animator and EnemyAI, makes child Rigidbodies dynamic, moves the hierarchy to the
 * DeadEnemy layer, launches the bodies, spawns brief blood, plays a death sound and destroys the
 * object after despawnTime.
 */
using UnityEngine;

public class EnemyRagdoll : MonoBehaviour
{
    private Rigidbody[] ragdollBodies;
    public float deathForceThreshold = 5f; // Ölüm için gereken kuvvet eţiđi
    public bool isDead = false;
    public float despawnTime = 5f; // Ragdoll'un yok olma süresi
    public float LaunchPower = 50f;

    public GameObject bloodEffect;
    public AK.Wwise.Event enemyDeathSound;

    void Start()
    {
        ragdollBodies = GetComponentsInChildren<Rigidbody>();
        // Child bodies start kinematic so physics does not fight the Animator.
        SetRagdollState(false);
    }

    /// <summary>
    /// Death needs three things: not yet dead, relative speed above deathForceThreshold, and the
    /// PolyStang tag.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Eđer düţman çarpýţmadan dolayý ölmüyorsa ölüm tetiklenir
        if (!isDead && collision.relativeVelocity.magnitude > deathForceThreshold && collision.gameObject.CompareTag("PolyStang"))
        {
            Die(collision);
         

            if (enemyDeathSound != null)
            {
                // Stopping this object's other sounds keeps the death sound from overlapping them.
                AkUnitySoundEngine.StopAll(gameObject);
                enemyDeathSound.Post(gameObject);
            }
        }
    }

   

    void Die(Collision collision)
    {
        isDead = true;
        SetRagdollState(true);
        gameObject.layer = LayerMask.NameToLayer("DeadEnemy");

        foreach(Transform child in GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = LayerMask.NameToLayer("DeadEnemy");
        }

        Rigidbody criticalBody = collision.rigidbody;

        if (criticalBody != null)
        {
            Vector3 forceDirection = (collision.contacts[0].point - transform.position);
            // Setting y to 1 adds upward lift; each body's impulse is that normalized direction
            // times the striker's speed times LaunchPower, so speed 10 with LaunchPower 50 gives
            // 500.
            forceDirection.y = 1f;

            foreach(Rigidbody rb in ragdollBodies)
            {
                rb.AddForce(forceDirection.normalized * criticalBody.linearVelocity.magnitude * LaunchPower, ForceMode.Impulse);
            }

           
        }
        if (bloodEffect)
        {
            GameObject bloodEffectRag = Instantiate(bloodEffect, transform.position, Quaternion.identity);

            
           
            bloodEffectRag.layer = LayerMask.NameToLayer("BloodEffect");

            Destroy(bloodEffectRag, 0.5f);

        }
        // Düţmaný belirli bir süre sonra yok et
        Destroy(gameObject, despawnTime);
    }

   

    void SetRagdollState(bool isRagdoll)
    {
        // Animator ve NavMeshAgent devre dýţý býrakýlýyor veya etkinleţtiriliyor
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = !isRagdoll;
        }

        if (GetComponent<EnemyAI>() != null)
        {
            GetComponent<EnemyAI>().enabled = !isRagdoll;
        }

        foreach (Rigidbody rb in ragdollBodies)
        {
            rb.isKinematic = !isRagdoll;
        }
    }
}
