using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example started as a player would start it, on its own save folder, keeping what it prints.
/// </summary>
public class Session
{
    public readonly string DataDir;
    private readonly StringWriter output = new StringWriter();
    private Runner runner;

    /// <summary>
    /// prepare writes the save before the start, as earlier plays would have left it.
    /// </summary>
    public Session(Action prepare = null, string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory().FullName;
        DifficultyData.SelectedDifficulty = Difficulty.Easy;
        UiButtonListner.ScoreStr = null;
        if (prepare != null)
        {
            Player.Reset();
            Application.persistentDataPath = DataDir;
            prepare();
            PlayerPrefs.Save();
        }
        Console.SetOut(output);
        runner = new Runner(1, DataDir);
        runner.Start();
    }

    /// <summary>
    /// A session whose first portal is open, the daily bonus taken.
    /// </summary>
    public static Session AtPortal(Action prepare = null)
    {
        var session = new Session(() =>
        {
            LoginBonusManager.AcceptBonus();
            DataManager.UseCoin(DataManager.Coin);
            prepare?.Invoke();
        });
        session.Run("wait 3.1");
        return session;
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines)
            runner.Execute(line);
        return output.ToString().Substring(from);
    }

    public string Output
    {
        get { return output.ToString(); }
    }

    public static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static GameObject Active(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .LastOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public static Transform Child(Transform parent, string name)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).First(t => t.name == name);
    }

    public static string Text(string name)
    {
        return Active(name).GetComponent<Text>().text;
    }

    public static GameController Gc
    {
        get { return Find<GameController>(); }
    }

    public static Rocket Rocket
    {
        get { return Find<Rocket>(); }
    }

    /// <summary>
    /// A copy of a falling prefab, placed as DebrisBorner.BornDebriBehaviour does; a large one gets
    /// the scale and mass BornDebri gives it.
    /// </summary>
    public static GameObject Drop(GameObject origin, float x, float y, float scale = 1f)
    {
        var o = UnityEngine.Object.Instantiate(origin);
        o.transform.position = new Vector3(x, y);
        o.GetComponent<DebriBehaviour>().GameController = Gc;
        if (scale != 1f)
        {
            o.transform.localScale = new Vector3(scale, scale, scale);
            o.GetComponent<Rigidbody>().mass = scale;
        }
        return o;
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
