/*
 * Places an eye mesh relative to a reference object and swaps its material, keeping the position
 * and material indices for reading back.
 */
using UnityEngine;

public class poserModelEyeController : MonoBehaviour
{
	public int myMaterial = 0;
	public int myEyePosition = 4;


	// Use this for initialization
	void Start ()
	{
	
	}

	public void SetDirection(GameObject _orgData,int _positionIndex,Vector3 _rePosition)
	{
		myEyePosition = _positionIndex;

		// Position is the reference's local position plus the offset; rotation is copied as is.
		transform.localPosition = _orgData.transform.localPosition + _rePosition;
		
		transform.localRotation = _orgData.transform.localRotation;
	}

	public int GetDirection()
	{
		return myEyePosition;
	}
	
	public void SetMaterial(Material _newMaterial,int _index)
	{
		GetComponent<MeshRenderer>().material = _newMaterial;
		myMaterial = _index;
	}
	
	public int GetMaterialIndex()
	{
		return myMaterial;
	}


}
