using UnityEngine;

public class ReverbZonesSquare : MonoBehaviour
{
    public AudioReverbZone reverbZone;

    /// <summary>
    /// Player and car share the zone, so either leaving turns it off even if the other is still
    /// inside.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Check if the object entering the trigger is the player
        if (other.CompareTag("Player") || other.CompareTag("PolyStang"))
        {
            // Enable the assigned reverb zone component
            if (reverbZone != null)
            {
                reverbZone.enabled = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Check if the object exiting the trigger is the player
        if (other.CompareTag("Player") || other.CompareTag("PolyStang"))
        {
            // Disable the assigned reverb zone component
            if (reverbZone != null)
            {
                reverbZone.enabled = false;
            }
        }
    }
}
