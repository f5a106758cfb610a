using UnityEngine;

public class AssignTagToChildren : MonoBehaviour
{
    public string newTag; // Enter the desired tag in the Inspector

    void Start()
    {
        // Iterate over all child GameObjects
        for (int i = 0; i < transform.childCount; i++)
        {
            // Assign the new tag to each child GameObject
            transform.GetChild(i).gameObject.tag = newTag;
        }
    }
}
