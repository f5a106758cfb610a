/*
 * Plays an enemy's Wwise sound events, stopping earlier sounds before each new one; isChasing
 * keeps the chase sound from restarting while it plays and is cleared when another sound takes
 * over or the chase event ends.
 */
using UnityEngine;

public class EnemySoundsScript : MonoBehaviour
{
    public AK.Wwise.Event IdleEvent;
    public AK.Wwise.Event ChaseEvent;
    public AK.Wwise.Event DeathEvent;
    public AK.Wwise.Event HitEvent;
    public AK.Wwise.Event KeupEvent;
    /// <summary>
    /// Playing ID returned by the chase event, used by the idle and keup methods to stop only that
    /// sound.
    /// </summary>
    private uint chaseSoundID;

    private bool isChasing = false;
    private bool isDead = false;

    

    public void PlayIdleSound()
    {
        AkUnitySoundEngine.StopPlayingID(chaseSoundID);
        IdleEvent.Post(gameObject);
        isChasing = false;
    }

    public void PlayChaseSound()
    {
        if (!isChasing)
        {
            AkUnitySoundEngine.StopAll(gameObject);
            isChasing = true;
            // The end-of-event callback lets CallbackFunction clear isChasing so the next chase
            // call can post it again.
            chaseSoundID=ChaseEvent.Post(gameObject, (uint)AkCallbackType.AK_EndOfEvent, CallbackFunction);
        }
        
    }
    public void PlayKeupSound()
    {
        AkUnitySoundEngine.StopPlayingID(chaseSoundID);
        KeupEvent.Post(gameObject);
        isChasing = false;
    }

    public void PlayHitSound()
    {
        AkUnitySoundEngine.StopAll(gameObject);
        HitEvent.Post(gameObject);
        isChasing = false;
    }

    public void PlayDeathSound()
    {
        AkUnitySoundEngine.StopAll(gameObject);
        DeathEvent.Post(gameObject);
        isChasing = false;
    }

    void ChaseSoundFinished(object in_cookie, AkCallbackType in_type, object in_info)
    {
        isChasing = false;
    }

    void CallbackFunction(object in_cookie, AkCallbackType in_type, object in_info)
    {
        if (in_type == AkCallbackType.AK_EndOfEvent)
        {
            isChasing = false;
            Debug.Log("Chase sound finished playing.");
        }
    }
}
