/*
 * Runs one selectable element in a selector list. Init records its category, model type and id.
 * Clicks and double clicks are forwarded to the parent selector with the category and id. SetFocus
 * redraws the icon in its focused or unfocused form according to the category, and for models it
 * works out the sprite name from a base model group. A separate check toggle only flips a flag and
 * its check mark.
 */
using UnityEngine;

public class poserTabElementController : MonoBehaviour
{
    public PoserUISelectorController myParent;
	
	public UISprite myIcon;
    
    public int  	Category;
    public int  	myModelType;
    public int  	uniqueID;
    
    public bool isFocused;
    
    public UISprite toggleOnOffSprite;
    public bool isChecked;
	
	void Awake()
	{
		// The icon is always this object's own UISprite, which replaces any value assigned in the
		// inspector.
		myIcon = GetComponent<UISprite>();
    }
    
	void Start()
	{
        
	}
	
	void Update()
	{
	
	}
	/// <summary>
	/// Category must be set before SetFocus, which uses it to pick the icon. The element therefore
	/// starts with its unfocused icon.
	/// </summary>
	public void Init( PoserUISelectorController _parent, int _category, int _type, int _uniqueID )
	{
        Category = _category;
		myParent = _parent;
        
		myModelType = _type;
		uniqueID = _uniqueID;
        
        SetFocus( false );
	}
	
	public void OnDoubleClick()
	{
		myParent.OnDoubleClickElement(Category, uniqueID);
	}
    
    public void OnClickThis()
    {
        myParent.OnClickElement(Category, uniqueID);
    }
    
    /// <summary>
    /// Folds the model types into nine base groups, 0 through 8, so that several model types share
    /// one icon pair. Any type not listed falls back to group 0.
    /// </summary>
    int GetBaseModelID()
    {
        switch( myModelType )
        {
            case 0:
            case 12:
            case 15: case 16: case 17:
                return 0;

			case 1: case 6: case 7:
			case 13: case 14:
                return 1;

            case 2:
                return 2;
                
			case 3: case 8:
                return 3;
                
            case 4:
                return 4;
                
            case 5:
                return 5;

			case 9: case 20: case 21: case 22:
                return 6;
                
			case 10: case 18: case 19:
				return 7;
                
            case 11:
                return 8;
                
            default:
                return 0;
        }
    }
    
    /// <summary>
    /// Horse and dragon elements use the same two animal sprites.
    /// </summary>
    void SetFocusHorse()
    {
		if( isFocused == true )
		{
            myIcon.spriteName = "Img_PoserUI_Icon_Animal_01";
            myIcon.MakePixelPerfect();
			GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_Animal_01";
		}
		else
		{
            myIcon.spriteName = "Img_PoserUI_Icon_Animal_02";
            myIcon.MakePixelPerfect(); 
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_Animal_02";
		}
    }
    
    void SetFocusDragon()
    {
		if( isFocused == true )
		{
            myIcon.spriteName = "Img_PoserUI_Icon_Animal_01";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_Animal_01";
		}
		else
		{
            myIcon.spriteName = "Img_PoserUI_Icon_Animal_02";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_Animal_02";
		}
    }
    
    void SetFocusVehicle()
    {
		if( isFocused == true )
		{
            myIcon.spriteName = "Img_PoserUI_Icon_ModelSelected27";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_ModelSelected27";
		}
		else
		{
            myIcon.spriteName = "Img_PoserUI_Icon_ModelSelected28";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_ModelSelected28";
		}
    }
    
    /// <summary>
    /// The focused sprite is number 2*base+2 and the unfocused one is 2*base+3, padded to two
    /// digits. For example, model type 8 maps to base 3 and gives 08 and 09, and base 8 gives 18
    /// and 19.
    /// </summary>
    void SetFocusModel()
    {
        int baseModelID = GetBaseModelID();
        
		if( isFocused == true )
		{
            myIcon.spriteName = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}",baseModelID*2+2);
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}", baseModelID*2+2);
		}
		else
		{
            myIcon.spriteName = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}",baseModelID*2+3);
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}",baseModelID*2+3);
		}
    }
    
    void SetFocusProps()
    {
		if( isFocused == true )
		{
            myIcon.spriteName = "Img_PoserUI_Icon_SelectedObject01";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_SelectedObject01";
		}
		else
		{
            myIcon.spriteName = "Img_PoserUI_Icon_SelectedObject02";
            myIcon.MakePixelPerfect();
            GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_SelectedObject02";
		}
    }
    
    
	/// <summary>
	/// The focus flag is stored for every category, but an unlisted category leaves the icon as it
	/// is.
	/// </summary>
	public void SetFocus( bool bOn )
	{
		isFocused = bOn;
        
        if( Category == (int)UI_CATEGORY.MODEL ) 
            SetFocusModel();
            
        else if( Category == (int)UI_CATEGORY.PROPS ) 
            SetFocusProps();
            
        else if( Category == (int)UI_CATEGORY.HORSE ) 
            SetFocusHorse();
            
        else if( Category == (int)UI_CATEGORY.DRAGON ) 
            SetFocusDragon();
            
        else if( Category == (int)UI_CATEGORY.VEHICLE ) 
            SetFocusVehicle();        
	}
    
    /// <summary>
    /// Only the flag and the check mark change here, and the parent selector is not notified.
    /// </summary>
    public void OnClickCheck()
    {
        isChecked = !isChecked;
        toggleOnOffSprite.gameObject.SetActive( isChecked );
        
    }
	
 
}
