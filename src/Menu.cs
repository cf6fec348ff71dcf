/*
 * Level select in scene 0. Score and the unlocked count OtkritieYrovni load from "Score" and
 * "Lvls", and MethodSwapaSraitov shows the matching on and off level objects. Lvl2 and Lvl3 load
 * scenes 2 and 3 when unlocked; otherwise they show that level's price, the No button, and Yes if
 * Score covers it. Yes spends the price and saves both keys, and No reloads scene 0. While
 * OtkritVseYrovni is set, every frame forces all three levels open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
    public GameObject ButtonExit;
    public GameObject[] OnLvls;
    public GameObject[] OffLvls;
    public GameObject YesButton;
    public GameObject NoButton;

    public int Score;

    public Text ScoreLabel;

    public int OtkritieYrovni;
    public int StoimostLvl2 = 30000;
    public int StoimostLvl3 = 70000;
    public Text StoimostLvl2Text;
    public Text StoimostLvl3Text;

    public int VibranniiLvl;
    public bool OtkritVseYrovni;
    // Use this for initialization
    void Start() {
        Score = PlayerPrefs.GetInt("Score", 0);
      // Default 1 means only level 1 is open on a fresh install.
      OtkritieYrovni = PlayerPrefs.GetInt("Lvls",1);
        StoimostLvl2Text.text = "" + StoimostLvl2;
        StoimostLvl3Text.text = "" + StoimostLvl3;
     
        ScoreLabel.text = "Score:" + Score;
        MethodSwapaSraitov();
    }

    // Update is called once per frame
    void Update()
    {
        if(OtkritVseYrovni)
        {
            OtkritieYrovni = 3;
            MethodSwapaSraitov();
        }
    }

    public void PlayMethod()
    {
        Application.LoadLevel(1);

    }
    public void ExitMethod()
    {
        Application.Quit();
    }

    public void Lvl1()
    {
        Application.LoadLevel(1);
    }
    public void Lvl2()
    {
        VibranniiLvl = 2;
        if (OtkritieYrovni >= 2)
        {

            Application.LoadLevel(2);
        
        }
        else
        {
            StoimostLvl3Text.gameObject.SetActive(false);
            StoimostLvl2Text.gameObject.SetActive(true);
            // Example: with Score 25000 against 30000 only No appears.
            if (Score >= StoimostLvl2) { YesButton.SetActive(true); }
            NoButton.SetActive(true);

        }
    }
    public void Lvl3()
    {
        VibranniiLvl = 3;
        if (OtkritieYrovni >= 3 )
        {
    
            Application.LoadLevel(3);
        }
        else
        {
            StoimostLvl2Text.gameObject.SetActive(false);
            StoimostLvl3Text.gameObject.SetActive(true);

            // Level 3 needs level 2 first: Score 80000 with OtkritieYrovni 1 still shows no Yes.
            if (Score >= StoimostLvl3 && OtkritieYrovni >= 2) { YesButton.SetActive(true); }
            NoButton.SetActive(true);
        }
    }

    /// <summary>
    /// VibranniiLvl, set by the last Lvl2 or Lvl3 press, picks the price charged; buying level 2
    /// from 45000 leaves 15000.
    /// </summary>
    public void Yes()
    {
        if (VibranniiLvl == 2)
        {
            Score = Score - StoimostLvl2;
            PlayerPrefs.SetInt("Score", Score);
            OtkritieYrovni = 2;
            PlayerPrefs.SetInt("Lvls", OtkritieYrovni);
            ScoreLabel.text = "" + Score;
          
            MethodSwapaSraitov();
        }
        if (VibranniiLvl == 3)
        {
            Score = Score - StoimostLvl3;
            PlayerPrefs.SetInt("Score", Score);
            OtkritieYrovni = 3;
            PlayerPrefs.SetInt("Lvls", OtkritieYrovni);
            ScoreLabel.text = "" + Score;
         
            MethodSwapaSraitov();
        }
        
    }
    public void No()
    {
        Application.LoadLevel(0);
    }




    /// <summary>
    /// Hides Yes and No, closing the prompt. OnLvls is indexed to 2 and OffLvls to 1; values other
    /// than 1–3 change only Yes and No.
    /// </summary>
    public void MethodSwapaSraitov()
    {
        YesButton.SetActive(false);
        NoButton.SetActive(false);

        if (OtkritieYrovni == 1)
        {
            OnLvls[0].SetActive(true);
            OnLvls[1].SetActive(false);
            OnLvls[2].SetActive(false);
            OffLvls[0].SetActive(true);
            OffLvls[1].SetActive(true);
        }
        if (OtkritieYrovni == 2)
        {
            OnLvls[0].SetActive(true);
            OnLvls[1].SetActive(true);
            OnLvls[2].SetActive(false);
            OffLvls[0].SetActive(false);
            OffLvls[1].SetActive(true);
        }
        if (OtkritieYrovni == 3)
        {
            OnLvls[0].SetActive(true);
            OnLvls[1].SetActive(true);
            OnLvls[2].SetActive(true);
            OffLvls[0].SetActive(false);
            OffLvls[1].SetActive(false);
        }
    }



}
