/*
 * Drives the game through the same command runner as the console host and checks what the scenes
 * show, what PlayerPrefs holds, and which reminders and banner requests are made. Every test
 * starts from Player.Reset with the product name and Program.Build reinstalled, because all
 * player, input, time and preference state is static; for the same reason the assembly attribute
 * below turns off parallel runs. Objects are looked up by name among the live ones, and time moves
 * only through the frames that Program.Run or Player.Frame add. The clock tests answer one HTTP
 * request from a loopback TCP listener, so they reach no outside service.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The three reminder texts with the product name filled in, in the order they are scheduled on
    /// pause.
    /// </summary>
    static string[] words = { "The fish miss you in Fishing", "A big catch waits in Fishing", "Come back to Fishing and fish" };

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one.
    /// </summary>
    public GameTests()
    {
        Player.Reset();
        Application.productName = "Fishing";
        Player.builder = Program.Build;
    }

    /// <summary>
    /// Gives the first live object of that name, or null; Shown and Text then throw on a name that
    /// is not in the scene.
    /// </summary>
    static GameObject Find(string name)
    {
        foreach (GameObject gameObject in Player.objects)
        {
            if (gameObject.name == name) return gameObject;
        }
        return null;
    }

    static bool Shown(string name)
    {
        return Find(name).activeSelf;
    }

    static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// Waits up to 150 frames of 0.1 s, which is 15 s of game time, for the tap button to show, and
    /// fails the test if it never does.
    /// </summary>
    static Gavno WaitForBite()
    {
        for (int i = 0; i < 150 && !Shown("ButtonForTap"); i++)
        {
            Program.Run("wait 0.1");
        }
        Assert.True(Shown("ButtonForTap"));
        return Find("Gavno").GetComponent<Gavno>();
    }

    [Fact]
    public void MenuOpensWithTheSavedScoreAndLevels()
    {
        PlayerPrefs.SetInt("Score", 500);
        PlayerPrefs.SetInt("Lvls", 2);
        Player.Load(0);
        Assert.Equal("Score:500", Text("ScoreLabel"));
        Assert.Equal("30000", Text("PriceLvl2"));
        Assert.Equal("70000", Text("PriceLvl3"));
        // With two levels bought, level 2 shows open and level 3 shows locked.
        Assert.True(Shown("OnLvl2") && Shown("OffLvl3"));
        Assert.False(Shown("OnLvl3") || Shown("OffLvl2") || Shown("Yes") || Shown("No"));
    }

    [Fact]
    public void PlayAndLvl1LoadLevelOne()
    {
        Player.Load(0);
        // The load that the click queues runs at the end of the frame that Program.Run adds, so
        // loadedLevel is already 1 here.
        Program.Run("click PlayMethod");
        Assert.Equal(1, Application.loadedLevel);
        Player.Load(0);
        Program.Run("click Lvl1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void BuyingLevelTwoTakesItsPrice()
    {
        // Lvls is unset, so only level 1 is owned; paying 30000 for level 2 leaves 35000 - 30000 =
        // 5000.
        PlayerPrefs.SetInt("Score", 35000);
        Player.Load(0);
        Assert.False(Shown("OnLvl2"));
        Program.Run("click Lvl2");
        Assert.True(Shown("Yes") && Shown("No") && Shown("PriceLvl2"));
        Assert.False(Shown("PriceLvl3"));
        Program.Run("click Yes");
        Assert.Equal(5000, PlayerPrefs.GetInt("Score"));
        Assert.Equal(2, PlayerPrefs.GetInt("Lvls"));
        Assert.True(Shown("OnLvl2"));
        Assert.False(Shown("OffLvl2") || Shown("Yes") || Shown("No"));
    }

    /// <summary>
    /// 29999 is one short of level 2's price; 100000 would cover level 3's price, but with only
    /// level 1 owned the test still expects No without Yes.
    /// </summary>
    [Theory]
    [InlineData(29999, 1, "Lvl2")]
    [InlineData(100000, 1, "Lvl3")]
    public void NoYesWithoutTheMeansAndNoReloadsTheMenu(int score, int levels, string level)
    {
        PlayerPrefs.SetInt("Score", score);
        PlayerPrefs.SetInt("Lvls", levels);
        Player.Load(0);
        Program.Run("click " + level);
        Assert.True(Shown("No"));
        Assert.False(Shown("Yes"));
        Program.Run("click No");
        Assert.False(Shown("No"));
        // Going back to the menu must leave exactly one Global object and a live
        // GlobalObject.Instance.
        Assert.Single(Player.objects.FindAll(IsGlobal));
        Assert.True(GlobalObject.Instance);
    }

    static bool IsGlobal(GameObject gameObject)
    {
        return gameObject.name == "Global";
    }

    [Fact]
    public void BoughtLevelsOpen()
    {
        PlayerPrefs.SetInt("Lvls", 3);
        Player.Load(0);
        Program.Run("click Lvl2");
        Assert.Equal(2, Application.loadedLevel);
        PlayerPrefs.SetInt("Lvls", 1);
        Player.Load(0);
        // The flag is set after Start has run, so a frame has to pass before OnLvl3 is checked
        // with only one level bought.
        Find("Menu").GetComponent<Menu>().OtkritVseYrovni = true;
        Program.Run("wait 0.1");
        Assert.True(Shown("OnLvl3"));
        Program.Run("click Lvl3");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void ExitQuitsWithReminders()
    {
        Player.Load(0);
        // ExitMethod and QuitApplication must each end the game and leave three reminders pending.
        Program.Run("click ExitMethod");
        Assert.True(Player.quit);
        Assert.Equal(3, AndroidNotificationManager.instance.pending.Count);
        Player.Reset();
        Player.Load(0);
        Program.Run("click QuitApplication");
        Assert.True(Player.quit);
        Assert.Equal(3, AndroidNotificationManager.instance.pending.Count);
    }

    [Fact]
    public void EnoughTapsLandTheFish()
    {
        Player.Load(1);
        // No bite may come in the first 7.8 s of level 1.
        Program.Run("wait 7.8");
        Assert.False(Shown("ButtonForTap"));
        Gavno gavno = WaitForBite();
        Assert.Equal("wouwou", Find("Ydochka").GetComponent<Animation>().playing);
        Assert.Equal("0", Text("ButtonForTap"));
        Assert.True(Shown("Tytor"));
        // Level 1 draws only fish 0 to 2.
        Assert.InRange(gavno.NomerRibi, 0, 2);
        // All nine taps land in one call, before the next frame.
        Program.Run("click Tap 9");
        Program.Run("wait 5");
        // The score starts at 0 after Reset, so it must equal the price of the fish caught: 85,
        // 120 or 155 for fish 0, 1 or 2.
        int price = new int[] { 85, 120, 155 }[gavno.NomerRibi];
        Assert.True(Shown("Fish" + gavno.NomerRibi) && Shown("ButtonOk"));
        Assert.Equal(price, PlayerPrefs.GetInt("Score"));
        Assert.Equal("" + price, Text("ScoreText"));
        Program.Run("click Prinyal");
        Assert.False(Shown("Fish" + gavno.NomerRibi) || Shown("ButtonOk") || Shown("Podlozhka"));
    }

    [Fact]
    public void TooFewTapsFailAndTheNextBiteHasNoTutorial()
    {
        Player.Load(1);
        WaitForBite();
        // Eight taps, one fewer than the nine that landed a fish above, must fail the catch.
        Program.Run("click Tap 8");
        Program.Run("wait 5");
        Assert.True(Shown("Neydacha") && Shown("ButtonOk"));
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        // The next bite comes 10 to 14 s on, counted from the frame that Prinyal's click runs.
        Program.Run("click Prinyal");
        // 9.8 s after Prinyal is still short of the earliest next bite at 10 s.
        Program.Run("wait 9.8");
        Assert.False(Shown("ButtonForTap"));
        WaitForBite();
        Assert.Equal("0", Text("ButtonForTap"));
        Assert.False(Shown("Tytor") || Shown("Neydacha"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void EachLevelDrawsItsFish(int level)
    {
        Player.Load(level);
        int highest = 0;
        // Thirty bites make it very likely to see a fish from the level's own top three; level 2,
        // for example, draws 0 to 5 and must reach at least fish 3.
        for (int bite = 0; bite < 30; bite++)
        {
            Gavno gavno = WaitForBite();
            Assert.InRange(gavno.NomerRibi, 0, level * 3 - 1);
            highest = Math.Max(highest, gavno.NomerRibi);
            Program.Run("wait 5");
            Program.Run("click Prinyal");
        }
        Assert.True(highest >= level * 3 - 3);
    }

    [Fact]
    public void BannersAreAskedForOnLevelsTwoAndThreeAndOnTheRightButton()
    {
        // Reset before each load restarts the banner count, so each level is counted alone: none
        // on level 1 and one each on levels 2 and 3.
        for (int level = 1; level <= 3; level++)
        {
            Player.Reset();
            Player.Load(level);
            Assert.Equal(level >= 2 ? 1 : 0, OSHookBridge.bannerRequests);
        }
        Player.Reset();
        Player.Load(0);
        Assert.True(Shown("Banner1"));
        Assert.False(Shown("Banner2"));
        // The left button switches from the first banner to the second; only the right button asks
        // the bridge for a banner.
        Program.Run("mouse 0");
        Assert.True(Shown("Banner2"));
        Assert.Equal(0, OSHookBridge.bannerRequests);
        Program.Run("mouse 1");
        Assert.Equal(1, OSHookBridge.bannerRequests);
    }

    [Fact]
    public void EscapePausesAndThenReturnsToTheMenu()
    {
        Player.Load(1);
        // Escape on a running level must pause it by setting the time scale to 0 and show the back
        // and menu buttons.
        Program.Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("ButtonBack") && Shown("ButtonMenu"));
        Program.Run("click BackMethod");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("ButtonBack") || Shown("ButtonMenu"));
        // Escape while paused through the pause button must lead back to the menu with the time
        // scale restored to 1.
        Program.Run("click PauseMethod");
        Program.Run("key Escape");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PausedTapsAndTimersStop()
    {
        Player.Load(1);
        WaitForBite();
        Program.Run("click PauseMethod");
        // With the time scale at 0, each frame adds 0 to Time.time, so ten seconds of frames leave
        // it unchanged and the taps must not count.
        float time = Time.time;
        Program.Run("click Tap 14");
        Program.Run("wait 10");
        Assert.Equal(time, Time.time);
        Assert.Equal("0", Text("ButtonForTap"));
        Assert.True(Shown("ButtonForTap"));
    }

    [Fact]
    public void WaterScrollsWithTime()
    {
        Player.Load(1);
        Program.Run("wait 2");
        Vector2 offset = Find("Water").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
        // Compared to 4 decimal places: 2 s of frames at scrollSpeed 0.1 give an offset of about
        // 0.2.
        Assert.Equal(Time.time * 0.1f, offset.x, 4);
    }

    [Fact]
    public void PauseSchedulesThreeRemindersAndResumeCancelsThem()
    {
        Player.Load(0);
        Program.Run("pause");
        AndroidNotificationManager manager = AndroidNotificationManager.instance;
        // Reminders come 1, 2 and 5 days on, counted in seconds, and the push index ends at 2.
        Assert.Equal(new int[] { 86400, 172800, 432000 }, manager.pending.ConvertAll(Seconds).ToArray());
        Assert.Equal(words, manager.pending.ConvertAll(Message).ToArray());
        Assert.Equal("Fishing", manager.pending[2].title);
        Assert.Equal(2, PlayerPrefs.GetInt("Push index"));
        Program.Run("resume");
        Assert.Empty(manager.pending);
    }

    static int Seconds(AndroidNotificationManager.Notification notification)
    {
        return notification.seconds;
    }

    static int Id(AndroidNotificationManager.Notification notification)
    {
        return notification.id;
    }

    static string Message(AndroidNotificationManager.Notification notification)
    {
        return notification.message;
    }

    [Fact]
    public void RemindersAreScheduledOnceOnAndroidOnlyAndCancelledAtStart()
    {
        // A notification left over from before gets id 1 and must be cancelled when the menu
        // starts.
        AndroidNotificationManager.instance.ScheduleLocalNotification("old", "old", 1);
        PlayerPrefs.SetInt("Push index", 0);
        Player.Load(0);
        Assert.Empty(AndroidNotificationManager.instance.pending);
        Program.Run("pause");
        Program.Run("quit");
        // Ids 2 to 4 follow the old one's 1: quitting after the pause schedules nothing more.
        Assert.Equal(new int[] { 2, 3, 4 }, AndroidNotificationManager.instance.pending.ConvertAll(Id).ToArray());
        Assert.Equal(words[1], AndroidNotificationManager.instance.pending[0].message);
        Player.Reset();
        // Off Android, no reminders may be scheduled on pause.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Player.Load(0);
        Program.Run("pause");
        Assert.Empty(AndroidNotificationManager.instance.pending);
    }

    [Fact]
    public void SaverStoresQuitTimeAndEnergy()
    {
        PlayerPrefs.SetInt("Energy", 7);
        Player.Load(0);
        Assert.Equal(7, GlobalEnergy.Instance.Energy);
        GlobalEnergy.Instance.Energy = 9;
        // Saver must write the current energy, and the clock's time string as QuitTime.
        Program.Run("click Saver");
        Assert.Equal(9, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(GlobalTime.Instance.getTimeString(), PlayerPrefs.GetString("QuitTime"));
    }

    static GlobalTime AskClock(string status, string body)
    {
        // Port 0 lets the system pick a free port on the loopback address.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        GameObject clock = new GameObject("Clock");
        // The object is hidden before GlobalTime is added, so no message reaches the script until
        // timeUrl points at this listener; showing it a few lines on runs Awake and OnEnable.
        clock.SetActive(false);
        GlobalTime time = clock.AddComponent<GlobalTime>();
        FieldInfo url = typeof(GlobalTime).GetField("timeUrl", BindingFlags.Instance | BindingFlags.NonPublic);
        url.SetValue(time, "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
        clock.SetActive(true);
        using (TcpClient client = server.AcceptTcpClient())
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream);
            // Reads the request's header lines up to the blank line that ends them, then answers
            // once and closes the connection.
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
            stream.Write(answer, 0, answer.Length);
        }
        server.Stop();
        // The request finishes on a background task, so 10 ms frames are run with real sleeps, for
        // up to about 2 s, until the coroutine waiting on it resumes and sets timeSeted.
        for (int i = 0; i < 200 && !time.timeSeted; i++)
        {
            Thread.Sleep(10);
            Player.Frame(0.01f);
        }
        Assert.True(time.timeSeted);
        return time;
    }

    [Fact]
    public void ClockReadsTheTimeService()
    {
        // Fields without leading zeros must still parse, and getTimeClassFast must fall within the
        // last 5 s of the device's UTC clock.
        GlobalTime time = AskClock("200 OK", "2024-3-5 9:4:7");
        Assert.Equal("2024-3-5 9:4:7", time.getTimeString());
        Assert.Equal(new DateTime(2024, 3, 5, 9, 4, 7), time.getTimeClass());
        Assert.InRange(time.getTimeClassFast(), DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
    }

    [Theory]
    [InlineData("200 OK", "not a time")]
    [InlineData("500 Internal Server Error", "2024-3-5 9:4:7")]
    public void ClockFallsBackToTheDeviceClock(string status, string body)
    {
        // Text that is not a time and an error status must both leave the device's UTC time in
        // place.
        GlobalTime time = AskClock(status, body);
        Assert.InRange(time.getTimeClass(), DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
        Assert.StartsWith(DateTime.UtcNow.Year + "-", time.getTimeString());
    }

    [Fact]
    public void JsonGivesTheStringUnderAKey()
    {
        // A missing key and a null document must both give null.
        JsonTools.json = "{\"name\":\"pike\",\"weight\":3}";
        Assert.Equal("pike", JsonTools.getString("name"));
        Assert.Null(JsonTools.getString("colour"));
        JsonTools.json = null;
        Assert.Null(JsonTools.getString("name"));
    }

    [Fact]
    public void RandomWordIsOneOfTheWords()
    {
        Player.Load(0);
        // Each of twenty draws must come from the menu's word list.
        for (int i = 0; i < 20; i++)
        {
            Assert.Contains(GlobalWord.Instance.getRandomWord(), GlobalWord.Instance.words);
        }
    }
}
