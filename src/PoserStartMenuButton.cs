/*
 * Holds one start-menu button's widgets and index for other scripts and has no behaviour of its
 * own.
 */
using UnityEngine;

public class PoserStartMenuButton : MonoBehaviour
{    
    public UIButton uiButton;
    public UISprite iconSprite;
    
    public UILabel label;
	public GameObject activityThis;
    
    public int buttonIndex = 0;
    
	void Start()
	{
	
	}
    
	void Update()
	{
	
	}
}
