using UnityEngine;

/// <summary>
/// One slot of a prop list. myType picks the popup that receives its click (6: shoes).
/// </summary>
public class PoserUIHandElementConroller : MonoBehaviour
{
	public UISprite myIcon;
	public GameObject lockIcon;
	public GameObject proIcon;
	public GameObject selectFrame;

	public GameObject myParent;
	public int myType;

	// Set by the popup that holds the slot only, as it decides what is locked.
	internal int myIndex;
	internal bool isLock;
	internal bool isProOnly;

	internal void InitPropElement(GameObject _parent, int _category, int _index, bool _isLock, string _iconBaseName, bool _isProOnly)
	{
		myParent = _parent;
		myIndex = _index;

		myIcon.spriteName = _iconBaseName + string.Format("{0:00}", _index + 1);
		myIcon.MakePixelPerfect();

		Refresh(_isLock, _isProOnly);
		SetSelect(false);
	}

	/// <summary>
	/// A pro-only slot shows only the pro mark, since an ad does not open it.
	/// </summary>
	internal void Refresh(bool _isLock, bool _isProOnly)
	{
		isLock = _isLock;
		isProOnly = _isProOnly;

		lockIcon.SetActive(_isLock && _isProOnly == false);
		proIcon.SetActive(_isProOnly);
	}

	public void SetSelect(bool _bToggle)
	{
		selectFrame.SetActive(_bToggle);
	}

	public void OnClickThis()
	{
		if (myType == 6)
			myParent.GetComponent<poserShoePropPopupManager>().SelectItem(myIndex);
	}
}
