/*
 * Runs one tab button inside various popups. Init or InitWithoutString stores the owning popup
 * object, the tab index and a type code. A click sends the index to the handler that the type
 * selects on the parent's component. SetSelect swaps the tab background and, for type 5 only, also
 * recolors the tab.
 */
using UnityEngine;

public class PoserTapElementController : MonoBehaviour
{
	public UISprite background;
	public UILabel labelTitle;
	public UIButton thisButton;

	public bool bSelected = false;
    
    public int myIndex;
	public GameObject myParent;
    /// <summary>
    /// Chooses which component on myParent receives the click. Type 5 also turns on the color
    /// styling in SetSelect.
    /// </summary>
    int myType = 0; // 0 : model
    
	void Start()
	{
	
	}

	void Update()
	{
	
	}

	public void Init( GameObject _parent, string _title, int _index, bool _bSelect, int _type = 0)
	{       
		labelTitle.text = _title;
		myIndex = _index;
		myParent = _parent;
        myType = _type;
        
		SetSelect(_bSelect);
	}

    /// <summary>
    /// Leaves the label text untouched.
    /// </summary>
    public void InitWithoutString( GameObject _parent, int _index, bool _bSelect, int _type = 0)
    {   
        myIndex = _index;
        myParent = _parent;
        myType = _type;
        
        SetSelect(_bSelect);
    }

	/// <summary>
	/// Selected tabs use background _01 and unselected tabs use _02. The button's normal sprite is
	/// kept in step so it does not revert to the old background after hover or press.
	/// </summary>
	public void SetSelect( bool _bToggle )
	{
		if( _bToggle == false )
		{
            background.spriteName = "Img_PoserUI_TabBackground_02";
        }
		else
		{
            background.spriteName = "Img_PoserUI_TabBackground_01";
		}
		
		thisButton.normalSprite = background.spriteName;	

		if( myType == 5 ) // color 탭일 경우.
		{
			if( _bToggle )
			{
				// Setting default, hover and pressed to one color keeps the button's state tinting
				// from overriding the selected or unselected look.
				background.color = poserMainManager.instance.GetColor( 255, 165, 0, 255 );
				thisButton.defaultColor = background.color;
				thisButton.hover = background.color;
				thisButton.pressed = background.color;		
				labelTitle.color = Color.white;
			}
			else
			{
				background.color = Color.white;
				thisButton.defaultColor = background.color;
				thisButton.hover = background.color;
				thisButton.pressed = background.color;		
				labelTitle.color = poserMainManager.instance.GetColor( 184, 184, 184, 255 );
			}
		}
	}
	
	// 언어 변경때 이름 변경용.
	public void RefreshThis(string _title)
	{
		labelTitle.text = _title;
	}

	/// <summary>
	/// myParent must carry the component that matches myType, because GetComponent is used without
	/// a check. Types 8 and 9 go to the same wing manager through different handlers, and any type
	/// above 10 does nothing.
	/// </summary>
	public void OnClickThis()
	{        
		if( myType == 0 )
		{
            myParent.GetComponent<poserModelPresetLoadPopupManager>().onClickTap( myIndex );
		}
        else if( myType == 1)
        {
			myParent.GetComponent<poserHeadPropPopupManager>().onClickTap( myIndex );
        }
        else if( myType == 2)
        {
            myParent.GetComponent<PoserMainPropPopupManager>().onClickTap( myIndex );
        }	
        else if( myType == 3)
        {
			myParent.GetComponent<PoserAnimationPresetPopup>().onClickTap( myIndex );
        }
		else if( myType == 4)
		{
			myParent.GetComponent<PoserHandPoseAndPropPopupManager>().onClickTap( myIndex );
        }
        else if( myType == 5 )
        {
			myParent.GetComponent<PoserColorPickPopup>().OnClickTap( myIndex );			
        }
		else if( myType == 6 )
		{
			myParent.GetComponent<PoserFingerEditManager>().OnClickTap( myIndex );			
        }
		else if( myType == 7 )
		{
			myParent.GetComponent<poserLoadModelPopupController>().OnClickTap( myIndex );
		}
        else if( myType == 8 )
        {
			myParent.GetComponent<PoserWingEditManager>().OnClickTapGroup( myIndex );		
        }
		else if( myType == 9 )
		{
			myParent.GetComponent<PoserWingEditManager>().OnClickTapJoint( myIndex );		
		}
        else if( myType == 10 )
        {
            myParent.GetComponent<DragonFootEditManager>().OnClickToeGroup( myIndex ); 
        }
	}
}
