/*
 * Tracks an enemy's health, reacting to each hit with a hit animation, a delayed blood effect and
 * a pause in EnemyAI chasing; at zero health it disables its collider, AI and itself, plays the
 * death animation and destroys the object after despawnTimeRegular.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int maxHealth = 50;
    public float despawnTimeRegular = 10f;
    private int currentHealth;
    public bool isNowDead = false;
    private Animator _animator;
    public GameObject bloodEffect;
    private UnityEngine.AI.NavMeshAgent _agent;
    public bool isDeathed = false;
    Vector3 lastHitPoint;

    void Start()
    {
        _animator = GetComponent<Animator>();
        currentHealth = maxHealth;
        _agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    public void TakeDamage(int damage, Vector3 hitPoint)
    {
        currentHealth -= damage;
        Debug.Log(gameObject.name + " took " + damage + " damage! CurrentHealth:" + currentHealth);

        _animator.SetTrigger("isHit");

        // The invoke fires 0.4 seconds later, so lastHitPoint stored on the next line is already
        // set when the effect spawns.
        Invoke("SpawnBloodEffectDelayed", 0.4f);
        lastHitPoint = hitPoint; // Mermi vuruþ noktasýný sakla
        GetComponent<EnemyAI>().PauseChase();

        // Health may go below zero; a 50-health enemy hit for 30 twice ends at -10 and dies.
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        // Keeps a second lethal hit from repeating the death steps.
        if (isDeathed) return; // Eðer zaten ölüm işlemi yapýlmýþsa tekrar iþlemeyi durdur

        isDeathed = true;  // Ölüm iþlemi baţlatýldý
        isNowDead = true;  // Düşman ölü

        Debug.Log(gameObject.name + " died! aand isNowDead =" + isNowDead);

        // Düşmanýn durmasý için gerekli iţlemler
        GetComponent<Collider>().enabled = false;
        GetComponent<EnemyAI>().enabled = false;
        this.enabled = false;

        _animator.SetBool("isDead", true);

        // Düşmaný bir süre sonra yok et
        Destroy(gameObject, despawnTimeRegular);
    }

    public bool IsDead()
    {

        return isNowDead || isDeathed;

    }

    void SpawnBloodEffectDelayed()
    {
        // Skips the effect if the enemy died during the 0.4 second delay.
        if (isNowDead)
        {

            return;
        }
        if (bloodEffect)
        {
            Vector3 spawnPosition = lastHitPoint + new Vector3(0, 0.6f, 0);

            GameObject bloodEffectInstance = Instantiate(bloodEffect, spawnPosition, Quaternion.identity);
            bloodEffectInstance.layer = LayerMask.NameToLayer("BloodEffect");

            Destroy(bloodEffectInstance, 0.2f);
        }
    }
}
