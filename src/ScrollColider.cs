using UnityEngine;

/// <summary>
/// The load-model popup's one drag area; each tab points it at its own list.
/// </summary>
public class ScrollColider : MonoBehaviour
{
	public UIScrollView scrollHuman;
	public UIScrollView scrollCostume;
	public UIScrollView scrollAnimal;
	public UIScrollView scrollVehicle;

	public void SetHuman()
	{
		SetScroll(scrollHuman);
	}

	public void SetCostume()
	{
		SetScroll(scrollCostume);
	}

	public void SetAnimal()
	{
		SetScroll(scrollAnimal);
	}

	public void SetVehicle()
	{
		SetScroll(scrollVehicle);
	}

	void SetScroll(UIScrollView _target)
	{
		GetComponent<UIDragScrollView>().scrollView = _target;
	}
}
