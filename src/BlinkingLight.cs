using UnityEngine;

public class BlinkingLight : MonoBehaviour
{
    public float flickerSpeed = 1.0f; // Speed of light flickering
    public float minIntensity = 0.2f; // Minimum light intensity during flickering
    public float maxIntensity = 1.0f; // Maximum light intensity during flickering

    private Light lightComponent;

    private void Start()
    {
        lightComponent = GetComponent<Light>();
    }

    private void Update()
    {
        // Neon lamba titreme efekti
        lightComponent.intensity = Mathf.Lerp(minIntensity, maxIntensity, (Mathf.Sin(Time.time * flickerSpeed) + 1f) / 2f);
    }
}
