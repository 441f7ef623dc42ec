using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the rest of the host's part: starts the scene, runs frames of a fixed step, and turns
/// the commands a user types into touches, mouse presses and button events.
/// </summary>
public class GameHost
{
    const int MOVE_FRAMES = 10;

    readonly TextWriter output;

    public GameHost(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Loads "Game 1" on a data folder and seed, and runs its first second.
    /// </summary>
    public void Start(string dataPath, int seed)
    {
        Application.persistentDataPath = dataPath;
        UnityEngine.Random.InitState(seed);
        SceneBuilder.Register();
        SceneManager.LoadScene(SceneBuilder.SceneName);
        Engine.Run(1f);
    }

    /// <summary>
    /// Runs one command line; false when the host should stop.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;

        switch (words[0])
        {
            case "tap":
                Press(0, Point(words, 1), 0f);
                break;
            case "flag":
                Press(1, Point(words, 1), 0f);
                break;
            case "hold":
                Press(0, Point(words, 1), Number(words, 3));
                break;
            case "drag":
                Drag(Point(words, 1), Point(words, 3));
                break;
            case "pinch":
                Pinch(Number(words, 1));
                break;
            case "click":
                Click(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "wait":
                Engine.Run(Number(words, 1));
                break;
            case "show":
                Show(words.Length > 1 ? words[1] : null);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Engine.QuitRequested;
    }

    #region Input

    /// <summary>
    /// A press of a mouse button at a screen point, held for some seconds, then released.
    /// </summary>
    public void Press(int button, Vector3 point, float seconds)
    {
        Input.SetMousePosition(point);
        Input.SetMouseButton(button, true);
        Engine.Step();
        if (seconds > 0f)
            Engine.Run(seconds);
        Input.SetMouseButton(button, false);
        Engine.Step();
        Engine.Step();
    }

    public void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        Engine.Step();
        for (int i = 1; i <= MOVE_FRAMES; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, (float)i / MOVE_FRAMES));
            Engine.Step();
        }
        Input.SetMouseButton(0, false);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// Two fingers around the screen's centre moving apart by pixels in all (together when negative).
    /// </summary>
    public void Pinch(float pixels)
    {
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 step = new Vector2(pixels / 2f / MOVE_FRAMES, 0f);
        Vector2 offset = new Vector2(100f, 0f);
        for (int i = 1; i <= MOVE_FRAMES; i++)
        {
            offset += step;
            Input.SetTouches(
                new Touch { fingerId = 0, position = center - offset, deltaPosition = -step, phase = TouchPhase.Moved },
                new Touch { fingerId = 1, position = center + offset, deltaPosition = step, phase = TouchPhase.Moved });
            Engine.Step();
        }
        Input.SetTouches();
        Engine.Step();
    }

    #endregion

    #region Button events

    /// <summary>
    /// A UI button's event: a method that a button is wired to on the object's scripts (its name
    /// begins with OnClick or ends with Clicked), or SetActive on the GameObject; of several
    /// objects or overloads that fit, the first that takes the arguments.
    /// </summary>
    public void Click(string objectName, string methodName, params string[] args)
    {
        List<GameObject> targets = FindAll(objectName);
        if (targets.Count == 0)
        {
            output.WriteLine("no object " + objectName);
            return;
        }

        string problem = "no method " + methodName + " on " + objectName;
        foreach (GameObject target in targets)
        {
            foreach (object receiver in target.GetComponents<MonoBehaviour>().Cast<object>().Append(target))
            {
                bool wired = receiver is GameObject ? methodName == "SetActive" : methodName.StartsWith("OnClick") || methodName.EndsWith("Clicked");
                foreach (MethodInfo method in receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!wired || method.Name != methodName || method.GetParameters().Length != args.Length)
                        continue;

                    object[] values;
                    try
                    {
                        values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
                    {
                        problem = "bad arguments for " + methodName + ": " + e.Message;
                        continue;
                    }
                    Engine.Step(() => method.Invoke(receiver, values));
                    Engine.Step();
                    return;
                }
            }
        }
        output.WriteLine(problem);
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    public static GameObject Find(string name)
    {
        return FindAll(name).FirstOrDefault();
    }

    /// <summary>
    /// The objects with that name, or a path of names ending in it, then those with a script of
    /// that class name; inactive objects too, active ones first. NAME[i] picks the i-th of them.
    /// </summary>
    public static List<GameObject> FindAll(string name)
    {
        int index = -1;
        Match indexed = Regex.Match(name, @"^(.*)\[(\d+)\]$");
        if (indexed.Success)
        {
            name = indexed.Groups[1].Value;
            index = int.Parse(indexed.Groups[2].Value);
        }

        List<Transform> all = Engine.RootObjects.SelectMany(root => root.GetComponentsInChildren<Transform>(true)).ToList();
        List<GameObject> found = all.Where(t => PathOf(t).EndsWith("/" + name)).Select(t => t.gameObject).OrderBy(go => go.activeInHierarchy ? 0 : 1)
            .Concat(all.Where(t => t.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == name)).Select(t => t.gameObject).OrderBy(go => go.activeInHierarchy ? 0 : 1))
            .Distinct().ToList();
        if (index >= 0)
            return found.Skip(index).Take(1).ToList();
        return found;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
    }

