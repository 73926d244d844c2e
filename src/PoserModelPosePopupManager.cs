using UnityEngine;

/// <summary>
/// The pose popup of the selected object: kind 0 figure, 1 horse, 2 dragon.
/// </summary>
public class PoserModelPosePopupManager : MonoBehaviour
{
    public int curKind;

    public void OpenPopup(int _kind)
    {
        curKind = _kind;
        gameObject.SetActive(true);
    }
}
