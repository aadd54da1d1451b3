// The host's part, as the engine would do it: it builds the scene's root objects, runs frames of
// 1/60 s, and turns the commands typed on standard input into a player's hand and the physics
// engine's contacts; `show` prints the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Assets.scripts.com.sellelio.pk.constant;
using Assets.scripts.com.sellelio.pk.manager;
using Assets.scripts.com.sellelio.pk.net;
using Assets.scripts.com.sellelio.pk.thread;
using UnityEngine;

public class Host
{
    public const float FrameTime = 1f / 60;
    private static readonly Vector3 TouchPoint = new Vector3(480, 320, 0);
    private readonly TextWriter output;

    /// <summary>
    /// Loads the scene: the camera with the sound manager, the global object, and the UI root from
    /// its view; then runs the first frame.
    /// </summary>
    public Host(string dataPath, TextWriter output)
    {
        this.output = output;
        Application.persistentDataPath = dataPath;
        Engine.Log = output;
        Engine.LoadScene(() =>
        {
            GameObject camera = new GameObject("Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<SoundsManager>();
            new GameObject(Constant.OBJECT_GLOBAL_NAME).AddComponent<Global>();
            UnityEngine.Object.Instantiate(Resources.Load("PreFab/Scene/UIRoot")).name = "UI Root";
        });
        Frames(FrameTime);
    }

    public void Frames(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f && !Engine.QuitRequested; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Runs one command line, then two frames so that it takes effect and what it shows has
    /// started before the next command.
    /// </summary>
    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
                return;
            case "click":
                Find(arg).SendMessage("OnClick");
                break;
            case "tap":
                Drag(TouchPoint);
                break;
            case "swipe":
                Drag(TouchPoint + new Vector3(0, arg == "up" ? 100 : -100, 0));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "land":
                GameObject.Find(Constant.OBJECT_PLAYER_NAME).SendMessage("OnCollisionEnter", new Collision(Find(arg)));
                break;
            case "touch":
                Touch(Find(arg));
                break;
            case "wait":
                Frames(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "background":
            case "foreground":
                foreach (GameObject go in ActiveObjects(null))
                {
                    go.SendMessage("OnApplicationPause", words[0] == "background");
                }
                break;
            case "show":
                Show(arg == "" ? null : Find(arg).transform, 0);
                return;
            case "login":
                try
                {
                    IEnumerator login = NetServer.GetLoginData(arg);
                    while (login.MoveNext())
                    {
                        Frames(FrameTime);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                break;
            default:
                output.WriteLine("unknown command: " + line);
                return;
        }
        Frames(2 * FrameTime);
    }

    /// <summary>
    /// A finger down at the touch point, moved to `to` and held past the 0.1 s that PlayerMove
    /// waits before it reads a swipe, then lifted.
    /// </summary>
    private void Drag(Vector3 to)
    {
        Input.Press(TouchPoint);
        Frames(FrameTime);
        Input.Move(to);
        Frames(0.15f);
        Input.Release();
    }

    /// <summary>
    /// The player's trigger contact with the collider on the object or on one of its children, as
    /// the physics engine reports it: only while that collider is enabled.
    /// </summary>
    private void Touch(GameObject target)
    {
        Collider collider = target.collider;
        for (int i = 0; collider == null && i < target.transform.childCount; i++)
        {
            collider = target.transform.GetChild(i).gameObject.collider;
        }
        if (collider == null || !collider.enabled)
        {
            output.WriteLine("no contact with " + target.name);
            return;
        }
        GameObject.Find(Constant.OBJECT_PLAYER_NAME).SendMessage("OnTriggerEnter", collider);
    }

    /// <summary>
    /// The first active object whose path ends with `path`, or else whose path ends with it but
    /// for the rest of the last name (`touch enemy_110`).
    /// </summary>
    public GameObject Find(string path)
    {
        GameObject byPrefix = null;
        string[] want = path.Split('/');
        foreach (GameObject go in ActiveObjects(null))
        {
            string[] have = PathOf(go.transform).Split('/');
            int n = have.Length - want.Length;
            if (n < 0 || !have[n..^1].AsSpan().SequenceEqual(want[..^1]))
            {
                continue;
            }
            if (have[^1] == want[^1])
            {
                return go;
            }
            if (byPrefix == null && have[^1].StartsWith(want[^1]))
            {
                byPrefix = go;
            }
        }
        if (byPrefix == null)
        {
            throw new ArgumentException("no active object " + path);
        }
        return byPrefix;
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static List<GameObject> ActiveObjects(Transform under)
    {
        List<GameObject> list = new List<GameObject>();
        if (under == null)
        {
            foreach (GameObject root in Engine.Roots)
            {
                if (root.activeSelf)
                {
                    list.Add(root);
                    list.AddRange(ActiveObjects(root.transform));
                }
            }
            return list;
        }
        for (int i = 0; i < under.childCount; i++)
        {
            GameObject child = under.GetChild(i).gameObject;
            if (child.activeSelf)
            {
                list.Add(child);
                list.AddRange(ActiveObjects(child.transform));
            }
        }
        return list;
    }

    /// <summary>
    /// Prints the active objects as an indented tree, each with its sprite name, label text and the
    /// sounds it is playing (~name).
    /// </summary>
    private void Show(Transform t, int depth)
    {
        if (t == null)
        {
            foreach (GameObject root in Engine.Roots)
            {
                if (root.activeSelf)
                {
                    Show(root.transform, 0);
                }
            }
            return;
        }
        UISprite sprite = t.GetComponent<UISprite>();
        UILabel label = t.GetComponent<UILabel>();
        string sounds = "";
        foreach (AudioSource audio in t.gameObject.GetComponents<AudioSource>())
        {
            sounds += audio.isPlaying && !audio.mute ? " ~" + audio.clip.name : "";
        }
        output.WriteLine(new string(' ', depth * 2) + t.name + (sprite != null ? " [" + sprite.spriteName + "]" + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") : "") + (label != null ? " \"" + label.text + "\"" : "") + sounds);
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Show(t.GetChild(i), depth + 1);
            }
        }
    }

    /// <summary>
    /// play [DATA_FOLDER]: the save and preferences folder comes from the argument, else PK_DATA,
    /// else ./save. Commands are read from standard input until its end or Application.Quit.
    /// </summary>
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PK_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        Host host = new Host(data, Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                host.Run(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
