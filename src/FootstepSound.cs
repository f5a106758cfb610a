/*
 * Picks a Wwise surface switch for the ground under the character and posts footstep and landing
 * events when animation events fire. OnFootstep and OnLand first run DetectSurface, which casts a
 * short ray down looking for a Metal or Concrete tag and otherwise reads the active terrain's
 * texture weights at the character's position. The chosen switch is set on this game object before
 * the event is posted, so the event plays with that surface. The FootVolume RTPC is sent at Start
 * and again before each footstep.
 */
using UnityEngine;
using UnityEngine.Audio;

public class FootstepSound : MonoBehaviour
{
    public AK.Wwise.Event footstepEvent;
    public AK.Wwise.Switch concreteSwitch;
    public AK.Wwise.Switch grassSwitch;
    public AK.Wwise.Switch tileSwitch;
    public AK.Wwise.Switch metalSwitch;
    public AK.Wwise.Event landingFootEvent;
    public AK.Wwise.Event superLandingEvent;
    /// <summary>
    /// Sent as the FootVolume RTPC on this game object before every footstep, so changes made while
    /// running take effect on the next step.
    /// </summary>
    public float footstepVolume = 10f;

    private string currentSurface = "Default";

    private CharacterController characterController;

    void Start()
    {
        characterController = GetComponent<CharacterController>();

        
        AkUnitySoundEngine.SetRTPCValue("FootVolume", footstepVolume, gameObject);
    }

    private void DetectSurface()
    {
        // The ray starts half a unit above the pivot and reaches 2 units, so it finds colliders at
        // most 1.5 units below the pivot.
        Vector3 rayOrigin = transform.position + Vector3.up * 0.5f;
        RaycastHit hit;
        float raycastDistance = 2f;

        if (Physics.Raycast(rayOrigin, Vector3.down, out hit, raycastDistance))
        {
            if (hit.collider.CompareTag("Metal"))
            {
                SetFootstepSwitch(metalSwitch);
                return;
            }
            else if (hit.collider.CompareTag("Concrete"))
            {
                SetFootstepSwitch(concreteSwitch);
                return;
            }
        }

        // Reached when nothing is hit or the hit collider has neither tag. If there is no active
        // terrain, or the dominant layer index is above 2, no switch is set and the previous one
        // stays in effect.
        CheckTerrainTexture();
    }

    private void CheckTerrainTexture()
    {
        Terrain terrain = Terrain.activeTerrain;
        if (terrain == null) return;

        TerrainData terrainData = terrain.terrainData;
        // The alphamap lookup needs the position relative to the terrain's origin, not the world
        // position.
        Vector3 terrainPosition = transform.position - terrain.transform.position;

        float[] textureMix = GetTerrainTextureMix(terrainData, terrainPosition);

        int dominantIndex = 0;
        // The strict comparison keeps the lower index on ties; weights {0.2, 0.7, 0.1} give index
        // 1, which selects the tile switch.
        for (int i = 1; i < textureMix.Length; i++)
        {
            if (textureMix[i] > textureMix[dominantIndex])
            {
                dominantIndex = i;
            }
        }

        // Check switches based on the dominant texture
        switch (dominantIndex)
        {
            case 0:
                SetFootstepSwitch(grassSwitch);
                break;
            case 1:
                SetFootstepSwitch(tileSwitch);
                break;
            case 2:
                SetFootstepSwitch(concreteSwitch);
                break;
            default:
                Debug.Log("Unknown Terrain Layer");
                break;
        }
    }

    private float[] GetTerrainTextureMix(TerrainData terrainData, Vector3 position)
    {
        // Scales the local position into alphamap cells and clamps it, so positions off the
        // terrain read the nearest edge cell; x 50 on a 200-wide terrain with a 512-wide alphamap
        // gives cell 128.
        int terrainX = Mathf.Clamp(Mathf.FloorToInt((position.x / terrainData.size.x) * terrainData.alphamapWidth), 0, terrainData.alphamapWidth - 1);
        int terrainZ = Mathf.Clamp(Mathf.FloorToInt((position.z / terrainData.size.z) * terrainData.alphamapHeight), 0, terrainData.alphamapHeight - 1);

        // A 1×1 read returns an array shaped [1, 1, layers], and the loop copies that single
        // cell's weight for each terrain layer.
        float[,,] alphaMaps = terrainData.GetAlphamaps(terrainX, terrainZ, 1, 1);
        float[] mix = new float[alphaMaps.GetLength(2)];
        for (int i = 0; i < mix.Length; i++)
        {
            mix[i] = alphaMaps[0, 0, i];
        }
        return mix;
    }

    private void SetFootstepSwitch(AK.Wwise.Switch footstepSwitch)
    {
        footstepSwitch.SetValue(gameObject);
    }

    void OnFootstep(AnimationEvent animationEvent)
    {
        // Only clips weighted above 0.5 in the current blend make a sound, which skips events from
        // clips that are barely blended in.
        if (animationEvent.animatorClipInfo.weight > 0.5f)
        {
            AkUnitySoundEngine.SetRTPCValue("FootVolume", footstepVolume, gameObject);
            DetectSurface();
            footstepEvent.Post(gameObject);
        }
    }

    void OnLand(AnimationEvent animationEvent)
    {
        if (animationEvent.animatorClipInfo.weight > 0.5f)
        {
            DetectSurface();
            landingFootEvent.Post(gameObject);
        }
    }

    public void OnSuperLand(AnimationEvent animationEvent)
    {
        if (animationEvent.animatorClipInfo.weight > 0.5f)
        {
            // No surface detection runs here, so the event uses whichever switch the last footstep
            // or landing set.
            superLandingEvent.Post(gameObject);
        }
    }




}
