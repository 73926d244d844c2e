/*
 * A selectable pose-set portrait: Init stores the parent manager and child index and picks a
 * sprite, and OnClickThis reports that index back to the parent.
 */
using UnityEngine;

public class StartPoseElementController : MonoBehaviour {

    poserPopupStartPoseManager parent;
    public UISprite myPortrait;

    int myID;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Example: model 3, child 0 gives sprite Img_PoserUI_Icon_Poseset_femaleshorty_Initial01.
    /// Unmapped models give just the two-digit number.
    /// </summary>
    public void Init(poserPopupStartPoseManager _parent, int _modelID, int _childID)
    {
        parent = _parent;
        myID = _childID;
        myPortrait.spriteName = GetPortraitName(_modelID,_childID) + string.Format("{0:00}", _childID + 1);
        myPortrait.MakePixelPerfect();
        // Pixel-perfect size is taken first, then the width is doubled while the aspect is locked
        // to width so the height doubles too, then the aspect is unlocked.
        myPortrait.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        myPortrait.width *= 2;
        myPortrait.keepAspectRatio = UIWidget.AspectRatioSource.Free;
    }

    public string GetPortraitName(int _modelID, int _childID)
    {
        switch (_modelID)
        {
            case 0: case 12: case 15: case 16: case 17: return "Img_PoserUI_Icon_Poseset_male_Initial";
            case 1: case 6: case 7: case 13: case 14: return "Img_PoserUI_Icon_Poseset_female_Initial";
            case 2: return "Img_PoserUI_Icon_Poseset_maleshorty_Initial";
            case 3: case 8: return "Img_PoserUI_Icon_Poseset_femaleshorty_Initial";
            case 4: case 5: return "Img_PoserUI_Icon_Poseset_tiny_Initial";
            case 9: case 20: case 21: case 22: return "Img_PoserUI_Icon_Poseset_malesuperhero_Initial";
            case 10: case 18: case 19: return "Img_PoserUI_Icon_Poseset_femalesuperhero_Initial";
            case 11: return "Img_PoserUI_Icon_Poseset_bigman_Initial";
        }

        return string.Empty;
    }

    public void OnClickThis()
    {
        // Passes the child index, not the model id.
        parent.OnClickChild(myID);
    }
}
