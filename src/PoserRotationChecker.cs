using UnityEngine;

/// <summary>
/// Raises isScreenChange when the screen turns between portrait and landscape; the reader clears it.
/// </summary>
public class PoserRotationChecker : MonoBehaviour
{
    public bool isScreenChange = false;

    bool isPortrait;

    void Start()
    {
        isPortrait = Screen.height > Screen.width;
    }

    void Update()
    {
        bool portrait = Screen.height > Screen.width;

        if (portrait != isPortrait)
        {
            isPortrait = portrait;
            isScreenChange = true;
        }
    }
}
