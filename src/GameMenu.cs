/*
 * Pause control for a level scene: Escape calls PauseMethod while running and MenuMethod while
 * paused, and Start calls BackMethod so play begins unpaused. PauseMethod stops time with
 * timeScale 0 and swaps the pause button for the back and menu buttons; BackMethod undoes both.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {

    public GameObject ButtonBack;
    public GameObject ButtonPause;
    public GameObject ButtonMenu;
    public int ThisLvlNumber = 1;
    bool paused;

    // Use this for initialization
	void Start () {
        BackMethod();
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!paused)
            {
                PauseMethod();
                
            }
            else
            {
                MenuMethod();
            }
        }


      
	}


    public void PauseMethod()
    {
        paused = true;
        Time.timeScale = 0;
        ButtonPause.SetActive(false);
        ButtonBack.SetActive(true);
        ButtonMenu.SetActive(true);
    }
    public void BackMethod()
    {
        paused = false;
        Time.timeScale = 1;
        ButtonPause.SetActive(true);
        ButtonBack.SetActive(false);
        ButtonMenu.SetActive(false);
    }
    public void MenuMethod()
    {
        // timeScale is global and survives the scene load, so it is reset first or scene 0 would
        // open frozen.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }


}
