// The host's part, where Unity would stand: builds the game's four scenes in code and plays them
// from commands typed one a line: wait S, key Escape, mouse N, click NAME [N], pause, resume, quit.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// Plays the menu first, then takes one command per input line and prints the live scene after
    /// each one, until a quit or the end of input.
    /// </summary>
    public static void Main()
    {
        // Set before the first load because Build's AddComponent calls already run Awake and
        // OnEnable on active objects, so scripts can read the name from their first message.
        Application.productName = "Fishing";
        // Player.Load calls this for every scene, including scenes that Application.LoadLevel
        // queues and Player.Frame loads at the end of a frame.
        Player.builder = Build;
        Player.Load(0);
        Print();
        string line;
        // The quit flag is tested before reading, so no line is taken after a quit; a null from
        // ReadLine means input has ended.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Print();
        }
        // At end of input without a quit command, Quit still runs, so every live script gets
        // OnApplicationQuit.
        if (!Player.quit) Application.Quit();
    }

    public static void Run(string line)
    {
        // Words are split on single spaces; an empty line leaves "" as the command and reaches the
        // help text.
        string[] command = line.Split(' ');
        switch (command[0])
        {
            case "wait":
                // Runs the rounded number of 0.1 s frames: wait 7.8 gives 78 frames, which is 7.8
                // s of game time at a time scale of 1, and wait 0.04 runs none.
                for (int i = 0; i < Math.Round(float.Parse(command[1]) * 10); i++)
                {
                    Player.Frame(0.1f);
                }
                break;
            case "key":
                // The key counts only for the frame that follows, because Player.Frame clears the
                // input lists after Update and coroutines have seen them.
                Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), command[1]));
                Player.Frame(0.1f);
                break;
            case "mouse":
                Player.Mouse(int.Parse(command[1]));
                Player.Frame(0.1f);
                break;
            case "click":
                // A click without a count runs once; the frame after it lets scripts react and
                // performs any level load that the click queued.
                Click(command[1], command.Length > 2 ? int.Parse(command[2]) : 1);
                Player.Frame(0.1f);
                break;
            case "pause":
                // Pause and resume only broadcast OnApplicationPause; no frame runs, so no game
                // time passes.
                Player.Pause(true);
                break;
            case "resume":
                Player.Pause(false);
                break;
            case "quit":
                // Broadcasts OnApplicationQuit and sets Player.quit, which ends the loop in Main.
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: wait S, key Escape, mouse N, click NAME [N], pause, resume, quit");
                break;
        }
    }

    // What a UI button does: calls the public method on the live script that has it.
    static void Click(string name, int times)
    {
        // Searches scripts in object creation order, hidden objects included, and stops at the
        // first whose type has a public parameterless method of that name.
        foreach (MonoBehaviour behaviour in Player.Behaviours())
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, Type.EmptyTypes);
            if (method != null)
            {
                object result = null;
                // All repeats run within this one call, with no frame in between; only the last
                // return value is printed, and a void method gives null, so nothing is printed for
                // it.
                for (int i = 0; i < times; i++)
                {
                    result = method.Invoke(behaviour, null);
                }
                if (result != null) Console.WriteLine(result);
                return;
            }
        }
        Console.WriteLine("no script has " + name);
    }

    /// <summary>
    /// Lists each object whose own active flag is set, with its text, its current animation clip
    /// and its main texture offset where it has those components.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("level " + Application.loadedLevel + ":");
        foreach (GameObject gameObject in Player.objects)
        {
            if (!gameObject.activeSelf) continue;
            string line = "  " + gameObject.name;
            Text text = gameObject.GetComponent<Text>();
            if (text) line += " \"" + text.text + "\"";
            Animation animation = gameObject.GetComponent<Animation>();
            if (animation) line += " plays " + animation.playing;
            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer)
            {
                Vector2 offset = renderer.sharedMaterial.GetTextureOffset("_MainTex");
                // Offsets print with at most three decimals, so 0.2000001 shows as 0.2.
                line += " offset (" + offset.x.ToString("0.###") + ", " + offset.y.ToString("0.###") + ")";
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Index 0 is the menu; any other index builds a level and passes that index on as its level
    /// number.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0)
        {
            BuildMenu();
        }
        else
        {
            BuildLevel(index);
        }
    }

    static void BuildMenu()
    {
        GameObject global = new GameObject("Global");
        global.AddComponent<GlobalObject>();
        // On a later load GlobalObject destroys this copy and the first one stays.
        if (global)
        {
            global.AddComponent<GlobalMessage>();
            global.AddComponent<GlobalWord>().words = new string[] { "The fish miss you in _producName_", "A big catch waits in _producName_", "Come back to _producName_ and fish" };
            global.AddComponent<GlobalTime>();
            global.AddComponent<GlobalEnergy>();
        }

        // Menu gets Awake and OnEnable inside AddComponent, before any field below is set; its
        // Start runs only after Build returns, when Player.Load calls StartNew, so by then the
        // fields are filled.
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        // The second argument is the starting visibility; a hidden object's scripts get no Awake
        // until the object is shown.
        menu.ButtonExit = Make("ButtonExit", true);
        menu.OnLvls = new GameObject[] { Make("OnLvl1", true), Make("OnLvl2", true), Make("OnLvl3", true) };
        menu.OffLvls = new GameObject[] { Make("OffLvl2", true), Make("OffLvl3", true) };
        menu.YesButton = Make("Yes", false);
        menu.NoButton = Make("No", false);
        menu.ScoreLabel = Make("ScoreLabel", true).AddComponent<Text>();
        menu.StoimostLvl2Text = Make("PriceLvl2", true).AddComponent<Text>();
        menu.StoimostLvl3Text = Make("PriceLvl3", true).AddComponent<Text>();

        textureBannerController banners = new GameObject("Banners").AddComponent<textureBannerController>();
        banners.BannerObject = new GameObject[] { Make("Banner1", false), Make("Banner2", false) };
        foreach (GameObject banner in banners.BannerObject)
        {
            banner.AddComponent<FullScreenBanner>();
        }

        new GameObject("Test").AddComponent<test>();
    }

    static void BuildLevel(int index)
    {
        // LvlNumber carries the build index, so levels 1 to 3 build the same objects and differ
        // only in that number.
        Gavno gavno = new GameObject("Gavno").AddComponent<Gavno>();
        gavno.LvlNumber = index;
        // Nine fish slots, Fish0 to Fish8, all hidden at start.
        gavno.Riba = new GameObject[9];
        for (int i = 0; i < gavno.Riba.Length; i++)
        {
            gavno.Riba[i] = Make("Fish" + i, false);
        }
        gavno.ButtonForTap = Make("ButtonForTap", false);
        // The tap counter label sits on the tap button itself, and Obnylenie gets that same Text
        // as its Score.
        gavno.TapLabel = gavno.ButtonForTap.AddComponent<Text>();
        gavno.ButtonForTap.AddComponent<Obnylenie>().Score = gavno.TapLabel;
        gavno.Neydacha = Make("Neydacha", false);
        gavno.ButtonOk = Make("ButtonOk", false);
        gavno.Podlozhka = Make("Podlozhka", false);
        gavno.Tytor = Make("Tytor", false);
        gavno.ScoreText = Make("ScoreText", true).AddComponent<Text>();

        GameObject rod = new GameObject("Ydochka");
        // FindWithTag matches only active objects, so the rod is left active.
        rod.tag = "Ydochka";
        rod.AddComponent<Animation>();

        GameMenu gameMenu = new GameObject("GameMenu").AddComponent<GameMenu>();
        gameMenu.ThisLvlNumber = index;
        gameMenu.ButtonBack = Make("ButtonBack", false);
        gameMenu.ButtonPause = Make("ButtonPause", true);
        gameMenu.ButtonMenu = Make("ButtonMenu", false);

        GameObject water = new GameObject("Water");
        // The renderer and its material exist before Water is added, and scrollSpeed is set after
        // Water's Awake and OnEnable but before its Start and first Update.
        water.AddComponent<Renderer>().sharedMaterial = new Material();
        water.AddComponent<Water>().scrollSpeed = 0.1f;
    }

    /// <summary>
    /// A new object starts active, so Make(name, true) changes nothing, and Make(name, false) only
    /// clears the flag because no components are attached yet.
    /// </summary>
    static GameObject Make(string name, bool active)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }
}
