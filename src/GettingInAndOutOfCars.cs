using System.Collections;
using Cinemachine;
using PolyStang;
using StarterAssets;
using UnityEngine;
using UnityEngine.InputSystem;

public class GettingInAndOutOfCars : MonoBehaviour
{
    public GameObject thirdPersonController; // Reference to the Third Person Controller GameObject
    public GameObject car; // Reference to the car GameObject
    public MonoBehaviour CarControllerG; // Reference to the car controller script
    public GameObject EngineSmoke; // Engine smoke effect
    public CinemachineVirtualCamera thirdPersonCamera; // Camera for the player mode
    public CinemachineVirtualCamera carCamera; // Camera for the car mode

    public float interactionDistance = 3.0f; // Distance to switch modes
    private bool isInCar = false;
    public GameObject RefScript;
    private StarterAssetsInputs _input; // Input for watching Player
    private CarSounds carSounds; // Reference to the CarSounds script
    private AudioSource footstepAudio; // Footstep audio source
    private Animator playerAnimator; // Reference to the player's Animator



    void Start()
    {
        if (thirdPersonController != null)
        {
            _input = thirdPersonController.GetComponent<StarterAssetsInputs>();
            if (_input == null)
            {
                Debug.LogError("StarterAssetsInputs component is missing on the thirdPersonController GameObject!");
            }
        }
        else
        {
            Debug.LogError("thirdPersonController reference is missing! Assign it in the inspector.");
        }
        // Initialize in Player Mode
        InitializePlayerMode();
        car.GetComponent<AudioSource>().enabled = false;

        if (car != null)
        {
            carSounds = car.GetComponent<CarSounds>();
        }
        // Get Animator and AudioSource references
        playerAnimator = thirdPersonController.GetComponent<Animator>();
        footstepAudio = thirdPersonController.GetComponent<AudioSource>(); // Assuming footsteps use AudioSource

        if (footstepAudio == null)
        {
            Debug.LogWarning("Footstep AudioSource is missing on the player!");
        }
    }


    void Update()
    {
        if (_input != null && _input.changeView)
        {
            _input.changeView = false; // Reset input after handling

            if (isInCar)
            {
                Debug.Log("Switching to Player Mode"); // Debug message
                if (carSounds != null)
                {
                    carSounds.PlayCrankDownSound(); // Play crank down sound
                }
                StopAllCoroutines(); // Cancel a car mode switch still under way
                CancelInvoke("StartEngineSmoke");
                StartCoroutine(SwitchToPlayerModeWithDelay()); // Switch to Player Mode after delay
                EnableAllEnemyAI();
            }
            else
            {
                if (IsPlayerNearCar())
                {
                    Debug.Log("Switching to Car Mode"); // Debug message
                    if (carSounds != null)
                    {
                        carSounds.PlayCrankUpSound(); // Play crank up sound
                    }
                    StartCoroutine(SwitchToCarModeWithDelay()); // Switch to Car Mode after delay
                    DisableAllEnemyAI();
                }
            }
        }
    }


    private void InitializePlayerMode()
    {
        isInCar = false;
        thirdPersonController.SetActive(true);
        CarControllerG.enabled = false;
        EngineSmoke.SetActive(false);
        thirdPersonCamera.gameObject.SetActive(true);
        carCamera.gameObject.SetActive(false);
    }
    private void SetPlayerMode()
    {
        isInCar = false;

        // Set the player layer back to default
        SetPlayerLayer("Player");

        // Activate all child components of the Player
        foreach (Transform child in thirdPersonController.transform)
        {
            child.gameObject.SetActive(true);
        }

        // Enable Player-related components
        thirdPersonController.GetComponent<ThirdPersonController>().enabled = true;
        thirdPersonController.SetActive(true);

        // Position the player to the left of the car
        Vector3 leftOffset = car.transform.right * -2f; // Adjust '2f' to control distance from the car
        thirdPersonController.transform.position = car.transform.position + leftOffset;

        // Disable Car-related components
        CarControllerG.enabled = false;
        EngineSmoke.SetActive(false);

        // Reactivate player input action map
        var playerInput = thirdPersonController.GetComponent<PlayerInput>();
        playerInput.SwitchCurrentActionMap("Player");

        // Disable car sound
        car.GetComponent<AudioSource>().enabled = false;

        // Switch cameras
        thirdPersonCamera.gameObject.SetActive(true);
        carCamera.gameObject.SetActive(false);
    }
    private void SetPlayerLayer(string layerName)
    {
        // Set the layer for the player object
        thirdPersonController.layer = LayerMask.NameToLayer(layerName);
    }


