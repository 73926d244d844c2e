using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared part of the popups with a row of PoserTapElementController tabs: the tabs are set in the
/// scene, get this popup's type in Start, and a tap keeps the index and selects that tab alone.
/// </summary>
public abstract class PoserTabPopup : MonoBehaviour
{
	public List<PoserTapElementController> myTabs = new List<PoserTapElementController>();
	public int curTab;

	// The type PoserTapElementController.OnClickThis uses to reach this popup.
	protected abstract int TabType { get; }

	protected virtual void Start()
	{
		InitTabs(myTabs, TabType);
	}

	protected void InitTabs(List<PoserTapElementController> _tabs, int _type)
	{
		for (int i = 0; i < _tabs.Count; ++i)
		{
			_tabs[i].InitWithoutString(gameObject, i, i == 0, _type);
		}
	}

	protected int SelectTab(List<PoserTapElementController> _tabs, int _index)
	{
		for (int i = 0; i < _tabs.Count; ++i)
		{
			_tabs[i].SetSelect(_tabs[i].myIndex == _index);
		}
		return _index;
	}
}

public class poserModelPresetLoadPopupManager : PoserTabPopup
{
	protected override int TabType { get { return 0; } }
	public void onClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class poserHeadPropPopupManager : PoserTabPopup
{
	protected override int TabType { get { return 1; } }
	public void onClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class PoserMainPropPopupManager : PoserTabPopup
{
	protected override int TabType { get { return 2; } }
	public void onClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class PoserAnimationPresetPopup : PoserTabPopup
{
	protected override int TabType { get { return 3; } }
	public void onClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class PoserHandPoseAndPropPopupManager : PoserTabPopup
{
	protected override int TabType { get { return 4; } }
	public void onClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class PoserColorPickPopup : PoserTabPopup
{
	protected override int TabType { get { return 5; } }
	public void OnClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

public class PoserFingerEditManager : PoserTabPopup
{
	protected override int TabType { get { return 6; } }
	public void OnClickTap(int _index) { curTab = SelectTab(myTabs, _index); }
}

/// <summary>
/// Two tab rows: the wing groups (myTabs) and the joints of a group (myJointTabs).
/// </summary>
public class PoserWingEditManager : PoserTabPopup
{
	public List<PoserTapElementController> myJointTabs = new List<PoserTapElementController>();
	public int curJoint;

	protected override int TabType { get { return 8; } }

	protected override void Start()
	{
		base.Start();
		InitTabs(myJointTabs, 9);
	}

	public void OnClickTapGroup(int _index) { curTab = SelectTab(myTabs, _index); }
	public void OnClickTapJoint(int _index) { curJoint = SelectTab(myJointTabs, _index); }
}

public class DragonFootEditManager : PoserTabPopup
{
	protected override int TabType { get { return 10; } }
	public void OnClickToeGroup(int _index) { curTab = SelectTab(myTabs, _index); }
}
