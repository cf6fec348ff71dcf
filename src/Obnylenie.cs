/*
 * Resets the Score label to "0" whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obnylenie : MonoBehaviour {

    public Text Score;
    // Use this for initialization
    void Start () {
	
	}
	
	 void OnEnable ()
     {
        Score.text = "0";
    }
}
