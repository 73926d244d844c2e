using UnityEngine;

public class SCROLL_Show : MonoBehaviour {

    public Transform nomarlModelT;
    public UILabel log;
	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
    void Update()
    { 

        // Rewritten every frame; both fields must be assigned, or every frame throws.
        log.text = nomarlModelT.localPosition.ToString();
	}
}
