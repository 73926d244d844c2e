using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One figure as saved: model type, shoe, transform and joint rotations in the figure's joint
/// list order.
/// </summary>
public class PoserModelData
{
	public int modelID;
	public int shoeIndex;

	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale;

	public List<Vector3> listJoints = new List<Vector3>();
}
