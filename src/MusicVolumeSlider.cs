using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeSlider : MonoBehaviour
{
    public Slider musicSlider;
    public float musicVolume = 19f;

    private const string RTPC_NAME = "MusicVolume";

    public void SetMusicVolume()
    {
        // Get the current value from the slider
        musicVolume = musicSlider.value;

        // Set globally, so the music playing on the music manager's object follows it.
        AkUnitySoundEngine.SetRTPCValue(RTPC_NAME, musicVolume);
    }
}
