/*
 * Singleton wrapper over AndroidNotificationManager: PushAfter schedules a local notification
 * after the given delay, and CancelNotifications clears them all and resets GlobalObject's
 * messageSend. The native calls run only on Android.
 */
using UnityEngine;

public class GlobalMessage : MonoBehaviour {

    public static GlobalMessage Instance { get; private set; }

    void Start () {
 
    }
    void Awake()
    {
        Instance = this;
        

    }
    private int LastNotificationId;
    private int hour = 3600;
    public void PushAfter(int time,string title,string message)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
             LastNotificationId = AndroidNotificationManager.instance.ScheduleLocalNotification(title, message, time);
        }
     
    }

    public void CancelNotifications()
    {
        if (Application.platform == RuntimePlatform.Android)
            AndroidNotificationManager.instance.CancelAllLocalNotifications();
        GlobalObject.Instance.messageSend = false;
    }

}
