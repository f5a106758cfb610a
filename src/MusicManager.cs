using AK.Wwise;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public float musicVolume = 19f;
    public AK.Wwise.Event playMusicEvent;

    private void Start()
    {
        // Set the music volume
        AkUnitySoundEngine.SetRTPCValue("MusicVolume", musicVolume, gameObject);

        // Start playing music
        if (playMusicEvent != null)
        {
            // Posted after the volume RTPC, so playback starts at that level; this RTPC applies to
            // this object only.
            playMusicEvent.Post(gameObject);
            Debug.Log("Music started playing.");
        }
        else
        {
            Debug.LogWarning("No music event assigned to MusicManager!");
        }
    }
}
