/*
 * Persistent object: Awake keeps the first instance across scene loads and destroys later ones. It
 * clears pending notifications at start and on resume. Pause, quit and QuitApplication call
 * Messager, which schedules three reminders one, two and five days ahead, each with the next text
 * from GlobalWord. Saver writes GlobalTime's time string and GlobalEnergy's value to PlayerPrefs.
 */
using UnityEngine;

public class GlobalObject : MonoBehaviour {

	
	public static GlobalObject Instance { get;private set; }

    void Update()
    {
        

    }
    void Awake()
    {
		if(Instance)
		{
            DestroyImmediate(this.gameObject);
		}else
		{
            
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
    }
             
    void Start()
    {
        GlobalMessage.Instance.CancelNotifications();
    }
  
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus)
        {
            Messager();
        }else
        {
            GlobalMessage.Instance.CancelNotifications();
        }
    }
    public void QuitApplication()
    {
        Messager();
        Application.Quit();
    }
    void OnApplicationQuit()
    {
        Messager();
    }
    public bool messageSend = false;
    private void Messager()
    {
        // Pause and quit can both fire, so this flag keeps reminders from being scheduled twice;
        // it is set after CancelNotifications, which clears it.
        if (messageSend) return;

        GlobalMessage.Instance.CancelNotifications();
        messageSend = true;

        // 86400 seconds; dayTwo is 172800 and dayFive is 432000.
        int dayOne = 1 * 3600 * 24;
        int dayTwo = dayOne * 2;
        int dayFive = dayOne * 5;

        // Each GetNexWord call advances GlobalWord's saved index, so the three reminders get three
        // consecutive texts.
        GlobalMessage.Instance.PushAfter(dayOne, GlobalWord.Instance.GetNexTitle(), GlobalWord.Instance.GetNexWord());
        GlobalMessage.Instance.PushAfter(dayTwo, GlobalWord.Instance.GetNexTitle(), GlobalWord.Instance.GetNexWord());
        GlobalMessage.Instance.PushAfter(dayFive, GlobalWord.Instance.GetNexTitle(), GlobalWord.Instance.GetNexWord());
    }
    public void Saver()
    {
        PlayerPrefs.SetString("QuitTime", GlobalTime.Instance.getTimeString());
        PlayerPrefs.SetInt("Energy", GlobalEnergy.Instance.Energy);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses TimeSpan's default format, so 90 gives "00:01:30"; the initial string is always
    /// replaced.
    /// </summary>
    string SecondsToTime(int sec)
    {
        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(sec);
        string timeText = "00:00:00";

        timeText =  string.Empty + timeSpan;

        return timeText;
    }
    
    
}
