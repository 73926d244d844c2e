using UnityEngine;

/// <summary>
/// One model button of the load-model popup; myIndex is the model id it stands for.
/// </summary>
public class PoserUIButtonController_ModelSelect : MonoBehaviour
{
	public poserLoadModelPopupController myParent;
	public GameObject lockIcon;

	public int myIndex;
	public bool isProOnly;
	public bool isLock;

	public void SetLock(bool _bLock)
	{
		isLock = _bLock;
		lockIcon.SetActive(_bLock);
	}

	public void OnClickThis()
	{
		myParent.SelectModel(myIndex);
	}
}
