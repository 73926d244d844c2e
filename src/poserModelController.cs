using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One posable figure. The joint list is built from RootHip in Awake, depth-first, so saved joint
/// rotations refer to positions in that list.
/// </summary>
public class poserModelController : MonoBehaviour
{
	public int uniqueID;
	public int modelID;
	public int myShoeIndex;

	public GameObject[] myShoes;

	public GameObject RootHip;
	public List<GameObject> myJointList = new List<GameObject>();

	public PoserHighlightController[] myHighlights;

	void Awake()
	{
		FindAllChild(RootHip, myJointList);
		myHighlights = GetComponentsInChildren<PoserHighlightController>();
	}

	/// <summary>
	/// Depth-first, parent before children; highlight objects are left out but their children
	/// are still walked. The dragon builds its joint list the same way.
	/// </summary>
	public static void FindAllChild(GameObject _parent, List<GameObject> _joints)
	{
		for (int i = 0; i < _parent.transform.childCount; ++i)
		{
			GameObject child = _parent.transform.GetChild(i).gameObject;

			if (child.name.Contains("highlight_") == false)
				_joints.Add(child);

			FindAllChild(child, _joints);
		}
	}

	public void ShowShoe(int _index)
	{
		for (int i = 0; i < myShoes.Length; ++i)
		{
			myShoes[i].SetActive(i == _index);
		}
	}

	public void SelectAll(bool _bToggle)
	{
		for (int i = 0; i < myHighlights.Length; ++i)
		{
			myHighlights[i].ShowHighlightMesh(_bToggle);
		}
	}

	public void FillModelData(out PoserModelData _pOutData)
	{
		_pOutData = new PoserModelData();
		_pOutData.modelID = modelID;
		_pOutData.shoeIndex = myShoeIndex;

		_pOutData.Position = transform.localPosition;
		_pOutData.Rotation = transform.localEulerAngles;
		_pOutData.Scale = transform.localScale;

		for (int i = 0; i < myJointList.Count; ++i)
		{
			_pOutData.listJoints.Add(myJointList[i].transform.localEulerAngles);
		}
	}

	public void SetModelData(PoserModelData _src)
	{
		modelID = _src.modelID;
		myShoeIndex = _src.shoeIndex;
		ShowShoe(myShoeIndex);

		transform.localPosition = _src.Position;
		transform.localEulerAngles = _src.Rotation;
		transform.localScale = _src.Scale;

		for (int i = 0; i < _src.listJoints.Count; ++i)
		{
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
	}
}
