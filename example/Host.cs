// The start: does the engine's part. It creates the GameData asset both scenes share, builds the
// scenes "home" and "game" (Scenes.cs), loads "home" and reads typed commands in place of taps and
// physics contacts (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Assigned before either scene is built. Scenes reads it while building, so every script given
    /// gameData holds this one object and sees changes made in the other scene.
    /// </summary>
    public static GameData gameData;

    public static void Main()
    {
        Start();
        string line;
        // The loop ends at end of input, at the quit command (Run returns false), or once a script
        // calls Application.Quit. That call sets Engine.quit, which is checked before the next
        // line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Start()
    {
        // Reset destroys even objects kept by DontDestroyOnLoad, and clears time, coroutines and
        // pending Invokes, so Start begins a run from scratch. PlayerPrefs live in a file and are
        // not cleared.
        Engine.Reset();
        // Six prices, one for each of the six Vehicle objects that Scenes.Home puts under
        // CarHolder.
        gameData = new GameData { mode = 0, sound = true, carPrice = new[] { 0, 1000, 2000, 3000, 4000, 5000 } };
        Engine.scenes["home"] = Scenes.Home;
        Engine.scenes["game"] = Scenes.Game;
        Engine.Load("home");
        // One frame after loading gives the home scene's scripts their Start and first Update
        // before any command runs.
        Engine.Frame();
    }

    /// <summary>An active object first, then an inactive one.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + name);

    /// <summary>Runs one command; false at quit.</summary>
    public static bool Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped, so a command file can carry comments.
        if (words.Length == 0 || words[0].StartsWith('#')) return true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "show":
                    foreach (var o in Engine.objects.Where(o => o.transform.parent is null).ToList()) Show(o.transform, 0);
                    break;
                // Example: "click Settings SetActive true" finds no SetActive on the Transform and
                // so calls GameObject.SetActive(true). A missing word throws
                // IndexOutOfRangeException, which the catch below prints.
                case "click": Click(Find(words[1]), words[2], words.Skip(3).Select(Arg).ToArray()); break;
                case "wait":
                    // Waiting counts frames, not game time: "wait 1" runs 50 frames of 0.02 s.
                    // With Time.timeScale at 0 those frames still run, but Engine.time does not
                    // advance. The loop stops early if a script quits.
                    for (int i = 0; i < Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.frameTime) && !Engine.quit; i++) Engine.Frame();
                    break;
                // FindObjectOfType searches only active objects, so outside the game scene this
                // gives null and the assignment throws, which is reported.
                case "speed": UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>().speed = float.Parse(words[1], CultureInfo.InvariantCulture); break;
                case "enter": Taxi().SendMessage("OnTriggerEnter", Find(words[1]).GetComponent<Collider>()); break;
                case "stay": Taxi().SendMessage("OnTriggerStay", Find(words[1]).GetComponent<Collider>()); break;
                // Both sides get OnCollisionEnter, the taxi first, each with a Collision naming
                // the other object.
                case "hit":
                    var other = Find(words[1]);
                    Taxi().SendMessage("OnCollisionEnter", new Collision { gameObject = other });
                    other.SendMessage("OnCollisionEnter", new Collision { gameObject = Taxi() });
                    break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Click calls methods through reflection, which wraps their exceptions; unwrapping
            // prints the script's own exception.
            Engine.Report(e is TargetInvocationException ? e.InnerException : e);
        }
        return true;
    }

    static GameObject Taxi() => UnityEngine.Object.FindObjectOfType<CarController>().gameObject;

    /// <summary>
    /// Tries int, then bool, else keeps the word: "3" gives 3, "false" gives false, and "1.5" stays
    /// the string "1.5".
    /// </summary>
    static object Arg(string word) => int.TryParse(word, out var i) ? i : bool.TryParse(word, out var b) ? b : word;

    /// <summary>As a button's On Click list: a component's public method, else the GameObject's own.</summary>
    static void Click(GameObject target, string method, object[] args)
    {
        // Components are tried in the order they were added, starting with the Transform, and the
        // GameObject itself last, so a component method wins over a GameObject method of the same
        // name. Only the name and the number of parameters are matched.
        foreach (var o in target.components.Append<object>(target))
        {
            var m = o.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (m == null) continue;
            m.Invoke(o, args);
            return;
        }
        Console.WriteLine("no method " + method + " on " + target.name);
    }

    static void Show(Transform t, int depth)
    {
        // An inactive object is left out together with all its children.
        if (!t.gameObject.activeInHierarchy) return;
        var line = new StringBuilder(new string(' ', 2 * depth) + t.gameObject.name);
        foreach (var c in t.gameObject.components)
        {
            if (c is Text text) line.Append(" \"" + text.text + "\"");
            if (c is Image image) line.Append(image.enabled ? " image " + image.sprite?.name : " (image hidden)");
            // Colour, position and rotation are printed only when they differ from their defaults,
            // which keeps the listing short.
            if (c is Graphic { color: var color } && color != Color.white) line.Append(" " + color);
            if (c is Button { interactable: false }) line.Append(" (can't be pressed)");
            if (c is Animator animator) line.Append(" animator " + string.Join(", ", animator.values.Select(v => v.Key + "=" + v.Value)));
        }
        if (t.position != Vector3.zero) line.Append(" at " + t.position);
        if (t.rotation.eulerAngles != Vector3.zero) line.Append(" turned " + t.rotation.eulerAngles);
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
