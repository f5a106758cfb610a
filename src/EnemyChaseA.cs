/*
 * Steers this object's navmesh agent toward the assigned player each physics step and drives the
 * Chase animation from their distance.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyChaseA : MonoBehaviour
{
   [SerializeField] private GameObject player;
   private NavMeshAgent _agent;
   private Animator _anim;

   private void Start()
   {
      _agent = GetComponent<NavMeshAgent>();
      _anim = GetComponent<Animator>();
   }

   private void FixedUpdate()
   {
      // Chase stays true only while the player is farther than the stopping distance.
      bool checkIfChasing = Vector3.Distance(_agent.transform.position, player.transform.position) > _agent.stoppingDistance;
      _anim.SetBool("Chase", checkIfChasing);
      
      _agent.SetDestination(player.transform.position);
   }
}
