/*
 * Runs a repeating fishing round. While Lovlya is set, timer counts down to a bite; Zhmem then
 * picks a fish by LvlNumber and opens a tap window, and Update counts timeForTap down until
 * Podschet compares kolichestvoTapov, raised by Tap, with NyzhnoTapov. A catch adds stoimostRibi
 * to Score and saves it under "Score"; either outcome shows the Ok button, whose handler Prinyal
 * hides the result and restarts the wait. Start needs an object tagged "Ydochka" whose Animation
 * has "idle" and "wouwou" clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gavno : MonoBehaviour
{

    public float timer;
    bool Lovlya;
    public float timeForTap;
    bool NachaliZhat;
    public int NomerRibi;
    public GameObject ButtonForTap;
    public Text TapLabel;
    public int kolichestvoTapov;
    private int stoimostRibi;
    private int NyzhnoTapov;
    public GameObject[] Riba;
    public GameObject Neydacha;
    public GameObject ButtonOk;
    public GameObject Podlozhka;

    public int Score;
    public Text ScoreText;
    public GameObject Tytor;

    private GameObject Ydilishe;
    private Animation Anim;

    bool StartSceni = true;

    public int LvlNumber = 1;
    // Use this for initialization
    void Start()
    {

        Ydilishe = GameObject.FindWithTag("Ydochka");
        Anim = Ydilishe.GetComponent<Animation>();

        Lovlya = true;
        Score = PlayerPrefs.GetInt("Score", 0);
        // Integer Random.Range excludes its max, so the first wait is a whole 8 to 14 seconds;
        // later waits are 10 to 14.
        timer = Random.Range(8, 15);

        ScoreText.text = "" + Score;
        Anim.Play("idle");

        if (LvlNumber >= 2)
        {
            OSHookBridge.TryToShowBanner();
        }

    }


    // Update is called once per frame
    void Update()
    {

        if (Lovlya)
        {

            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Zhmem();
                // Lovlya stays false until Prinyal sets it again, so no new bite starts during the
                // tap window or the result screen.
                Lovlya = false;
                timer = UnityEngine.Random.Range(10, 15);

            }
        }

        if (NachaliZhat)
        {
            timeForTap -= Time.deltaTime;

            if (timeForTap <= 0)
            {
                Podschet();

            }
        }


    }

    private void Zhmem()
    {

        Anim.CrossFade("wouwou");

        ButtonForTap.SetActive(true);
        // Tytor shows only on the first bite of the scene; StartSceni then stays false and later
        // bites hide it.
        if (StartSceni)
        {
            Tytor.SetActive(true);
            StartSceni = false;
        }
        else
        {
            Tytor.SetActive(false);
        }
        // Each level widens the pick: level 1 gets 0–2, level 2 gets 0–5, level 3 gets 0–8. For
        // any other LvlNumber, NomerRibi keeps its previous value.
        if (LvlNumber == 1)
        {
            NomerRibi = Random.Range(0, 3);
        }
        if (LvlNumber == 2)
        {
            NomerRibi = Random.Range(0, 6);
        }
        if (LvlNumber == 3)
        {
            NomerRibi = Random.Range(0, 9);
        }
        // Three tiers: fish 0–2 need 9 taps in a whole 3–5 seconds, fish 3–5 need 11 taps in 2.5–4
        // seconds, and fish 6–8 need 14 taps in 2 seconds, since integer Range(2, 3) returns only
        // 2. A value outside 0–8 matches no case, so NachaliZhat stays false and no window opens.
        switch (NomerRibi)
        {

            case 0:
                timeForTap = Random.Range(3, 6);
                stoimostRibi = 85;
                NyzhnoTapov = 9;
                NachaliZhat = true;
                break;

            case 1:
                timeForTap = Random.Range(3, 6);
                stoimostRibi = 120;
                NyzhnoTapov = 9;
                NachaliZhat = true;
                break;

            case 2:
                timeForTap = Random.Range(3, 6);
                stoimostRibi = 155;
                NyzhnoTapov = 9;
                NachaliZhat = true;
                break;

            case 3:
                timeForTap = UnityEngine.Random.Range(2.5f, 4f);
                stoimostRibi = 185;
                NyzhnoTapov = 11;

                NachaliZhat = true;
                break;

            case 4:
                timeForTap = UnityEngine.Random.Range(2.5f, 4f);
                stoimostRibi = 205;
                NyzhnoTapov = 11;
                NachaliZhat = true;
                break;

            case 5:
                timeForTap = UnityEngine.Random.Range(2.5f, 4f);
                stoimostRibi = 240;
                NyzhnoTapov = 11;
                NachaliZhat = true;
                break;

            case 6:
                timeForTap = UnityEngine.Random.Range(2, 3);
                stoimostRibi = 265;
                NyzhnoTapov = 14;
                NachaliZhat = true;
                break;

            case 7:
                timeForTap = UnityEngine.Random.Range(2, 3);
                stoimostRibi = 295;
                NyzhnoTapov = 14;
                NachaliZhat = true;
                break;

            case 8:
                timeForTap = UnityEngine.Random.Range(2, 3);
                stoimostRibi = 400;
                NyzhnoTapov = 14;
                NachaliZhat = true;
                break;

        }




    }

    public void Tap()
    {
        // Taps count only at normal speed, so presses while paused with timeScale 0 are ignored.
        if (Time.timeScale == 1)
        {
            TapLabel.text = "" + kolichestvoTapov;
            kolichestvoTapov++;
            TapLabel.text = "" + kolichestvoTapov;
        }
    }

    private void Podschet()
    {
        Anim.CrossFade("idle");
        NachaliZhat = false;
        ButtonForTap.SetActive(false);
        // Example: fish 4 needs 11 taps, and 11 or more adds 205 to Score. Both branches zero the
        // counter for the next bite.
        if (kolichestvoTapov >= NyzhnoTapov)
        {
            Riba[NomerRibi].SetActive(true);
            Podlozhka.SetActive(true);
            ButtonOk.SetActive(true);
            Score = Score + stoimostRibi;
            ScoreText.text = "" + Score;
            PlayerPrefs.SetInt("Score", Score);
            kolichestvoTapov = 0;
        }
        else
        {
            ButtonOk.SetActive(true);
            Neydacha.SetActive(true);
            Podlozhka.SetActive(true);
            kolichestvoTapov = 0;
        }
    }

    /// <summary>
    /// Handler for the Ok button. Setting Lovlya resumes the countdown that Update already redrew
    /// at the bite; with an empty Riba array the loop never runs and Lovlya stays false.
    /// </summary>
    public void Prinyal()

    {
        for (int i = 0; i < Riba.Length; i++)
        {
            Riba[i].SetActive(false);
            ButtonOk.SetActive(false);
            Podlozhka.SetActive(false);
            Neydacha.SetActive(false);
            Lovlya = true;
        }
    }


}
