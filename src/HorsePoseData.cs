/*
 * Holds one horse's saved state: source model id, transform, pelvis position, armor flag, material
 * indices, stirrup placement and joint rotations. SetJointsInfo copies rotations from a joint
 * list, and the stirrup setters write the left or right field by side.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorsePoseData
{
	public int srcModelID;

	public Vector3 Position;
	public Vector3 Scale;
	public Vector3 Rotation;
	public Vector3 PelvisPos;

	public bool isEquipArmor = true;

	public int materialIndex_Main;
	public int materialIndex_Hair;

	public Vector3 StirrupPositionLeft;
	public Vector3 StirrupPositionRight;
	public Vector3 StirrupScaleLeft;
	public Vector3 StirrupScaleRight;

	public List<Vector3> listJoints = new List<Vector3>();

	public void SetJointsInfo(List<GameObject> _srcJointList)
	{
		// Cleared first so a reused object holds only this call's joints, in the source list's
		// order.
		listJoints.Clear();

		for (int i = 0; i < _srcJointList.Count; ++i)
		{
			listJoints.Add(_srcJointList[i].transform.localEulerAngles);
		}
	}

	/// <summary>
	/// Side 0 is left, any other side right.
	/// </summary>
	public void SetStirrupPos(int _side, Vector3 _localPos)
	{
		if (_side == 0)
			StirrupPositionLeft = _localPos;
		else
			StirrupPositionRight = _localPos;
	}

	public void SetStirrupScale(int _side, Vector3 _localScale)
	{
		if (_side == 0)
			StirrupScaleLeft = _localScale;
		else
			StirrupScaleRight = _localScale;
	}
}
