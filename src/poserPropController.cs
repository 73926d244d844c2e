/*
 * Marks a scene object with a settable integer uniqueID and adds no behaviour.
 */
using UnityEngine;

public class poserPropController : MonoBehaviour
{
	public int uniqueID;
}
