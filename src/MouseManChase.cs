/*
 * Each frame this object faces the Player-tagged object and paths to it; inside enemyDistance it
 * halts its agent and plays Dancing Twerk.
 */
using UnityEngine;
using UnityEngine.AI;

public class MouseManChase : MonoBehaviour
{
   private Transform player;
   public float enemyDistance =0.7f;
   NavMeshAgent agent;
   

   void Start()
   {
      // Looked up only once, so a Player-tagged object must exist at start.
      player = GameObject.FindWithTag("Player").transform;
      agent = GetComponent<NavMeshAgent>();
   }

   // Update is called once per frame
   void Update()
   {
      transform.LookAt(player);
      agent.SetDestination(player.position);
      
      if(Vector3.Distance(transform.position,player.position)<enemyDistance)
      {
         gameObject.GetComponent<NavMeshAgent>().velocity = Vector3.zero;
         gameObject.GetComponent<Animator>().Play("Dancing Twerk");
      }
      
      
   }
}