    private IEnumerator SwitchToCarModeWithDelay()
    {

        isInCar = true;

        // Change the player layer to "NoCollision" to prevent collisions with the car
        SetPlayerLayer("NoCollision");

        // Stop all player actions: animations, footsteps, and sounds
        if (footstepAudio != null)
        {
            footstepAudio.Stop(); // Stop footstep sounds
        }
        if (playerAnimator != null)
        {
            playerAnimator.SetFloat("Speed", 0f); // Stop player animations
        }
        
        // Deactivate all child components of the Player
        foreach (Transform child in thirdPersonController.transform)
        {
            child.gameObject.SetActive(false);
        }

        // Disable Player-related components
        thirdPersonController.GetComponent<ThirdPersonController>().enabled = false;

        // Enable Car-related components
        car.GetComponent<AudioSource>().enabled = true;
        CarControllerG.enabled = false; // Temporarily disable car controls

        // Wait 2.6 seconds before starting the engine smoke
        Invoke("StartEngineSmoke", 2.6f);

        // Switch cameras
        thirdPersonCamera.gameObject.SetActive(false);
        carCamera.gameObject.SetActive(true);

        // Wait 2.6 seconds before the car controls activate
        yield return new WaitForSeconds(2.6f);
        CarControllerG.enabled = true;
    }


    private IEnumerator SwitchToPlayerModeWithDelay()
    {
        // Wait 1 second before switching modes
        yield return new WaitForSeconds(1f);

        SetPlayerMode();
    }


    private bool IsPlayerNearCar()
    {
        return Vector3.Distance(thirdPersonController.transform.position, car.transform.position) <= interactionDistance;
    }


    private void StartEngineSmoke()
    {
        EngineSmoke.SetActive(true); // Activate the smoke after the delay
    }

    private void DisableAllEnemyAI()
    {
        EnemyAI[] enemies = FindObjectsOfType<EnemyAI>();
        foreach (EnemyAI enemyAI in enemies)
        {
            Enemy enemy = enemyAI.GetComponent<Enemy>();
            if (enemy != null && enemy.isNowDead)
            {
                Debug.Log("Skipping dead enemy: " + enemy.gameObject.name);
                continue; // Skip over dead enemies
            }
            Debug.Log("Disabling AI for enemy: " + enemyAI.gameObject.name);
            enemyAI.enabled = false; // Disable AI movement


            // Stop walking animation if the Animator is present
            Animator animator = enemyAI.GetComponent<Animator>();
            if (animator)
            {
                Debug.Log("Using Animator: " + animator.runtimeAnimatorController.name); // Display the Animator name in the Debug.Log
                animator.SetBool("isChase", false); // Example animator parameter, change accordingly
                animator.Play("Idle"); // Play the idle animation or change to suit your animator setup
            }
        }
    }

    private void EnableAllEnemyAI()
    {
        EnemyAI[] enemies = FindObjectsOfType<EnemyAI>();
        foreach (EnemyAI enemyAI in enemies)
        {
            EnemyRagdoll ragdoll = enemyAI.GetComponent<EnemyRagdoll>();
            if (ragdoll != null && ragdoll.isDead)
            {
                Debug.Log("Skipping dead enemy: " + enemyAI.gameObject.name);
                continue; // Skip over dead enemies
            }
            enemyAI.enabled = true; // Enable AI movement
        }
    }

}
