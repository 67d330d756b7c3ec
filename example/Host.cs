// The host: does Unity's part for the scripts in src/. It builds each scene's objects in code, as Unity would load
// them from the scene, setting serialized fields by name; runs frames in real time, prints the screen when it
// changes and takes typed lines (1-4 choices, q the Q key, r Retry, Enter on the title).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set from the first command-line argument and copied into the Main scene's quiztype field on
    /// each build, so a Retry keeps the type.
    /// </summary>
    public static int Quiztype = 1;
    /// <summary>
    /// Mainnoun and Lengh come from the "sentence" arguments and are copied into the Sentence
    /// scene's Mainnoun and lengh fields.
    /// </summary>
    public static string Mainnoun;
    public static int Lengh;
    // The current scene's objects by name.
    public static readonly Dictionary<string, object> Scene = new Dictionary<string, object>();
    /// <summary>
    /// JSON files under Words. Main gets them as one array in this order; Sentence gets each as a
    /// separate field.
    /// </summary>
    static readonly string[] WordAssets = { "noun", "verb", "conjunction", "preposition", "prep" };

    public static void Main(string[] args)
    {
        // "sentence <noun> <count>" builds only the Sentence scene and runs 0.02 s frames until
        // the text ends with its closing phrase. It then prints the title and the text, skipping
        // the interactive loop.
        if (args.Length == 3 && args[0] == "sentence")
        {
            Mainnoun = args[1];
            Lengh = int.Parse(args[2]);
            var sentence = (Sentence)Load("Sentence")["Sentence"];
            while (sentence.sentence == null || !sentence.sentence.EndsWith(" on the above.")) MonoBehaviour.RunFrame(0.02f);
            Console.WriteLine(sentence.Tittle + "\n" + sentence.sentence);
            return;
        }
        // int.Parse throws on a non-numeric type.
        if (args.Length > 0) Quiztype = int.Parse(args[0]);
        Load("Title");
        var typed = new ConcurrentQueue<string>();
        // Console.ReadLine blocks, so it runs on its own thread while the queue hands lines to the
        // frame loop. A background thread doesn't keep the process alive after Quit.
        new Thread(() => { for (string line; (line = Console.ReadLine()) != null;) typed.Enqueue(line.Trim()); }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        string shown = null;
        // Ends when Application.Quit clears isPlaying, as the q key does in the quiz.
        while (Application.isPlaying)
        {
            while (typed.TryDequeue(out var line)) Type(line);
            // Each frame gets the real time since the previous one; the first frame's span
            // includes the title load.
            MonoBehaviour.RunFrame((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            var screen = Screen();
            // Prints only when the screen text changes, so idle frames print nothing.
            if (screen != shown) Console.Write(shown = screen);
            Thread.Sleep(20);
        }
    }

    public static Dictionary<string, object> Load(string scene)
    {
        // LoadScene clears behaviours, pending waits and GameObjects before calling Build. The
        // returned dictionary is the shared one, so the next load refills it.
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(scene);
        return Scene;
    }

    static void Build(string scene)
    {
        // Without the clear, names from the previous scene would be copied into the new
        // behaviour's fields.
        Scene.Clear();
        MonoBehaviour behaviour;
        if (scene == "Title")
        {
            behaviour = new GameTitle();
            var start = new Button();
            start.onClick.AddListener(((GameTitle)behaviour).GameStart);
            // A "Start" entry is how Type and Screen tell that the title is showing.
            Scene["Start"] = start;
        }
        else if (scene == "Main")
        {
            foreach (var name in new[] { "Quiztext", "Answertext", "Scoretext", "LastScoretext", "Collectcounttext", "StartCounttext" }) Scene[name] = new Text();
            foreach (var name in new[] { "Circle", "X", "Ray", "Total", "WhitePanel" })
            {
                var panel = new GameObject();
                // Only the white panel starts visible.
                panel.SetActive(name == "WhitePanel");
                Scene[name] = panel;
            }
            // The hearts aren't stored by name; Screen and Quiz-side code find them by the "Hart"
            // tag.
            for (int i = 0; i < 3; i++) new GameObject { tag = "Hart" };
            Scene["buttontext"] = Enumerable.Range(0, 4).Select(i => new Text()).ToArray();
            Scene["button"] = Enumerable.Range(0, 4).Select(i => new Button()).ToArray();
            Scene["timeimage"] = new Image();
            Scene["audio"] = new AudioSource();
            Scene["clip1"] = new AudioClip { name = "clip1" };
            Scene["clip2"] = new AudioClip { name = "clip2" };
            // Stored as a float because Screen unboxes it with a float cast.
            Scene["maxtime"] = 60f;
            Scene["HP"] = 3;
            Scene["quiztype"] = Quiztype;
            Scene["words"] = WordAssets.Select(Asset).ToArray();
            behaviour = new Quiz();
            var retry = new Button();
            retry.onClick.AddListener(((Quiz)behaviour).Retry);
            Scene["Retry"] = retry;
        }
        else if (scene == "Sentence")
        {
            foreach (var name in WordAssets) Scene[name] = Asset(name);
            Scene["Mainnoun"] = Mainnoun;
            Scene["lengh"] = Lengh;
            behaviour = new Sentence();
        }
        else throw new ArgumentException("Scene '" + scene + "' is not in the build");
        // Each entry goes into the behaviour's instance field of the same name, public or not.
        // Names with no such field are skipped by ?., and a value of the wrong type makes SetValue
        // throw.
        foreach (var field in Scene.ToArray())
        {
            behaviour.GetType().GetField(field.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(behaviour, field.Value);
        }
        // Main's behaviour goes under "Quiz", which Type checks for; other scenes use their own
        // name.
        Scene[scene == "Main" ? "Quiz" : scene] = behaviour;
    }

    // A Word asset, read from its JSON file as Unity deserializes the asset.
    static Word Asset(string name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, "Words", name + ".json");
        // IncludeFields lets the deserializer fill the Word's public fields, not only properties.
        return JsonSerializer.Deserialize<Word>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }

    public static string Text(string name) { return ((Text)Scene[name]).text; }
    public static bool Active(string name) { return ((GameObject)Scene[name]).activeSelf; }

    static void Type(string line)
    {
        // An empty line (Enter) clicks Start only on the title screen.
        if (Scene.ContainsKey("Start") && line == "") ((Button)Scene["Start"]).onClick.Invoke();
        if (!Scene.ContainsKey("Quiz")) return;
        if (line == "q") Input.Press(KeyCode.Q);
        // Retry only works while the Total panel is shown.
        if (line == "r" && Active("Total")) ((Button)Scene["Retry"]).onClick.Invoke();
        // The white panel, Ray (shown with the answer) and the Total panel cover the choices.
        if (line.Length == 1 && line[0] >= '1' && line[0] <= '4' && !Active("WhitePanel") && !Active("Ray") && !Active("Total"))
        {
            ((Button[])Scene["button"])[line[0] - '1'].onClick.Invoke();
        }
    }

    static string Screen()
    {
        if (Scene.ContainsKey("Start")) return "English/Japanese word quiz: press Enter to start\n";
        if (Active("Total")) return "\nTotal: " + Text("LastScoretext") + "   (r retry, q quit)\n";
        if (Active("WhitePanel")) return Text("StartCounttext") + "\n";
        // Remaining seconds = fillAmount × maxtime, rounded up and kept non-negative: 0.51 × 60 =
        // 30.6 shows 31.
        var time = Math.Max(0, Math.Ceiling(((Image)Scene["timeimage"]).fillAmount * (float)Scene["maxtime"]));
        // Hearts counts only active Hart objects, so destroyed or hidden ones drop out.
        var screen = "\nScore " + Text("Scoretext") + "  " + Text("Collectcounttext") + "  Hearts " + GameObject.FindGameObjectsWithTag("Hart").Length + "  Time " + time + "\n" + Text("Quiztext") + "\n";
        var choices = (Text[])Scene["buttontext"];
        for (int i = 0; i < 4; i++) screen += "  " + (i + 1) + ") " + choices[i].text + "\n";
        // The result line appears only while the circle or X panel is up.
        if (Active("Circle") || Active("X")) screen += (Active("Circle") ? "O " : "X ") + Text("Answertext") + "\n";
        return screen;
    }
}
