/*
 * Keeps one selector element per loaded object, matched by category and unique id. AddElement
 * instantiates and lays out a new element, and ChangeElementType retypes the matching one. Clicks
 * select the object in poserMainManager and move the focus to its element.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The strip of loaded objects: one element per object, the selected one focused.
/// </summary>
public class PoserUISelectorController : MonoBehaviour
{
	public UIGrid myGrid;
	public List<poserTabElementController> myElements = new List<poserTabElementController>();

	public void AddElement(int _category, int _type, int _uniqueID)
	{
		GameObject sObj = Resources.Load("SelectorElement") as GameObject;

		poserTabElementController element = NGUITools.AddChild(myGrid.gameObject, sObj).GetComponent<poserTabElementController>();
		element.Init(this, _category, _type, _uniqueID);
		myElements.Add(element);

		// Reposition lays out the strip again with the new child included.
		myGrid.Reposition();
	}

	public void ChangeElementType(int _category, int _uniqueID, int _type)
	{
		for (int i = 0; i < myElements.Count; ++i)
		{
			if (myElements[i].Category == _category && myElements[i].uniqueID == _uniqueID)
			{
				myElements[i].myModelType = _type;
				// Redraws the icon of the new type with the same focus.
				myElements[i].SetFocus(myElements[i].isFocused);
			}
		}
	}

	public void OnClickElement(int _category, int _uniqueID)
	{
		poserMainManager.instance.SelectObject(_category, _uniqueID);

		for (int i = 0; i < myElements.Count; ++i)
		{
			// Only the matching element gets focus and every other loses it; with no match, no
			// element stays focused.
			myElements[i].SetFocus(myElements[i].Category == _category && myElements[i].uniqueID == _uniqueID);
		}
	}

	public void OnDoubleClickElement(int _category, int _uniqueID)
	{
		// Selects first so the preset popup opens for this object.
		OnClickElement(_category, _uniqueID);
		poserMainManager.instance.OnClickOpenModelPresetPopup();
	}
}
