/*
 * Ends the game when an object tagged Player enters this trigger: it turns off every reverb zone
 * and enemy AI, plays the end clip, and shows the winner text. After three seconds it hides the
 * text and pauses through the scene's MenuController. The audio source is a static shared by all
 * instances, created once, fully 2D and kept across scene loads by DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameEndTrigger : MonoBehaviour
{
    public AudioClip endSound;
    private MenuController menuController;
    private static AudioSource globalAudioSource;
    public GameObject winnerText;

    void Start()
    {
        menuController = FindObjectOfType<MenuController>();
        if (globalAudioSource == null)
        {
            GameObject audioHolder = new GameObject("GlobalAudioSource");
            globalAudioSource = audioHolder.AddComponent<AudioSource>();
            DontDestroyOnLoad(audioHolder);
            globalAudioSource.spatialBlend = 0;

        }
        if (winnerText != null)
        {
            winnerText.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            DisableReverbZones();
            if (endSound != null)
            {
                globalAudioSource.PlayOneShot(endSound);
            }

            StopEnemies();

            

            if (winnerText != null)
            {
                winnerText.SetActive(true);
            }
            // The coroutine runs on this component, so disabling or destroying it within the three
            // seconds keeps the pause from happening.
            StartCoroutine(ShowMenuAfterDelay(3f));
        }
    }

    void DisableReverbZones()
    {
        AudioReverbZone[] reverbZones = FindObjectsOfType<AudioReverbZone>();
        foreach (AudioReverbZone zone in reverbZones)
        {
            zone.enabled = false;
        }
    }

    void StopEnemies()
    {
        EnemyAI[] allEnemies = FindObjectsOfType<EnemyAI>();
        foreach (EnemyAI enemy in allEnemies)
        {
            enemy.enabled = false;
        }
    }

    IEnumerator ShowMenuAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (winnerText != null)
        {
            winnerText.SetActive(false);
        }

        menuController.PauseGame();
    }
}
