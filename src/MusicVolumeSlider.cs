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

        // Scoped to this slider's object, so only sounds posted on this object follow it.
        AkUnitySoundEngine.SetRTPCValue(RTPC_NAME, musicVolume, this.gameObject);
    }
}
