/*
 * A loaded vehicle's unique id and the vehicle type it was made from.
 */
using UnityEngine;

public class PoserVehicleController : MonoBehaviour
{
	public int uniqueID;
	public int vehicleID;
}