    #endregion

    #region Show

    /// <summary>
    /// The screen as text: each active object, indented under its parent, with its label text,
    /// sprite, alpha, and its mesh's screen rectangle and quad count.
    /// </summary>
    public void Show(string objectName)
    {
        output.WriteLine("--- frame " + Time.frameCount);
        if (objectName != null)
        {
            GameObject target = Find(objectName);
            if (target == null)
                output.WriteLine("no object " + objectName);
            else
                ShowTree(target.transform, 0);
            return;
        }

        foreach (GameObject root in Engine.RootObjects)
        {
            if (root.activeSelf)
                ShowTree(root.transform, 0);
        }
    }

    void ShowTree(Transform t, int depth)
    {
        output.WriteLine(new string(' ', depth * 2) + t.name + Describe(t.gameObject));
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
                ShowTree(child, depth + 1);
        }
    }

    static string Describe(GameObject go)
    {
        StringBuilder text = new StringBuilder();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
            text.AppendFormat(" label=\"{0}\"", label.text);
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            text.AppendFormat(" sprite={0}", sprite.spriteName);
        Thumbnailcell cell = go.GetComponent<Thumbnailcell>();
        if (cell != null && cell.nationInfoData != null)
            text.AppendFormat(" map={0}", cell.nationInfoData.Name);
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null && widget.alpha < 1f)
            text.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", widget.alpha);
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null && panel.alpha < 1f)
            text.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", panel.alpha);
        MeshFilter meshFilter = go.GetComponent<MeshFilter>();
        if (meshFilter != null && meshFilter.mesh.vertices.Length > 0)
            text.Append(DescribeMesh(go.transform, meshFilter.mesh));
        return text.ToString();
    }

    /// <summary>
    /// The mesh's bounds on the screen, through the camera that draws it: the main camera draws
    /// what hangs under it, the UI camera the rest.
    /// </summary>
    static string DescribeMesh(Transform t, Mesh mesh)
    {
        Transform root = t;
        while (root.parent != null)
            root = root.parent;
        Camera camera = root.GetComponent<Camera>();
        if (camera == null)
            camera = GameObject.Find("UICamera").GetComponent<Camera>();

        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, 0f);
        foreach (Vector3 vertex in mesh.vertices)
        {
            Vector3 point = camera.WorldToScreenPoint(t.TransformPoint(vertex));
            min = new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), 0f);
            max = new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), 0f);
        }
        return string.Format(CultureInfo.InvariantCulture, " mesh=({0:0},{1:0} {2:0}x{3:0}) quads={4}",
            min.x, min.y, max.x - min.x, max.y - min.y, mesh.triangles.Length / 6);
    }

    #endregion

    static Vector3 Point(string[] words, int index)
    {
        return new Vector3(Number(words, index), Number(words, index + 1), 0f);
    }

    static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }
}
