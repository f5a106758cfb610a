using AK.Wwise;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public float musicVolume = 19f;
    public AK.Wwise.Event playMusicEvent;

    private void Start()
    {
        // Set the music volume
        AkUnitySoundEngine.SetRTPCValue("MusicVolume", musicVolume);

        // Start playing music
        if (playMusicEvent != null)
        {
            // Posted after the volume RTPC, so playback starts at that level; this RTPC is global,
            // so the volume slider and the music toggle reach it.
            playMusicEvent.Post(gameObject);
            Debug.Log("Music started playing.");
        }
        else
        {
            Debug.LogWarning("No music event assigned to MusicManager!");
        }
    }
}
