/*
 * Runs a button that cycles through a list of sprites. Each click advances the index with
 * wrap-around, slides the current sprite left while the next one slides in, and then swaps back to
 * one sprite with its localized label. buttonNameList and buttonDescIndex are parallel arrays read
 * at the same currentID. The parent object is told the new index through SendMessage.
 */
using UnityEngine;

public class PoserSwitchButton : MonoBehaviour
{
    public GameObject myParent;
	public int currentID;
	
	public PoserFixedString labelButtonName;
	public UISprite spriteCurrent;
	public UISprite spriteNext;
	
	public string[] buttonNameList;
	public int[] buttonDescIndex;
	
	bool isChanging = false;
	float dt = 0f;
	public float distanceButtons = 80f;
	float duration = 0.2f;
	
	void Start()
	{
	
	}

	public void Init()
	{
		spriteCurrent.spriteName = buttonNameList[currentID];
		spriteCurrent.MakePixelPerfect();

		labelButtonName.SetText( buttonDescIndex[currentID] );
	}
	
	public void SetInit( GameObject _parent, int _startIndex )
	{
		myParent = _parent;
		currentID = _startIndex;
		spriteCurrent.spriteName = buttonNameList[currentID];
		spriteCurrent.MakePixelPerfect();
        
		labelButtonName.SetText( buttonDescIndex[currentID] );
	}

	/// <summary>
	/// The index wraps to 0 at the end of the list. For example, with three names, index 2 becomes
	/// 0. The parent is notified and the index returned right away, but the label changes only when
	/// the slide ends.
	/// </summary>
	public int SetNext( float _duration = 0.2f )
	{
		duration = _duration;
		currentID++;

		if( currentID >= buttonNameList.Length )
		{
			currentID = 0;
		}

		spriteCurrent.transform.localPosition = new Vector3(0f, 0f, 0f);
		spriteNext.enabled = true;
		spriteNext.transform.localPosition = new Vector3(distanceButtons, 0f, 0f);
		spriteNext.spriteName = buttonNameList[currentID];
		spriteNext.MakePixelPerfect();
		
		isChanging = true;
		dt = 0f;

		if (myParent != null)
		{
			myParent.SendMessage (@"OnClickSwitchButton",currentID);
		}

		return currentID;
	}

	
	void Update()
	{
		if( isChanging )
		{
			dt += Time.deltaTime;
			if( dt > duration )
			{
				// Clamping dt makes the final frame land exactly one button width to the left and
				// ends the slide.
				dt = duration;
			}
			
			
			// This equals dt/duration. With a duration of 0.2, dt of 0.05 and a distance of 80,
			// the ratio is 0.25, so the current sprite sits at -20 and the next one at 60.
			float animRatio = 1f - (duration - dt)/duration;
			
			spriteCurrent.transform.localPosition = new Vector3(-distanceButtons * animRatio, 0f, 0f);
			
			spriteNext.transform.localPosition = spriteCurrent.transform.localPosition + new Vector3(distanceButtons, 0f, 0f );
			
			if( dt >= duration )
			{
				isChanging = false;
				spriteCurrent.spriteName = buttonNameList[currentID];
				spriteCurrent.MakePixelPerfect();
				
				spriteCurrent.transform.localPosition = new Vector3(0f, 0f, 0f);
				spriteNext.enabled = false;
				labelButtonName.SetText( buttonDescIndex[currentID] );
			}
			
		}
	}
	
    
	public void OnClickThis()
	{
		SetNext(); 
	}
   
   
   
   
}
