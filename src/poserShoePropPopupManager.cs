/*
 * Runs the shoe picker popup: the first OpenPopup fills the grid with 11 slots from a prefab, and
 * each slot's lock state comes from the purchase status and the free-mode timer kept by
 * poserMainManager. Picking an open slot applies that shoe at once through the manager, a locked
 * one starts the video-ad flow, and closing confirms the change and brings back the main menu. For
 * non-purchasers a countdown label is refreshed every physics step.
 */
using UnityEngine;
using System.Collections.Generic;
using pridelio;

public class poserShoePropPopupManager : MonoBehaviour
{
	private int curSelectedModelID = 0;

	public UIGrid GridController;
	public UILabel labelPurchase;
	public UILabel labelDesc;
	public UILabel labelTitle;
	public UILabel labelClosePopup;
	public UILabel labelAccept;

	public UIScrollView scrollMain;

	public int curSelectedTap = -1;
	public int curSelectedIndex = -1;

	public bool bChangeThisPopup = false;

	public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();

	public bool reserveRefresh = false;

	bool isRefresh = false;

	public poserModelController targetModel;

	public UILabel labelWatchAds;

	/// <summary>
	/// Read from poserMainManager on every access, so each use sees the current timer.
	/// </summary>
	private float remainTime { get { return poserMainManager.instance.FreeModeRemainTime_ShoeProp();} }


	// Use this for initialization
	void Start ()
	{
	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			onClickClose();
		}
	}

	void FixedUpdate()
	{
		if(poserMainManager.instance.IsPurchaseUser() == false)
		{
			if(remainTime>0f)
			{
				float tempTime  = remainTime;
				// The time is truncated to whole seconds before splitting, e.g. 125.7 gives 125,
				// shown as 02:05.
				int curMinutes  = (int)tempTime / 60;
				int curSecond 	= (int)tempTime % 60;

				labelWatchAds.text = string.Format("{0:00}:{1:00}",curMinutes,curSecond);
			}
			else {
				
				labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
			}
		}
	}

	public void OnClickVideoAds()
	{
		// While free time remains the slots are already open, so only their lock state is
		// refreshed.
		if(remainTime<=0f)
			poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_ShoeProps);
		else
			RefreshThisCategory();
	}

	void LateUpdate()
	{
		// Grid layout and scroll reset run here, after the frame's updates, and only when
		// requested.
		if(reserveRefresh)
		{
			GridController.Reposition();
			scrollMain.ResetPosition();
			reserveRefresh = false;
		}
	}
	
	/// <summary>
	/// For non-purchasers, once the timer has run out only indices 0 and 1 stay open.
	/// </summary>
	private bool IsLock(int _index)
	{
		if(poserMainManager.instance.IsPurchaseUser()) return false;
		
		if(remainTime>0f) return false;
		
		if(_index>1)
			return true;
		return false;
	}

	/// <summary>
	/// Indices above 8, the last two of the 11 slots, are pro-only for non-purchasers whatever the
	/// timer says.
	/// </summary>
	private bool IsProOnly(int _index)
	{
		if(poserMainManager.instance.IsPurchaseUser()) return false;
		
		if(_index>8)
			return true;
		return false;
	}

	void RefreshSlot()
	{
		for (int i=0; i<myPropList.Count; ++i) {
			bool curIsLock = IsLock(i);
			bool curIsProonly = IsProOnly(i);

			myPropList[i].Refresh(curIsLock,curIsProonly);
		}
	}
	public void Init(int _selectID=0)
	{
		if (poserMainManager.instance.IsPurchaseUser ()) {
			labelPurchase.gameObject.SetActive (false);
			labelWatchAds.gameObject.SetActive(false);
		} 
		else {
			labelPurchase.gameObject.SetActive (true);
			labelWatchAds.gameObject.SetActive(false);
		}
	}

	public void OpenPopup(poserModelController _targetModel)
	{
		isRefresh = true;
		poserMainManager.instance.ShowUnderMainMenu (false);
		targetModel = _targetModel;
		gameObject.SetActive (true);

		bChangeThisPopup = false;

		// Slots are created once and reused; later openings only refresh the selection and the
		// labels.
		if (myPropList.Count == 0) {
			int shoeCnt = 11;
			string iconBaseName = "Img_PoserUI_Icon_Prop_shoe";
			
			
			GameObject slotPrefab = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
			for (int i=0;i<shoeCnt;++i) {
				
				GameObject child = NGUITools.AddChild(GridController.gameObject, slotPrefab);
				bool curIsLock = IsLock(i);
				bool curIsProonly = IsProOnly(i);
				child.GetComponent<PoserUIHandElementConroller>().InitPropElement(gameObject,0,i,curIsLock,iconBaseName,curIsProonly);
				child.GetComponent<PoserUIHandElementConroller>().myType = 6;
				myPropList.Add (child.GetComponent<PoserUIHandElementConroller>());
			}
		}

		scrollMain.ResetPosition ();
		curSelectedIndex = _targetModel.myShoeIndex;

		SelectItemOnly (curSelectedIndex);

		if (poserMainManager.instance.IsPurchaseUser ()) {
			labelPurchase.gameObject.SetActive (false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else {
			labelPurchase.gameObject.SetActive (true);
			labelWatchAds.gameObject.SetActive(true);
		}
	}
	
	public void RefreshList()
	{
		if (targetModel == null) {
			Init ();		
		}
		else {
			RefreshSlot();
		}
	}

	public void RefreshThisCategory()
	{
		RefreshSlot ();
	}

	public void SelectItemOnly(int _index)
	{
		curSelectedIndex = _index;

		for (int i=0;i<myPropList.Count;++i) {
			if(myPropList[i].myIndex == _index)
			{
				myPropList[i].SetSelect (true);
			}
			else 
			{
				myPropList[i].SetSelect (false);
			}
		}
	}

	/// <summary>
	/// curSelectedIndex is set even when the slot is pro-only and nothing is applied.
	/// </summary>
	public void SelectItem(int _index)
	{
		curSelectedIndex = _index;
		
		for (int i=0;i<myPropList.Count;++i) {
			if(myPropList[i].myIndex == _index)
			{
				if(myPropList[i].isLock==false && myPropList[i].isProOnly==false)
				{
					myPropList[i].SetSelect (true);
					poserMainManager.instance.SetChangeShoe(_index);
				}
				else if(myPropList[i].isLock==true && myPropList[i].isProOnly==false)
				{
					OnClickVideoAds();
				}
			}
			else 
			{
				myPropList[i].SetSelect (false);
			}
		}
	}
	
	public void onClickClose()
	{
		poserMainManager.instance.ShowUnderMainMenu (true);
		gameObject.SetActive (false);
		poserMainManager.instance.SetChangeShoeAccept();
	}

	public void onClickAccept()
	{
		if (curSelectedIndex < 0)
			return;
	}

}
