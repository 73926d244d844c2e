using UnityEngine;

/// <summary>
/// One model button of the load-model popup; myIndex is the model id it stands for.
/// </summary>
public class PoserUIButtonController_ModelSelect : MonoBehaviour
{
	public poserLoadModelPopupController myParent;
	public GameObject lockIcon;

	// Set by the scene and the load-model popup only, as they decide what is locked.
	internal int myIndex;
	internal bool isProOnly;
	internal bool isLock;

	internal void SetLock(bool _bLock)
	{
		isLock = _bLock;
		lockIcon.SetActive(_bLock);
	}

	public void OnClickThis()
	{
		myParent.SelectModel(myIndex);
	}
}
