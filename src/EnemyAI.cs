using System.Collections;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public float detectionRange = 5f; // Düşmanýn oyuncuyu algýlama mesafesi
    public float attackRange = 1.5f; // Saldýrý mesafesi
    public float attackCooldown = 2f; // Saldýrýlar arasýndaki bekleme süresi
    public int attackDamage = 10; // Düşmanýn oyuncuya verdiđi hasar
    private Transform player; // Oyuncunun pozisyonu
    private float lastAttackTime; // Son saldýrý zamaný

    private Animator _animator;
    private UnityEngine.AI.NavMeshAgent _agent;
    public float resetAttackAnimation = 0.5f;
    private StarterAssets.ThirdPersonController thirdPersonController;
    public float hitPauseTime = 1.5f; // Hasar aldýktan sonra bekleme süresi
    private bool isSmacked = false; // Hasar aldý mý?

    void Start()
    {
        _animator = GetComponent<Animator>();
        _agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

        // Oyuncuyu Player etiketiyle buluyoruz
        player = GameObject.FindGameObjectWithTag("Player").transform;
        thirdPersonController = player.GetComponent<StarterAssets.ThirdPersonController>();
        _agent.stoppingDistance = attackRange;

        // Rastgele Idle animasyon baţlangýcý
        _animator.Play("Idle", 0, Random.Range(0f, 1f));
    }

    void Update()
    {
        if (isSmacked) return;
        if (player.GetComponent<PlayerHealth>().isPlayerDead)
        {
            StopEnemy();
            return;
        }
            // Oyuncu ile mesafeyi hesapla
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);

        // Düţman oyuncuyu algýlarsa
        if (distanceToPlayer <= detectionRange)
        {
            ChasePlayer();
            // Düţman oyuncuya ulaţýrsa
            if (distanceToPlayer <= attackRange)
            {
                // Saldýrý bekleme süresi kontrolü
                if (Time.time >= lastAttackTime + attackCooldown && !thirdPersonController.IsPunchPressed)
                {
                    AttackPlayer();
                    lastAttackTime = Time.time;
                }
            }
        }
        else
        {
            _agent.isStopped = true;
            _animator.Play("Idle");
            _animator.SetBool("isChase", false);
        }
    }

    void ChasePlayer()
    {
        _agent.isStopped = false;
        // Düţmaný oyuncuya daha yakýn konumlandýr
        _animator.SetBool("isChase", true);
        _agent.SetDestination(player.position); // Düţmanýn hedefini oyuncuya yönlendir
    }

    void AttackPlayer()
    {
        Debug.Log(gameObject.name + " attacks the player!");
        _animator.SetBool("isChase", false);
        _animator.SetBool("isAttack", true);
        _agent.isStopped = true; // Düţman durması gerektiđinde
        player.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
        StartCoroutine(ResetAttackAnimation());
    }

    void StopEnemy()
    {
        _agent.isStopped = true;  // Ajan hareketi durdur
        _animator.SetBool("isChase", false);
        _animator.Play("Idle");  // Idle animasyonuna geç
    }

    IEnumerator ResetAttackAnimation()
    {
        yield return new WaitForSeconds(resetAttackAnimation);

        _animator.SetBool("isAttack", false);

    }

    public void PauseChase()
    {
        if (!isSmacked) // Eđer zaten duvarýyorsa tekrar tetikleme
        {
            isSmacked = true;
            _agent.isStopped = true; // Düţman duruyor
            _animator.SetBool("isChase", false);

            StartCoroutine(ResumeChaseAfterHit());
        }
    }

    IEnumerator ResumeChaseAfterHit()
    {
        yield return new WaitForSeconds(hitPauseTime);
        isSmacked = false;
        if (enabled) _agent.isStopped = false; // Takibe devam
    }
}
