using UnityEngine;

/// <summary>
/// A clickable body part: its skinned renderer draws the highlight, and its MeshCollider gets the
/// renderer's posed mesh so clicks and bounds follow the pose.
/// </summary>
public class PoserHighlightController : MonoBehaviour
{
	public int myPartsIndex;

	Mesh bakedMesh;

	// Components are looked up on each call because the owning rig calls this from its own Awake,
	// which can run before this one's.
	public void RefreshColliderMesh()
	{
		if (bakedMesh == null)
			bakedMesh = new Mesh();

		GetComponent<SkinnedMeshRenderer>().BakeMesh(bakedMesh);

		// The collider only rebuilds when its mesh reference changes.
		MeshCollider curCollider = GetComponent<MeshCollider>();
		curCollider.sharedMesh = null;
		curCollider.sharedMesh = bakedMesh;
	}

	public void ShowHighlightMesh(bool _bOn)
	{
		GetComponent<SkinnedMeshRenderer>().enabled = _bOn;
	}
}
