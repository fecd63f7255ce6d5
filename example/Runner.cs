using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: starts the first scene, runs the frames at 60 a second and passes on
/// one finger (touch and mouse) from the typed commands.
/// </summary>
public class Runner
{
    private const float FrameTime = 1f / 60f;

    private readonly int seed;
    private readonly string dataDir;

    // The finger: held while down; its phase for the next frame (Began, Moved, Ended or, once it
    // has been reported, Stationary) and whether the mouse button goes down with it.
    private bool fingerDown;
    private bool fingerEnding;
    private TouchPhase phase;
    private Vector2 fingerPos;
    private bool mouseDown;

    public Runner(int seed, string dataDir)
    {
        this.seed = seed;
        this.dataDir = dataDir;
    }

    public void Start()
    {
        Player.Reset();
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.safeArea = new Rect(0, 0, Screen.width, Screen.height);
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        UnityEngine.Random.InitState(seed);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(Application.persistentDataPath);
        Prefabs.Build();
        SceneManager.Register("Init", InitScene.Build);
        SceneManager.Register("Portal", PortalScene.Build);
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.LoadScene("Init");
        Frame();
    }

    public void Execute(string line)
    {
        Console.WriteLine("> " + line);
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        var args = new string[words.Length - 1];
        Array.Copy(words, 1, args, 0, args.Length);
        float x, y;
        switch (words[0])
        {
            case "wait" when args.Length == 1 && TryFloat(args[0], out x):
                Wait(x);
                break;
            case "click" when args.Length == 1:
                Click(args[0]);
                break;
            case "touch" when TryPoint(args, out x, out y):
                Touch(x, y);
                break;
            case "drag" when TryPoint(args, out x, out y):
                Drag(x, y);
                break;
            case "release" when args.Length == 0:
                Release();
                break;
            case "tap" when TryPoint(args, out x, out y):
                Touch(x, y);
                Release();
                break;
            case "focus" when args.Length == 1 && (args[0] == "on" || args[0] == "off"):
                Player.SendFocus(args[0] == "on");
                break;
            case "pause" when args.Length == 1 && (args[0] == "on" || args[0] == "off"):
                Player.SendPause(args[0] == "on");
                break;
            case "show" when args.Length == 0:
                Show();
                break;
            case "quit":
                PlayerPrefs.Save();
                break;
            default:
                Console.WriteLine("unknown command");
                break;
        }
    }

