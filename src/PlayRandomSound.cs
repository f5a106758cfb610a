/*
 * Plays a random clip from audioSources on randomSound every clipDelay seconds, with each play
 * scheduling the next through Invoke.
 */
using UnityEngine;

public class PlayRandomSound : MonoBehaviour
{
    public AudioSource randomSound;
    
    public int clipDelay = 5;

    public AudioClip[] audioSources;

    void Start()
    {
        StartAudio();
    }

    private void StartAudio()
    {
        Invoke(nameof(PlayRandomClip), clipDelay);
    }

    private void PlayRandomClip()
    {
        // Integer Range excludes its max, so indices run 0 to Length-1.
        randomSound.clip = audioSources[Random.Range(0, audioSources.Length)];
        randomSound.Play();
        StartAudio();
    }
}
