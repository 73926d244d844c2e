/*
 * Holds a snapshot of a vehicle's pose: placement, material and type indices, and per-joint local
 * rotations and positions, filled either from ready lists or read off joint objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePoseData
{
	public int srcModelID;
	
	public Vector3 Position;
	public Vector3 scale;
	public Vector3 rootRotation;
	
	public int materialIndex_Main;
	
	public int vehicleType;
	
	public List<Vector3> listJointRot = new List<Vector3>();
	public List<Vector3> listJointPos = new List<Vector3>();

	/// <summary>
	/// Stores the given list references themselves, so later edits to those lists show up here too.
	/// </summary>
	public void SetJointsInfo(List<Vector3> srcJointRotList,List<Vector3> srcJointPosList)
	{
		listJointRot = srcJointRotList;
		listJointPos = srcJointPosList;
	}
	public void SetJointsInfo(List<GameObject> srcJointRotList,List<GameObject> srcJointPosList)
	{
		listJointRot.Clear();
		listJointPos.Clear();

		for (int i=0; i< srcJointRotList.Count; ++i) {
			listJointRot.Add(srcJointRotList[i].transform.localEulerAngles);
		}
		for (int i=0; i< srcJointPosList.Count; ++i) {
			listJointPos.Add(srcJointPosList[i].transform.localPosition);
		}
	}
}
