using Unity.Netcode;
using UnityEngine;

public class AllCards : MonoBehaviour
{
    public ScriptableObject[] AllCard;

    // Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    void Start()
    {
        // Kept across scene loads so every scene finds the same card list by tag.
        DontDestroyOnLoad(this);
    }
}
