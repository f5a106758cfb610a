using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject menuPanel; // Assign in Inspector

    public void PauseGame()
    {
        // Show the menu, stop the game's time and free the cursor
        menuPanel.SetActive(true);
        Time.timeScale = 0f;
        Cursor.lockState = CursorLockMode.None;
    }
}
