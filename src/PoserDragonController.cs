using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One dragon rig. As with the horse, the joint list is built from RootHip in Awake and pose data
/// refers to positions in it.
/// </summary>
public class PoserDragonController : MonoBehaviour
{
	public int uniqueID;

	public GameObject RootHip;
	public List<GameObject> myJointList = new List<GameObject>();

	void Awake()
	{
		poserModelController.FindAllChild(RootHip, myJointList);
	}

	public void FillCurPose(out DragonPoseData _pOutData)
	{
		_pOutData = new DragonPoseData();

		for (int i = 0; i < myJointList.Count; ++i)
		{
			_pOutData.listJoints.Add(myJointList[i].transform.localEulerAngles);
		}

		_pOutData.Position = transform.localPosition;
		_pOutData.Scale = transform.localScale;
		_pOutData.Rotation = transform.localEulerAngles;
	}
}
