/*
 * A dragon's saved transform and its joint rotations, in joint-list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonPoseData
{
	public Vector3 Position;
	public Vector3 Scale;
	public Vector3 Rotation;

	public List<Vector3> listJoints = new List<Vector3>();
}
