/*
 * Keeps a best-known UTC time. Awake starts a loop that every 5 seconds requests the time over WWW
 * and parses it into the year-to-seconds fields. On a request error or parse failure it reads the
 * device clock's UtcNow instead. setTime builds timeString and timeClass from those fields and
 * sets timeSeted, which each new request clears. The getters return the cached values, or the
 * device's current UTC until something is cached.
 */
using System;
using UnityEngine;
using System.Collections;

public class GlobalTime : MonoBehaviour {

    int year,month,day,hour,minute,seconds;

    string timeString;
    DateTime timeClass;

    public bool timeSeted = false;

    string timeUrl = "http://www.timeapi.org/utc/now?format=%25Y-%25m-%25d%20%25H:%25M:%25S";

    public static GlobalTime Instance { get; private set;}

    public void Awake () {
        Instance = this;
        StartCoroutine(checkTimeOverSeconds(5));

    }


    /// <summary>
    /// Runs for the object's lifetime; prepareTime does not wait for the fetch, so a new request
    /// starts every period regardless of the last.
    /// </summary>
    IEnumerator checkTimeOverSeconds(float seconds)
    {
        while (true)
        {
            prepareTime();

            yield return new WaitForSeconds(seconds);
        }
          
    }

    void prepareTime()
    {
        timeSeted = false;
        StartCoroutine(checkGlobalTime());
    }

    void setTime()
    {
        // Fields are not zero-padded, so month 3, day 5, 9:05:07 appear as "3-5 9:5:7".
        timeString = year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + seconds;
        timeClass = new DateTime(year, month, day, hour, minute, seconds);

        timeSeted = true;
    }

    public string getTimeString()
    {
        if(timeString == string.Empty || timeString == null)
        {
            timeString = DateTime.UtcNow.Year + "-" + DateTime.UtcNow.Month + "-" + DateTime.UtcNow.Day + " " + DateTime.UtcNow.Hour + ":" + DateTime.UtcNow.Minute + ":" + DateTime.UtcNow.Second;
        }
        return timeString;
    }

    public DateTime getTimeClass()
    {
        // MinValue means setTime has not run yet.
        if(timeClass != DateTime.MinValue)
        {
            return timeClass;
        }else
        {
            return getTimeClassFast();
        }

       
    }

    /// <summary>
    /// Rebuilding from whole fields drops the sub-second part of UtcNow.
    /// </summary>
    public DateTime getTimeClassFast()
    {
        int year = DateTime.UtcNow.Year;
        int month = DateTime.UtcNow.Month;
        int day = DateTime.UtcNow.Day;
        int hour = DateTime.UtcNow.Hour;
        int minute = DateTime.UtcNow.Minute;
        int seconds = DateTime.UtcNow.Second;

        DateTime currentDate = new DateTime(year, month, day, hour, minute, seconds);
        return currentDate;
    }

    void checkSystemTime()
    {

        year = DateTime.UtcNow.Year;
        month = DateTime.UtcNow.Month;
        day = DateTime.UtcNow.Day;
        hour = DateTime.UtcNow.Hour;
        minute = DateTime.UtcNow.Minute;
        seconds = DateTime.UtcNow.Second;

        setTime();
    }

    IEnumerator checkGlobalTime()
    {
        WWW www = new WWW(timeUrl);
        yield return www;

        // Every outcome ends in setTime, so timeSeted is true again once each fetch completes.
        if (www.error == null)
        {
            if(ParseTimeString(www.data))
            {
                setTime();
            }else
            {
                checkSystemTime();
            }

        }
        else
        {
            checkSystemTime();
        }
        
    }

    /// <summary>
    /// Splits on ':', ' ' and '-', expecting year, month, day, hour, minute, second order: "1-2-3
    /// 4:5:6" yields year 1 through seconds 6. Fewer than six parts fails, and extra parts are
    /// ignored.
    /// </summary>
    bool ParseTimeString(string timeS)
    {
        bool parsed = true;
        char[] separators = {':', ' ', '-' };
        string[] parts = timeS.Split(separators);

        if(parts.Length > 5)
        {
            if(!int.TryParse(parts[0],out year)){ parsed = false; }
            if (!int.TryParse(parts[1], out month)) { parsed = false; }
            if (!int.TryParse(parts[2], out day)) { parsed = false; }
            if (!int.TryParse(parts[3], out hour)) { parsed = false; }
            if (!int.TryParse(parts[4], out minute)) { parsed = false; }
            if (!int.TryParse(parts[5], out seconds)) { parsed = false; }
        }else
        {
            parsed = false;
        }

        return parsed;
    }

}
