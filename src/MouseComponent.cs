/*
 * Turns mouse motion into a first-person look: vertical motion pitches this transform, horizontal
 * motion yaws the player body, and the cursor is locked from start.
 */
using UnityEngine;

public class MouseComponent : MonoBehaviour
{
    public float mouseSensitivity = 100f;
    public Transform playerBody;

    private float xRotation = 0f;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked; // Locks cursor to the game window
    }

    void Update()
    {
        // Capture mouse movements
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Rotate camera up and down
        xRotation -= mouseY;
        // Clamping to ±90 degrees stops the view pitching past straight up or straight down.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
