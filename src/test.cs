using UnityEngine;

public class test : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
            // Right mouse button triggers a banner request, for testing in the editor.
            if(Input.GetMouseButtonDown(1))
        {
            OSHookBridge.TryToShowBanner();

        }
        if (Input.GetMouseButtonDown(2))
        {
            
        }
	}
}
