// The example host: it stands where the Unity player and the game's scene files would. It lays out the two
// scenes (Scenes.cs), runs the frames at a fixed step, and passes on the player's clicks and the ball's hits,
// read as commands from standard input, one a line, until its end. It keeps no game rule of its own.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float Step = 0.02f;
    static readonly string[] sceneNames = { "MainMenu", "GamePlay" };

    // The saved preferences go to the file named by the first argument, else to the user's data folder.
    public static void Main(string[] args)
    {
        PlayerPrefs.FilePath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "freekick", "prefs.txt");
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Engine.Open((sceneNames[0], Scenes.MainMenu), (sceneNames[1], Scenes.GamePlay));
        for (string line; (line = input.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : "";
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    Engine.Frame(Step, () => Click(arg, words.Length > 2 ? words[2] : null));
                    break;
                case "hit":
                    Engine.Frame(Step, () => Hit(arg));
                    break;
                case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    for (int frames = (int)Math.Round(seconds / Step); frames > 0; frames--)
                        Engine.Frame(Step);
                    break;
                case "show":
                    Engine.Frame(Step);
                    Show();
                    break;
                case "ads" when arg == "on" || arg == "off":
                    AdsManager.AdReady = arg == "on";
                    break;
                default:
                    Console.WriteLine("commands: click Type.method [arg], hit Name, wait seconds, show, ads on|off");
                    break;
            }
        }
    }

    // A UI button's call: the method of the active component of that type.
    static void Click(string call, string arg)
    {
        string[] parts = call.Split('.');
        Type type = typeof(LevelManager).Assembly.GetType(parts[0]);
        Component target = type == null || parts.Length != 2 ? null : (Component)UnityEngine.Object.FindObjectOfType(type);
        if (target == null)
            Console.WriteLine("no button calls " + call + " here");
        else
            target.gameObject.SendMessage(parts[1], arg);
    }

    // The ball touches a scene object, as the physics engine would report it: solid ones (tag Player)
    // collide, the others are triggers.
    static void Hit(string name)
    {
        GameObject target = GameObject.Find(name);
        GameObject ball = GameObject.Find("Ball");
        if (target == null || ball == null)
            Console.WriteLine("no active " + name + " for the ball to hit");
        else if (target.tag == "Player")
            ball.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
        else
            ball.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
    }

    // The screen: each active object, its children indented under it, with what it shows.
    static void Show()
    {
        Console.WriteLine("== " + sceneNames[Application.loadedLevel] + " ==");
        foreach (GameObject o in Engine.Objects.Where(o => o.transform.parent == null))
            Show(o.transform, "");
    }

    static void Show(Transform t, string indent)
    {
        GameObject o = t.gameObject;
        if (!o.activeSelf)
            return;
        Text text = o.GetComponent<Text>();
        Image image = o.GetComponent<Image>();
        Button button = o.GetComponent<Button>();
        string state = text != null ? ": " + text.text
            : image != null ? ": fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)
            : button != null ? (button.interactable ? ": clickable" : ": not clickable")
            : t.position.x != 0 ? ": x " + t.position.x.ToString("0.00", CultureInfo.InvariantCulture)
            : "";
        Console.WriteLine(indent + o.name + state);
        foreach (Transform child in t)
            Show(child, indent + "  ");
    }
}
