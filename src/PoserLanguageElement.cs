using UnityEngine;

/// <summary>
/// One selectable language entry in a list, reporting its index to the parent popup when clicked.
/// </summary>
public class PoserLanguageElement : MonoBehaviour {

    public PoserStartMenu myParent;
    public int myIndex;

    public UISprite spriteSelector;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickThis()
    {
        if (myParent != null)
        {
            // Without a parent the click is ignored.
            myParent.OnClickSetLanguage(myIndex);
        }
    }

    public void SetSelect(bool _isOn)
    {
        spriteSelector.gameObject.SetActive(_isOn);
    }
}
