/*
 * Handles the player being struck by an IcecreamCar-tagged object: it flags PlayerHealth, fires
 * the Hit trigger and deals DamageFromCars, then a coroutine reopens hits after CooldownTime.
 */
using System.Collections;
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    private Animator animator;
    private bool isHit;

    public float CooldownTime;
    public int DamageFromCars;
    private PlayerHealth playerHealth;

    void Start()
    {
        animator = GetComponent<Animator>();
        playerHealth = GetComponent<PlayerHealth>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("IcecreamCar") && !isHit)
        {
            Debug.Log("Player hit by car!");
            // Set before TakeDamage so PlayerHealth skips its isSmacked trigger for car hits.
            playerHealth.hitByCar = true;

            animator.SetTrigger("Hit");
            // isHit blocks repeat hits until ResetHitState clears it.
            isHit = true;
            playerHealth.TakeDamage(DamageFromCars);
            StartCoroutine(ResetHitState());
        }
    }

    IEnumerator ResetHitState()
    {
        yield return new WaitForSeconds(CooldownTime);

        isHit = false;
        playerHealth.hitByCar = false;
    }
}
