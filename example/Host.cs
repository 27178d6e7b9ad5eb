// The example host: plays the engine's part for src/ (the four scenes, the frame loop and the
// player's input), reading one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each command acts on the live scene and then advances the engine a fixed number of frames, so
/// scripts react before the next command is read. A failing command prints its error and the loop
/// goes on.
/// </summary>
public class Host {
    /// <summary>
    /// One frame at 60 per second. The wait command divides by it, so wait 0.5 runs Round(0.5 × 60)
    /// = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60;
    public static LeaderboardServer leaderboard;

    public static void Main() {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null) host.Run(line);
    }

    /// <summary>
    /// Engine.Load builds the menu directly, then one frame runs so that its scripts' Awake and
    /// Start have happened before the first command.
    /// </summary>
    public Host() {
        if (leaderboard == null) {
            leaderboard = new LeaderboardServer();
            Scenes.Register(leaderboard.url);
        }
        Engine.Load("Mainmenu");
        Frames(1);
    }

    public void Run(string line) {
        // Splitting only at the first space keeps the rest as one argument, spaces included: "set
        // usernameInput ab cd" hands "usernameInput ab cd" to Set, which splits it again.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        try {
            switch (words[0]) {
                // LoadScene only records the name. The first frame builds the new scene at its
                // end, and the second runs the new scene's Awake, Start and Update.
                case "load": SceneManager.LoadScene(arg); Frames(2); break;
                case "press": Press(arg); Frames(1); break;
                case "set": Set(arg); Frames(1); break;
                case "click": Find(arg).SendMessage("OnMouseDown"); Frames(1); break;
                case "draw": Draw(arg.Split(' ').Select(Number).ToArray()); break;
                case "hit": Hit(Find(arg)); Frames(1); break;
                // Frames pass at the unscaled frame time, but Engine counts Time.time in scaled
                // time, so with a time scale of 0 a wait moves no timers or WaitForSeconds.
                case "wait": Frames((int)Math.Round(Number(arg) / FrameTime)); break;
                case "focus":
                    foreach (GameObject o in Object.FindObjectsOfType<GameObject>()) o.SendMessage("OnApplicationFocus", arg == "on");
                    Frames(1);
                    break;
                case "show": Show(); break;
                case "": break;
                default: Console.WriteLine("commands: load, press, set, click, draw, hit, wait, focus, show"); break;
            }
        } catch (Exception e) {
            // Scripts run through reflection, which wraps their exceptions, so the inner message
            // is the script's own.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static void Frames(int count) {
        for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Invariant culture makes a dot the decimal mark on any locale; bad text throws and Run prints
    /// it.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// GameObject.Find sees active objects only, so a hidden panel's children can't be named until
    /// the panel is shown.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>A button press: the public method of that name on a script of the active scene.</summary>
    static void Press(string method) {
        // The first script in scene order that declares a public method of that name wins.
        // Inherited methods are skipped, and the method is called with no arguments.
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>()) {
            MethodInfo handler = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (handler == null) continue;
            handler.Invoke(script, null);
            return;
        }
        throw new ArgumentException("no button calls " + method);
    }

    static void Set(string arg) {
        string[] parts = arg.Split(' ', 2);
        GameObject target = Find(parts[0]);
        string value = parts.Length > 1 ? parts[1] : "";
        // An input field takes the text as it is. Otherwise the value must be a number for a
        // slider, and an object with neither component throws.
        if (target.GetComponent<InputField>() is InputField field) field.text = value;
        else target.GetComponent<Slider>().value = Number(value);
    }

    /// <summary>A press at one screen point and a release at another, a frame each.</summary>
    static void Draw(float[] points) {
        Input.mousePosition = new Vector3(points[0], points[1]);
        // Engine clears both button flags at the end of each frame, so the press and the release
        // are each seen for one frame only.
        Input.buttonDown = true;
        Frames(1);
        Input.mousePosition = new Vector3(points[2], points[3]);
        Input.buttonUp = true;
        Frames(2);
    }

    /// <summary>The ball meets the object: a trigger tells both, a solid collider tells the ball.</summary>
    static void Hit(GameObject other) {
        GameObject ball = Object.FindObjectOfType<BallScript>().gameObject;
        Collider2D collider = other.GetComponent<Collider2D>();
        if (collider == null || !collider.enabled) {
            Console.WriteLine("no contact: " + other.name + " has no collider on");
        } else if (collider.isTrigger) {
            other.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
            ball.SendMessage("OnTriggerEnter2D", collider);
        } else {
            ball.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        }
    }

    /// <summary>What a player would see: the active objects, then the GUI labels.</summary>
    static void Show() {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Format(Time.timeScale));
        foreach (GameObject o in Object.FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null)) Show(o, "");
        GUI.labels.ForEach(label => Console.WriteLine("label: " + label));
    }

    static void Show(GameObject o, string indent) {
        string line = indent + o.name;
        if (o.tag != "Untagged") line += " [" + o.tag + "]";
        if (o.GetComponent<Text>() is Text text) line += text.color.a > 0 ? " \"" + text.text + "\"" : " (faded)";
        if (o.GetComponent<InputField>() is InputField field) line += " input \"" + field.text + "\"";
        if (o.GetComponent<Slider>() is Slider slider) line += " value " + Format(slider.value);
        Vector3 p = o.transform.position;
        if (p.x != 0 || p.y != 0) line += " at (" + Format(p.x) + ", " + Format(p.y) + ")";
        if (o.GetComponent<BoxCollider2D>() is BoxCollider2D box)
            line += " collider " + Format(box.size.x) + "x" + Format(box.size.y) + (box.enabled ? "" : " off");
        Quaternion q = o.transform.rotation;
        // For a turn about z alone the quaternion is (0, 0, sin θ/2, cos θ/2), so twice its atan2
        // gives θ. For example, 90 degrees gives z = w ≈ 0.707, atan2 45, angle 90.
        float angle = 2 * Mathf.Atan2(q.z, q.w) * Mathf.Rad2Deg;
        if (Math.Abs(angle) > 0.01f) line += " turned " + Format(angle);
        if (o.GetComponent<Rigidbody2D>() is Rigidbody2D body) line += " velocity (" + Format(body.velocity.x) + ", " + Format(body.velocity.y) + ")";
        if (o.GetComponent<Renderer>() is Renderer renderer && !renderer.enabled) line += " hidden";
        Console.WriteLine(line);
        // Inactive children and everything under them are left out; each level indents two more
        // spaces.
        foreach (Transform child in o.transform) if (child.gameObject.activeSelf) Show(child.gameObject, indent + "  ");
    }

    /// <summary>
    /// Prints up to two decimals with trailing zeros dropped: 3 prints 3, 0.5 prints 0.5, and 1.236
    /// prints 1.24.
    /// </summary>
    static string Format(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
