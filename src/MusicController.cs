using UnityEngine;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    private bool isMusicOn = true;

    /// <summary>
    /// State flips before use, so the first call mutes the music.
    /// </summary>
    public void ToggleMusic()
    {
        isMusicOn = !isMusicOn;
        float musicVolume = isMusicOn ? 10f : 0f; // Change 10f to the desired maximum music volume if needed.

        // Set globally, with no game object, so every emitter follows it.
        AkUnitySoundEngine.SetRTPCValue("MusicVolume", musicVolume);
    }
}
