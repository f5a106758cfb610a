/*
 * Switches a character between animated and ragdoll modes. Start caches every child rigidbody and
 * collider and forces animated mode; ActivateRagdoll enables physics, and Update counts up to
 * recoveryTime before switching back and firing the Hit trigger. SetRagdollState is the single
 * place both directions go through.
 */
using UnityEngine;
using UnityEngine.AI;

public class RagdollManager : MonoBehaviour
{
    public bool isRagdoll = false;
    public float recoveryTime = 3f;

    private Animator animator;
    private Rigidbody[] ragdollRigidbodies;
    private Collider[] ragdollColliders;
    private Rigidbody rootRigidbody;
    private float recoveryTimer;
    private CharacterController characterController;

    void Start()
    {
        animator = GetComponent<Animator>();
        // GetComponentsInChildren includes this object itself, so the root rigidbody is in this
        // array too; the later root assignment in SetRagdollState wins.
        ragdollRigidbodies = GetComponentsInChildren<Rigidbody>();
        ragdollColliders = GetComponentsInChildren<Collider>();
        rootRigidbody = GetComponent<Rigidbody>();
        characterController = GetComponent<CharacterController>();
        
        InitializeRagdollState();
    }

    void Update()
    {
        if (isRagdoll)
        {
            recoveryTimer += Time.deltaTime;
            if (recoveryTimer >= recoveryTime)
            {
                RecoverFromRagdoll();
            }
        }
    }

    public void ActivateRagdoll()
    {
        SetRagdollState(true);
        // Reset after the switch so each activation gets a full recoveryTime, 3 seconds by
        // default.
        recoveryTimer = 0f;
    }

    private void RecoverFromRagdoll()
    {
        SetRagdollState(false);
        animator.SetTrigger("Hit");
    }

    private void SetRagdollState(bool enableRagdoll, bool isInitialization = false)
    {
        isRagdoll = enableRagdoll;

        foreach (Rigidbody rb in ragdollRigidbodies)
        {
            rb.isKinematic = !enableRagdoll;
            rb.linearVelocity = Vector3.zero;
        }

        foreach (Collider col in ragdollColliders)
        {
            // This object's own colliders stay as they are, so only limb colliders toggle.
            if (col.gameObject != gameObject)
            {
                col.enabled = enableRagdoll;
            }
        }

        animator.enabled = !enableRagdoll;

        if (rootRigidbody != null)
        {
            rootRigidbody.isKinematic = enableRagdoll;
        }

        if (characterController != null)
        {
            characterController.enabled = !enableRagdoll;
        }
    }

    private void InitializeRagdollState()
    {
        SetRagdollState(false, true);
    }
}