    /// <summary>
    /// Runs round(seconds * 60) frames of 1/60 s.
    /// </summary>
    public void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds * 60f);
        for (int i = 0; i < frames; i++)
            Frame();
    }

    private static bool TryFloat(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static bool TryPoint(string[] args, out float x, out float y)
    {
        y = 0;
        return args.Length == 2 & TryFloat(args[0], out x) & TryFloat(args[1], out y);
    }

    #region input

    /// <summary>
    /// One frame with the given input, then the finger's report moves on: a Began or Moved finger
    /// is Stationary next frame, an Ended one is gone; the mouse button is down for one frame only.
    /// </summary>
    private void Frame()
    {
        var mousePos = new Vector3(fingerPos.x, fingerPos.y, 0);
        if (fingerDown || fingerEnding)
            Input.SetTouches(new Touch { fingerId = 0, position = fingerPos, phase = phase });
        else
            Input.SetTouches();
        Input.SetMouse(mouseDown, mousePos);

        Player.Frame(FrameTime);

        mouseDown = false;
        fingerEnding = false;
        phase = TouchPhase.Stationary;
    }

    private void Touch(float x, float y)
    {
        fingerDown = true;
        fingerPos = new Vector2(x, y);
        phase = TouchPhase.Began;
        mouseDown = true;
        Frame();
    }

    /// <summary>
    /// The finger moves to X Y and is then held still: the frame that reports Moved sets the
    /// rocket's move in Update, and Stationary frames follow up to and including the frame whose
    /// 0.02 s physics step uses that move.
    /// </summary>
    private void Drag(float x, float y)
    {
        if (!fingerDown)
        {
            Console.WriteLine("no finger down");
            return;
        }
        fingerPos = new Vector2(x, y);
        phase = TouchPhase.Moved;
        Frame();
        while (!NextFrameSteps())
            Frame();
        Frame();
    }

    /// <summary>
    /// Whether the next frame starts with a fixed step: the player steps once time, advanced by
    /// the frame, reaches the fixed time plus one step. Frame and step times differ by multiples
    /// of 1/300 s, so a margin far below that absorbs the rounding where they meet.
    /// </summary>
    private static bool NextFrameSteps()
    {
        return Time.time + FrameTime >= Time.fixedTime + Time.fixedDeltaTime - 0.001f;
    }

    private void Release()
    {
        if (!fingerDown)
        {
            Console.WriteLine("no finger down");
            return;
        }
        fingerDown = false;
        fingerEnding = true;
        phase = TouchPhase.Ended;
        Frame();
    }

    #endregion

    #region click and show

    private static void Click(string name)
    {
        Button found = null;
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.gameObject.name != name || !button.gameObject.activeInHierarchy)
                continue;
            if (found == null || OnTop(button) > OnTop(found))
                found = button;
        }
        if (found == null)
        {
            Console.WriteLine("no button " + name);
            return;
        }
        found.onClick.Invoke();
    }

    /// <summary>
    /// The scene's pop-ups are drawn over the rest of it; within each, the newest is on top.
    /// </summary>
    private static long OnTop(Button button)
    {
        return (button.transform.root.name == "PopUps" ? 1L << 40 : 0) + button.GetInstanceID();
    }

    private static void Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var root in Roots())
            ShowUi(root, 0, sb);

        if (SceneManager.GetActiveScene().name == "Game")
        {
            var rocket = UnityEngine.Object.FindObjectOfType<Rocket>();
            if (rocket != null)
            {
                var p = rocket.transform.position;
                var data = RocketData(rocket);
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "rocket ({0:0.00}, {1:0.00}) energy {2:0.#}/{3:0.#} attack {4}",
                    p.x, p.y, data.Energy, data.MaxEnergy, rocket.AttackLv));
            }
            else
            {
                sb.AppendLine("rocket none");
            }
            sb.AppendLine(string.Format("in play: debris {0}, meteors {1}, coins {2}, energy {3}, attack {4}, bullets {5}",
                Count<Debri>(), Count<Meteo>(), Count<Coin>(), Count<Energy>(), Count<Attack>(), Count<BulletBehaviour>()));
        }
        Console.Write(sb.ToString());
    }

    /// <summary>
    /// The rocket's energy and attack, which Rocket keeps to itself.
    /// </summary>
    public static RocketData RocketData(Rocket rocket)
    {
        return (RocketData)typeof(Rocket).GetField("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(rocket);
    }

    /// <summary>
    /// The active root objects, in the order they were made.
    /// </summary>
    private static List<Transform> Roots()
    {
        var roots = new List<Transform>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
                roots.Add(t);
        }
        roots.Sort((a, b) => a.gameObject.GetInstanceID().CompareTo(b.gameObject.GetInstanceID()));
        return roots;
    }

    /// <summary>
    /// Indented by depth, counted from the canvas's children (a root and its canvas above them).
    /// </summary>
    private static void ShowUi(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        if (t is RectTransform)
        {
            string what = null;
            var text = t.GetComponent<Text>();
            var image = t.GetComponent<Image>();
            if (t.GetComponent<Button>() != null)
                what = " [button]";
            else if (text != null)
                what = ": \"" + text.text.Replace("\n", "\\n") + "\"";
            else if (image != null && image.fillAmount < 1f)
                what = ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            if (what != null)
                sb.AppendLine(new string(' ', Math.Max(0, depth - 2) * 2) + t.name + what);
        }
        for (int i = 0; i < t.childCount; i++)
            ShowUi(t.GetChild(i), depth + 1, sb);
    }

    private static int Count<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Length;
    }

    #endregion
}
