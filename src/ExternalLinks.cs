/*
 * Opens the configured privacy policy address with the platform's default handler.
 */
using UnityEngine;

public class ExternalLinks : MonoBehaviour
{
    public string privacyPolicyURL = "https://privacy-policy.example/";

    public void OpenPrivacyPolicy()
    {
        Application.OpenURL(privacyPolicyURL);
    }
}
