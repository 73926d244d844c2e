using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the start poses of one model as portraits; a click loads the figure in that pose.
/// </summary>
public class poserPopupStartPoseManager : MonoBehaviour
{
	// Every model offers the same number of start poses.
	public const int startPoseCount = 6;

	public UIGrid myGrid;
	public List<StartPoseElementController> myElements = new List<StartPoseElementController>();

	int curModelID;

	internal void OpenPopup(int _modelID)
	{
		curModelID = _modelID;
		gameObject.SetActive(true);

		// The portraits are made anew: Init doubles a portrait's width, so it runs once per element.
		for (int i = 0; i < myElements.Count; ++i)
		{
			// Detached first so the grid does not count them before they are destroyed.
			myElements[i].transform.parent = null;
			Destroy(myElements[i].gameObject);
		}
		myElements.Clear();

		GameObject sObj = Resources.Load("StartPoseElement") as GameObject;

		for (int i = 0; i < startPoseCount; ++i)
		{
			StartPoseElementController child = NGUITools.AddChild(myGrid.gameObject, sObj).GetComponent<StartPoseElementController>();
			child.Init(this, _modelID, i);
			myElements.Add(child);
		}

		myGrid.Reposition();
	}

	public void OnClickChild(int _index)
	{
		gameObject.SetActive(false);
		poserMainManager.instance.LoadNewModel(curModelID, _index);
	}
}
