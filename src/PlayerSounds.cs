/*
 * Posts the player's Wwise sound events on this object, one method per event, each first stopping
 * the previous playback of that same event so the sound restarts rather than layering.
 */
using AK.Wwise;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    public AK.Wwise.Event DeathEvent;
    public AK.Wwise.Event HitEvent;
    public AK.Wwise.Event KeupEvent;
    public AK.Wwise.Event HitByCarEvent;
    public AK.Wwise.Event DancePlayerEvent;

    /// <summary>
    /// Each field holds the playing ID returned by the last Post of its event, used only to stop
    /// that playback on the next call.
    /// </summary>
    private uint deathSoundID;
    private uint hitSoundID;
    private uint keupSoundID;
    private uint hitByCarSoundID;
    private uint playerDanceSoundID;

    public void PlayKeupSound()
    {
        // Stop the previously playing sound, if any
        AkUnitySoundEngine.StopPlayingID(keupSoundID);

        // Play the new sound and store its ID
        keupSoundID = KeupEvent.Post(gameObject);
    }

    public void PlayHitSound()
    {
        AkUnitySoundEngine.StopPlayingID(hitSoundID);
        hitSoundID = HitEvent.Post(gameObject);
    }

    public void PlayDeathSound()
    {
        AkUnitySoundEngine.StopPlayingID(deathSoundID);
        deathSoundID = DeathEvent.Post(gameObject);
    }

    public void PlayHitByCarSound()
    {
        AkUnitySoundEngine.StopPlayingID(hitByCarSoundID);
        hitByCarSoundID = HitByCarEvent.Post(gameObject);
    }

    public void PlayDanceSound()
    {
        AkUnitySoundEngine.StopPlayingID(playerDanceSoundID);
        playerDanceSoundID = DancePlayerEvent.Post(gameObject);
    }
}
