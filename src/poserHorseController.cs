/*
 * Drives a posable horse rig: on wake it flattens the skeleton under RootHip into an ordered joint
 * list, ties each highlight mesh to its joint, and records default rotations and stirrup positions
 * so joints can be reset. Poses are copied in and out by joint index, so every source must follow
 * the same order that FindAllChild produces. Selection, mirroring, armour visibility and body
 * texture modes all work on that shared list and on the stirrup indices found while matching
 * highlights. Preset models skip the rig setup and instead strip their equipment, renderers and
 * highlights.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserHorseController : MonoBehaviour
{
	public int uniqueID;
	public int horseID;

	public GameObject[] groupEquipBody;
	public GameObject[] groupEquipHead;
	public GameObject[] groupEquipETC;


	public GameObject RootHip;
	public List<GameObject> myJointList = new List<GameObject>();

	public Texture[] myBodyTexture;
	public Texture[] myBodyTextureWire;
	public Texture myBodyNormalMap;
	public Texture myHairTexture;
	public Texture myHairNormalMap;
	public Texture myExtendTexture;
	public Texture myExtendNormalMap;

	private Vector3 defaultStirrupPositionLeft;
	private Vector3 defaultStirrupPositionRight;
	
	/// <summary>
	/// Default local Euler rotation per joint, index-aligned with myJointList; filled by
	/// ExportDefaultInfomation and read by ResetPose and ResetJoint.
	/// </summary>
	private List<Vector3> listDefaultJointRot = new List<Vector3>();

	public SkinnedMeshRenderer bodyRenderer;
	public SkinnedMeshRenderer bodyRendererBox;

	public SkinnedMeshRenderer[] EquipsRenderer;
	public MeshRenderer[] EquipsRenderer_Extend;

	public PoserHighlightController[] HighlightArrys;

	public Vector3 defaultRootPosition;

	//==============================================
	private int indexStirrupLeft = -1;
	/// <summary>
	/// The stirrup indices stay -1 until MatchHighlightAndJoint finds the stirrup highlights; the
	/// plain pair indexes myJointList, the Highlight pair indexes HighlightArrys.
	/// </summary>
	private int indexStirrupRight = -1;
	private int indexStirrupLeftHighlight = -1;
	private int indexStirrupRightHighlight = -1;

	//==============================================
	private int curMaterialIndex_Main = 0;
	private int curVisibleMode = 0; //0 - Only Body/ 1 - Wire/ 2 - Skeleton/ 
	private int curMaterialIndex_Hair = 0;


	//==============================================

	bool isEquipedArmor = true;

	public bool isPresetModel = false;
	public Vector4 testVector = new Vector4(1,1,1,1);

	private void Awake()
	{
		if (isPresetModel==false) {
			// Order matters: MatchHighlightAndJoint sets the stirrup indices that
			// ExportDefaultInfomation reads, and both need the joint list built here first.
			FindAllChild (RootHip);
			
			defaultRootPosition = GetPelvis ().transform.localPosition;
			
			MatchHighlightAndJoint ();
			RefreshHighlightMesh ();
			
			ExportDefaultInfomation ();
		}
		else
		{
			DestroyRenderer();
			DestroyHighlightAndCollider();
		}
	}
	public GameObject GetPelvis()
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i].name.Contains("Pelvis"))
			{
				return myJointList[i];
			}
		}
		
		return null;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	public void ResetRootTransform()
	{
		GetPelvis().transform.localPosition = defaultRootPosition;
	}
	public GameObject GetRoot()
	{
		return RootHip;
	}
	/// <summary>
	/// Takes the current pose as the default; it indexes myJointList with the stirrup indices, so
	/// they must already be set.
	/// </summary>
	public void ExportDefaultInfomation()
	{
		listDefaultJointRot.Clear ();
		for (int i=0;i<myJointList.Count;++i) {
			listDefaultJointRot.Add(myJointList[i].transform.localEulerAngles);
		}
		
		defaultStirrupPositionLeft = myJointList[indexStirrupLeft].transform.localPosition;
		defaultStirrupPositionRight = myJointList[indexStirrupRight].transform.localPosition;
	}
	public void ResetPose()
	{
		for (int i=0;i<myJointList.Count;++i) {
			myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
		}
		
		myJointList[indexStirrupLeft].transform.localPosition = defaultStirrupPositionLeft;
		myJointList[indexStirrupRight].transform.localPosition = defaultStirrupPositionRight;
	}
	
	/// <summary>
	/// Depth-first, pre-order walk: each child is appended before its own children, so joint
	/// indices follow hierarchy order. Ignored objects are left out of the list but still walked
	/// into, so their children can be added.
	/// </summary>
	public void FindAllChild(GameObject _parent)
	{
		if (_parent.transform.childCount <= 0)
			return;
		
		for (int i=0;i<_parent.transform.childCount;++i) {
			if(isIgnoreObject(_parent.transform.GetChild(i).name)==false)
				myJointList.Add(_parent.transform.GetChild(i).gameObject);
			
			FindAllChild(_parent.transform.GetChild(i).gameObject);
		}
	}
	
	
	public bool isIgnoreObject(string _name)
	{
		if (_name.Contains ("HORSEMAN_BONE"))
			return true;
		if (_name.Contains ("horse_BIP_zzz_ChestArmor"))
			return true;
		if (_name.Contains ("horse_BIP_z_eye_left"))
			return true;
		if (_name.Contains ("horse_BIP_z_eye_lRight"))
			return true;
		if (_name.Contains ("Horse_Bridle"))
			return true;
		if (_name.Contains ("Horse_Mask"))
			return true;
		if (_name.Contains ("highlight_"))
			return true;
		
		return false;
	}
	
	
	public void SetStirrupPos(int _side,Vector3 _localPos)
	{
		GetStirrupJoint (_side).transform.localPosition = _localPos;
	}
	public void SetStirrupScale(int _side,Vector3 _localScale)
	{
		GetStirrupJoint (_side).transform.localScale = _localScale;
	}
	/// <summary>
	/// Applies rotations by index for as many entries as the preset holds, then stirrup position
	/// and scale for side 0 (left) and 1 (right).
	/// </summary>
	public void SetPresetPose(PresetHorseController _src)
	{
		for (int i=0; i<_src.listJoints.Count; ++i) {
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
		
		SetStirrupPos (0, _src.StirrupPositionLeft);
		SetStirrupPos (1, _src.StirrupPositionRight);
		
		SetStirrupScale (0, _src.StirrupScaleLeft);
		SetStirrupScale (1, _src.StirrupScaleRight);
	}

	public void SetCopyPose(HorsePoseData _src,bool _bUsePosition)
	{
		for (int i=0; i<_src.listJoints.Count; ++i) {
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
		
		SetStirrupPos (0, _src.StirrupPositionLeft);
		SetStirrupPos (1, _src.StirrupPositionRight);
		
		SetStirrupScale (0, _src.StirrupScaleLeft);
		SetStirrupScale (1, _src.StirrupScaleRight);
		
		// Only with the flag set are the root placement and the pelvis offset also taken from the
		// snapshot; otherwise the horse stays where it is.
		if (_bUsePosition == true) {
			transform.position = _src.Position;
			transform.localScale = _src.Scale;
			transform.localEulerAngles = _src.Rotation;
			
			GetPelvis().transform.localPosition = _src.PelvisPos;
		}
		
	}

	/// <summary>
	/// Stirrup position is read by joint name here, while stirrup scale is read through the cached
	/// stirrup indices.
	/// </summary>
	public void FillCurPose(out HorsePoseData _pOutData)
	{
		_pOutData = new HorsePoseData();
		_pOutData.SetJointsInfo(myJointList);

		_pOutData.SetStirrupPos(0, GetStirrupJoint(0).transform.localPosition);
		_pOutData.SetStirrupPos(1, GetStirrupJoint(1).transform.localPosition);

		_pOutData.SetStirrupScale(0, GetStirrupScale(0));
		_pOutData.SetStirrupScale(1, GetStirrupScale(1));

		_pOutData.isEquipArmor = isEquipedArmor;

		_pOutData.materialIndex_Main = curMaterialIndex_Main;
		_pOutData.materialIndex_Hair = curMaterialIndex_Hair;

		_pOutData.Position = transform.position;
		_pOutData.Scale = transform.localScale;
		_pOutData.Rotation = transform.localEulerAngles;
	
		_pOutData.PelvisPos = GetPelvis().transform.localPosition;
	}

	/// <summary>
	/// Walks this horse's joint count and reads the source at the same index, so the source needs
	/// at least as many joints in the same order. Only stirrup positions are copied, not their
	/// scale.
	/// </summary>
	public void SetCopyPose(poserHorseController _src)
	{
		for (int i=0; i<myJointList.Count; ++i) {
			myJointList[i].transform.localEulerAngles = _src.myJointList[i].transform.localEulerAngles;
		}
		
		SetStirrupPos (0, _src.GetStirrupPosition(0));
		SetStirrupPos (1, _src.GetStirrupPosition(1));
		
		
	}
	public void ResetJoint(GameObject _target)
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i]==_target)
			{
				myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
				return;
			}
		}
	}
	
	/// <summary>
	/// Chooses the side from the object's name; an object matching neither stirrup name is left
	/// alone.
	/// </summary>
	public void ResetStirrupPosition(GameObject _target)
	{
		if (_target.name.Contains ("horse_stirrup_left")) {
			SetStirrupPos(0,defaultStirrupPositionLeft);
		}
		else if (_target.name.Contains ("horse_stirrup_right")) {
			SetStirrupPos(1,defaultStirrupPositionRight);
		}
	}
	
	public void ResetJointScale(GameObject _target)
	{
		_target.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Each right-side joint swaps rotations with its left partner, with Euler x and y negated and
	/// z kept; left joints are skipped because their partner already handled them. Unpaired joints
	/// other than horse_Pelvis are mirrored in place.
	/// </summary>
	public void SetMirrorPose()
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i].name.Contains ("right"))
			{
				Vector3 curRot = myJointList[i].transform.localEulerAngles;
				
				string rotateMirrorName =  myJointList[i].name;
				// Replace changes every occurrence, e.g. horse_stirrup_right becomes
				// horse_stirrup_left.
				rotateMirrorName = rotateMirrorName.Replace("right","left");
				
				GameObject pairObject = GetJointAtName(rotateMirrorName);
				Vector3 vRotMirror = pairObject.transform.localEulerAngles;
				
				myJointList[i].transform.localEulerAngles = new Vector3(vRotMirror.x * -1f,vRotMirror.y * -1f,vRotMirror.z);
				
				pairObject.transform.localEulerAngles = new Vector3(curRot.x*-1f,curRot.y*-1f,curRot.z);
			}
			else if(myJointList[i].name.Contains ("left"))
			{
				continue;
			}
			else
			{
				if(myJointList[i].name.Contains ("horse_Pelvis"))
				{
				}
				else
				{
					// Since q and -q are the same rotation, (x, y, -z, -w) equals (-x, -y, z, w),
					// reversing the x and y parts. Example: 30 degrees about x, (sin15, 0, 0,
					// cos15), becomes (sin15, 0, 0, -cos15), which is -30 degrees about x; a pure
					// z rotation is unchanged.
					myJointList[i].transform.localRotation = new Quaternion(myJointList[i].transform.localRotation.x , myJointList[i].transform.localRotation.y , myJointList[i].transform.localRotation.z * -1f , myJointList[i].transform.localRotation.w * -1f);
				}
			}
		}
	}
	/// <summary>
	/// Exact, case-sensitive name match; returns null when no joint has that name, where
	/// GetJointIndexAtName returns -1.
	/// </summary>
	public GameObject GetJointAtName(string _name)
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i].name==_name)
			{
				return myJointList[i];
			}
		}
		
		return null;
	}
	
	public int GetJointIndex(GameObject _target)
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i]==_target)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public int GetJointIndexAtName(string _name)
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i].name==_name)
			{
				return i;
			}
		}
		
		return -1;
	}

	
	/// <summary>
	/// Side 0 is left and 1 is right; the joint is found by exact name, unlike GetStirrupPosition,
	/// which uses the cached indices.
	/// </summary>
	public GameObject GetStirrupJoint(int _side)
	{
		string targetName = string.Empty;
		
		if (_side == 0)
			targetName = "horse_stirrup_left";
		else if (_side == 1)
			targetName = "horse_stirrup_right";
		
		return GetJointAtName(targetName);
	}
	
	/// <summary>
	/// Pairs highlights to joints by dropping the first 10 characters of the highlight name and the
	/// first 6 of the joint name, then comparing case-insensitively: highlight_Spine1 and
	/// horse_Spine1 both give Spine1. A matched highlight records the joint index and is parented
	/// to that joint so it moves with it; an unmatched one keeps its previous myPartsIndex.
	/// </summary>
	public void MatchHighlightAndJoint()
	{
		HighlightArrys = GetComponentsInChildren<PoserHighlightController> ();
		
		for (int i=0;i<HighlightArrys.Length;++i) {
			string highlightName = HighlightArrys[i].gameObject.name.Substring(10);
			
			for (int j=0;j<myJointList.Count;++j) {
				string jointName = myJointList[j].name.Substring(6);
				
				if(highlightName.ToLower() == jointName.ToLower())
				{
					HighlightArrys[i].myPartsIndex = j;
					HighlightArrys[i].transform.parent = myJointList[j].transform;
					break;
				}
			}
		}
		
		// The stirrup indices come from highlight names, so they stay -1 if no highlight name
		// contains these case-sensitive markers.
		for (int i=0;i<HighlightArrys.Length;++i) {
			if(HighlightArrys[i].name.Contains("StirrUp_left"))
			{
				indexStirrupLeft = HighlightArrys[i].myPartsIndex;
				indexStirrupLeftHighlight = i;
			}
			else if(HighlightArrys[i].name.Contains("StirrUp_right"))
			{
				indexStirrupRight = HighlightArrys[i].myPartsIndex;
				indexStirrupRightHighlight = i;
			}
		}
	}
	
	public Vector3 GetStirrupPositionForPreset(int _side)
	{
		return GetStirrupJoint (_side).transform.localPosition;
	}
	
	public Vector3 GetStirrupScaleForPreset(int _side)
	{
		return GetStirrupJoint (_side).transform.localScale;
	}
	
	public void RefreshHighlightMesh_Parts(int _index)
	{
		//Flip socle scale for progress.
		Vector3 saveScale = gameObject.transform.localScale;
		// Collider meshes are rebuilt with the root at unit scale, and the saved scale is put back
		// afterwards.
		gameObject.transform.localScale = Vector3.one;
		
		for (int i=0;i<HighlightArrys.Length;++i) {
			if(HighlightArrys[i].myPartsIndex == _index)
			{
				// The joint's scale is saved and written back after RefreshColliderMesh, so any
				// change that call makes to it is undone; only the first highlight tied to the
				// joint is refreshed.
				Vector3 jointScale = myJointList[_index].transform.localScale;
				
				HighlightArrys[i].RefreshColliderMesh();
				myJointList[_index].transform.localScale = jointScale;
				break;
			}
		}
		//==================================
		gameObject.transform.localScale = saveScale;
	}
	
	public void RefreshHighlightMesh()
	{
		//Flip socle scale for progress.
		Vector3 saveScale = gameObject.transform.localScale;
		gameObject.transform.localScale = Vector3.one;
		
		for (int i=0;i<HighlightArrys.Length;++i) {
			HighlightArrys[i].RefreshColliderMesh ();
		}
		
		//==================================
		gameObject.transform.localScale = saveScale;
	}
	
	/// <summary>
	/// Toggles all equipment objects and the two stirrup highlights together; the stirrup highlight
	/// indices must already be set by MatchHighlightAndJoint.
	/// </summary>
	public void SetEquipArmor(bool _bEquiped)
	{
		for (int i=0;i<groupEquipBody.Length;++i) {
			groupEquipBody[i].SetActive(_bEquiped);
		}
		for (int i=0;i<groupEquipHead.Length;++i) {
			groupEquipHead[i].SetActive(_bEquiped);
		}
		for (int i=0;i<groupEquipETC.Length;++i) {
			groupEquipETC[i].SetActive(_bEquiped);
		}
		HighlightArrys [indexStirrupLeftHighlight].gameObject.SetActive (_bEquiped);
		HighlightArrys [indexStirrupRightHighlight].gameObject.SetActive (_bEquiped);
		
		isEquipedArmor = _bEquiped;
	}

	public bool isEquip()
	{
		return isEquipedArmor;
	}
	/// <summary>
	/// Modes 0 and 2 take the texture from myBodyTexture, any other mode from myBodyTextureWire,
	/// and only mode 2 shows the box renderer; e.g. mode 1 with index 3 uses myBodyTextureWire[3]
	/// and hides the box. The index must be valid for whichever array is used.
	/// </summary>
	public void ChangeMaterial(int _index)
	{
		curMaterialIndex_Main = _index;
		if (curVisibleMode == 0 || curVisibleMode == 2) {
			bodyRenderer.material.mainTexture = myBodyTexture[_index];
		}
		else {
			bodyRenderer.material.mainTexture = myBodyTextureWire[_index];
		}
		
		if (curVisibleMode == 2) {
			bodyRendererBox.gameObject.SetActive(true);
		}
		else {
			bodyRendererBox.gameObject.SetActive(false);
		}
	}
	
	public int GetMaterialIndex()
	{
		return curMaterialIndex_Main;
	}
	
	public void ChangeVisibleMode(int _visibleMode)
	{
		curVisibleMode = _visibleMode;
		ChangeMaterial (curMaterialIndex_Main);
	}
	/// <summary>
	/// Tints the body equipment with one colour when selected and with an even grey otherwise.
	/// </summary>
	public void SelectBodyArmor(bool _bEquip)
	{
		Color targetColor = new Color(0.08235294f,1f,0.9254902f);
		
		if (_bEquip == false) {
			targetColor = new Color(0.5450981f,0.5450981f,0.5450981f);
		}	
		
		for (int i=0;i<groupEquipBody.Length;++i) {
			groupEquipBody[i].GetComponent<Renderer>().material.color = targetColor;
		}
	}

	/// <summary>
	/// Destruction is deferred to the end of the frame, so each slot is nulled at once to keep
	/// later null checks from seeing it.
	/// </summary>
	public void DestroyRenderer()
	{
		for (int i=0;i<groupEquipBody.Length;++i) {
			if(groupEquipBody[i]!=null)
			{
				DestroyObject(groupEquipBody[i]);
				groupEquipBody[i] = null;
			}	
		}
		for (int i=0;i<groupEquipHead.Length;++i) {
			if(groupEquipHead[i]!=null)
			{
				DestroyObject(groupEquipHead[i]);
				groupEquipHead[i] = null;
			}
		}
		for (int i=0;i<groupEquipETC.Length;++i) {
			if(groupEquipETC[i]!=null){
				DestroyObject(groupEquipETC[i]);
				groupEquipETC[i] = null;
			}
		}
	}
	
	public void DestroyHighlightAndCollider()
	{
		// With neither body renderer present, the whole skeleton under RootHip is hidden instead
		// of being searched for highlights.
		if (bodyRenderer == null && bodyRendererBox == null) {
			RootHip.SetActive(false);
			return;
		}
		
		if (bodyRenderer != null) {
			DestroyObject (bodyRenderer.gameObject);
			bodyRenderer = null;
		}
		if (bodyRendererBox != null) {
			DestroyObject (bodyRendererBox.gameObject);
		}
		
		FindAllChildHighlight (RootHip);
	}
	
	/// <summary>
	/// DestroyImmediate removes the equipment before this call returns rather than at the end of
	/// the frame.
	/// </summary>
	public void DestroyNoneJoint()
	{
		for (int i=0;i<groupEquipBody.Length;++i) {
			DestroyImmediate(groupEquipBody[i]);
		}
		for (int i=0;i<groupEquipHead.Length;++i) {
			DestroyImmediate(groupEquipHead[i]);
		}
		for (int i=0;i<groupEquipETC.Length;++i) {
			DestroyImmediate(groupEquipETC[i]);
		}
	}
	
	public GameObject GetSubJointAtName(string _name)
	{
		if (_name == "horse_Jaw")
			return GetMouthJoint();
		return null;
	}
	
	public GameObject GetMouthJoint()
	{
		for (int i=0;i<myJointList.Count;++i) {
			if(myJointList[i].name.Contains("horse_Jaw"))
			{
				return myJointList[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A highlight object is destroyed together with its children, so its subtree is not searched.
	/// Because destruction is deferred, childCount stays the same during the loop and the indices
	/// remain valid.
	/// </summary>
	public void FindAllChildHighlight(GameObject _parent)
	{
		for (int i=0;i<_parent.transform.childCount;++i) {
			if(_parent.transform.GetChild(i).gameObject.name.Contains("highlight_"))
			{
				DestroyObject(_parent.transform.GetChild(i).gameObject);
			}
			else {
				FindAllChildHighlight(_parent.transform.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Any side other than 0 gives the right stirrup.
	/// </summary>
	public Vector3 GetStirrupPosition(int _side)
	{
		if (_side == 0)
			return myJointList [indexStirrupLeft].transform.localPosition;
		
		return myJointList [indexStirrupRight].transform.localPosition;
	}
	
	public Vector3 GetStirrupScale(int _side)
	{
		if (_side == 0)
			return myJointList [indexStirrupLeft].transform.localScale;
		
		return myJointList [indexStirrupRight].transform.localScale;
	}
	/// <summary>
	/// Rebuilds all collider meshes, takes the lowest bounds minimum y, starting from 10000 so any
	/// real value wins, and adds 0.13. Example: minima of -0.2 and 0.5 give -0.07; with no
	/// highlights the result is 10000.13.
	/// </summary>
	public float GetLowestParts()
	{
		RefreshHighlightMesh ();

		float curMinYValue = 10000f;
		for (int i=0; i<HighlightArrys.Length; ++i) {
			Bounds curBounds = HighlightArrys[i].GetComponent<MeshCollider>().bounds;
			if(curBounds.min.y < curMinYValue)
			{
				curMinYValue = curBounds.min.y;
			}
		}

		return curMinYValue + 0.13f;
	}

	public void SetSelect(bool _bAllBody)
	{
	}



	public void SelectAll(bool _bToggle)
	{
		for (int i=0;i<HighlightArrys.Length;++i) {
			HighlightArrys [i].ShowHighlightMesh (_bToggle);
		}

		if(_bToggle==false)
			SelectBodyArmor(false);
	}

	/// <summary>
	/// Index of the selected joint, -1 when none; GetSelectedJoint indexes with it directly, so it
	/// needs a selection.
	/// </summary>
	private int curSelectedJoint = -1;
	public string GetSelectedJointName()
	{
		if (curSelectedJoint == -1)
			return string.Empty;
		
		return myJointList[curSelectedJoint].name;
	}
	public GameObject GetSelectedJoint()
	{
		return myJointList[curSelectedJoint];
	}
	/// <summary>
	/// Shows only the highlights tied to this joint; a joint whose name contains horse_Spine1 also
	/// tints the body equipment.
	/// </summary>
	public void SetSelectJoint(int _jointIndex)
	{
		curSelectedJoint = _jointIndex;
		
		for (int i=0;i<HighlightArrys.Length;++i) {
			if(HighlightArrys[i].myPartsIndex == _jointIndex)
			{
				HighlightArrys [i].ShowHighlightMesh (true);
			}
			else 
			{
				HighlightArrys [i].ShowHighlightMesh (false);
			}
		}
		
		if (myJointList [curSelectedJoint].name.Contains ("horse_Spine1")) {
			SelectBodyArmor(true);
		}
		else {
			SelectBodyArmor(false);
		}
	}
	public GameObject GetSelectedMirrorJoint()
	{
		string name = GetMirrorJointName ();
		if (name == string.Empty)
			return null;
		
		return GetJointAtName (name);
	}
	/// <summary>
	/// Left is checked before right, so horse_stirrup_left gives horse_stirrup_right; a name with
	/// neither gives an empty string, and GetSelectedMirrorJoint then returns null.
	/// </summary>
	public string GetMirrorJointName()
	{
		string srcName = GetSelectedJoint().name;
		
		
		string pairName= string.Empty;
		
		if (srcName.Contains ("left")) {
			pairName = srcName.Replace("left","right");
		}
		else if(srcName.Contains ("right")) {
			pairName = srcName.Replace("right","left");
		}
		else {
			return string.Empty;
		}
		return pairName;
	}
	bool isVisible = true;
	/// <summary>
	/// The flag tracks only changes made through this method.
	/// </summary>
	public void SetVisible(bool _bOn)
	{
		if (_bOn == isVisible)
			return;
		
		isVisible = _bOn;
		
		gameObject.SetActive (_bOn);
	}

	public void SetStartAnim()
	{
		GetComponent<Animator>().enabled = true;
	}

	public void RemoveMe()
	{
		GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().DestroyThis();
	}
}
