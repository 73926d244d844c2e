using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stored horse pose, set in the scene: joint rotations in the horse's joint list order and the
/// stirrups.
/// </summary>
public class PresetHorseController : MonoBehaviour
{
	public List<Vector3> listJoints = new List<Vector3>();

	public Vector3 StirrupPositionLeft;
	public Vector3 StirrupPositionRight;
	public Vector3 StirrupScaleLeft;
	public Vector3 StirrupScaleRight;
}
