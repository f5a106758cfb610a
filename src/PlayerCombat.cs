/*
 * Runs the player's punch: when the ThirdPersonController reports the punch input and the cooldown
 * has passed, it damages every Enemy-tagged collider in a sphere ahead of the player, and the
 * editor draws that sphere while the object is selected.
 */
using StarterAssets;
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    public float attackRange = 2f;
    public float attackCooldown = 1f;
    private float lastAttackTime = 0f;
    public int attackDamage = 10;
    public Vector3 attackOffset = new Vector3(0, 1f, 1f); // Adjust height and depth
    private ThirdPersonController _thirdPersonController ;
    void Start()
    {
         _thirdPersonController = FindObjectOfType<ThirdPersonController>();
    }

    void Update()
    {
        // With the defaults, a punch at Time.time 4.0 allows the next one from 5.0 onward.
        if (_thirdPersonController.IsPunchPressed && Time.time >= lastAttackTime + attackCooldown)
        {
            Debug.Log("IsPunchPressed: " + _thirdPersonController.IsPunchPressed );
            Attack();
            lastAttackTime = Time.time;
        }
    }

    void Attack()
    {
        // Only the offset's y and z are used: z along the facing direction, y straight up in world
        // space; x is ignored.
        Vector3 attackPosition = transform.position + transform.forward * attackOffset.z + Vector3.up * attackOffset.y;

        // Get all enemies in range
        Collider[] hitEnemies = Physics.OverlapSphere(attackPosition, attackRange);
        foreach (Collider enemy in hitEnemies)
        {
            if (enemy.CompareTag("Enemy"))
            {
                // ClosestPoint gives the collider surface point nearest the sphere centre, passed
                // on as the hit position.
                Vector3 hitPoint = enemy.ClosestPoint(attackPosition); // Approximation of hit location
                Debug.Log($"Hit: {enemy.name} at {hitPoint}");

                // Call the TakeDamage function with the attack damage and the hit position
                enemy.GetComponent<Enemy>().TakeDamage(attackDamage, hitPoint);
            }
        }
    }
    void OnDrawGizmosSelected()
    {
        Vector3 attackPosition = transform.position + transform.forward * attackOffset.z + Vector3.up * attackOffset.y;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPosition, attackRange);
    }
}
