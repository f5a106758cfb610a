/*
 * Keeps the player's health clamped between 0 and maxHealth and sends it to the PlayerHealth RTPC
 * on this object after each change. Reaching zero runs Die once: it fires isDead, stops this
 * object's sounds after 6.2 seconds and reloads the active scene after timeForRestart. The
 * hitByCar flag, set from outside, suppresses the isSmacked trigger.
 */
using System.Collections;
using AK.Wwise;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    public int maxHealth = 100;
    private int currentHealth;
    public bool hitByCar = false;
    private Animator _animator;
    public bool isPlayerDead=false;
    public AK.Wwise.Event heartbeatSound;
    public float timeForRestart = 3;


    void Start()
    {
        currentHealth = maxHealth;
        _animator = GetComponent<Animator>();
        if (heartbeatSound != null)
        {
            heartbeatSound.Post(gameObject);
        }
    }
    public void TakeDamage(int damage)
    {
        // For example, 20 health taking 30 damage gives -10, which the clamp turns into 0, and
        // that then calls Die.
        currentHealth -= damage;

        // Keep the health between zero and the max health
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
        Debug.Log(
            $"PLAYER took {damage} damage! CurrentHealth:{currentHealth}"
        );
        AkUnitySoundEngine.SetRTPCValue("PlayerHealth", currentHealth, gameObject);

        if (!hitByCar) _animator.SetTrigger("isSmacked");

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        // Guards against repeat deaths, since further damage at zero health calls Die again.
        if (isPlayerDead) return;

        isPlayerDead = true;
        Debug.Log("Player died!");
       

        _animator.SetTrigger("isDead");

    

        StartCoroutine(StopHeartbeatAfterDelay(6.2f)); 
        
        StartCoroutine(HandleDeath());
    
        
    }
    
    public void Heal(int amount)
    {
        if (isPlayerDead ) return;

        currentHealth += amount;
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);

        Debug.Log("Player healed! Current Health: " + currentHealth);
        AkUnitySoundEngine.SetRTPCValue("PlayerHealth", currentHealth, gameObject);
    }

    private IEnumerator StopHeartbeatAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        AkUnitySoundEngine.StopAll(this.gameObject);
    }
    private IEnumerator HandleDeath()
    {
        yield return new WaitForSeconds(timeForRestart);
        AkUnitySoundEngine.SetState("MusicZoneState", "None");

        // This StopAll has no game object, so it ends every sound, not only this object's, before
        // the scene reloads.
        AkUnitySoundEngine.StopAll();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
