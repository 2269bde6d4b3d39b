using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// Plays the engine's host part: builds the scenes, starts the game on the home scene and runs the
/// player's commands one line at a time. The host program and the tests both go through it.
/// </summary>
public class GameHost
{
    public const string HomeScene = "HomeScene";
    public const string FightScene = "FightScene";

    const float FrameTime = 1f / 60f;

    readonly StringBuilder output = new StringBuilder();
    readonly Dictionary<Projectile, int> projectileSeen = new Dictionary<Projectile, int>();
    readonly HashSet<GameObject> struck = new HashSet<GameObject>();

    /// <summary>
    /// Resets the engine on the given data folder, registers the scene builders, loads the home
    /// scene and runs frames until it has started.
    /// </summary>
    public static GameHost Boot(string dataDir, int seed)
    {
        Directory.CreateDirectory(dataDir);
        var host = new GameHost();
        Engine.Log = new StringWriter(host.output);
        Engine.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.GetFullPath(dataDir), seed);
        // A boot stands for a new program: what only a new process clears is cleared here.
        HomeSceneManager.enterHomeSceneMode = default(EnterHomeSceneMode);
        ANAMusic.Playing.Clear();
        ANAMusic.Paused.Clear();
        AndroidNativeAudio.Played.Clear();
        Plugins.LeaderboardService.Scores.Clear();
        Engine.RegisterScene(HomeScene, BuildHomeScene);
        Engine.RegisterScene(FightScene, BuildFightScene);
        UnityEngine.SceneManagement.SceneManager.LoadScene(HomeScene);
        host.Frames(0.5f);
        return host;
    }

    static void BuildHomeScene()
    {
        if (ZendaRaFramework.Instance == null)
        {
            new GameObject("ZendaRaFramework").AddComponent<ZendaRaFramework>();
        }
        BuildCamera();
        BuildCanvas();
        new GameObject("HomeSceneManager").AddComponent<HomeSceneManager>();
    }

    static void BuildFightScene()
    {
        BuildCamera().gameObject.AddComponent<CameraMoveDuel>();
        BuildCanvas();
        new GameObject("FightSceneManager").AddComponent<FightSceneManager>();
    }

    static Camera BuildCamera()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 5f;
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static void BuildCanvas()
    {
        var canvas = new GameObject("Canvas");
        canvas.tag = "UIRoot";
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<CanvasScaler>();
    }

    /// <summary>
    /// Runs one command line and returns what it printed.
    /// </summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return TakeOutput();
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "press":
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Engine.SetMouse(new Vector3(Number(xy[0]), Number(xy[1]), 0), true);
                    Frames(FrameTime);
                    break;
                case "hold":
                    Frames(Number(rest));
                    break;
                case "release":
                    Engine.SetMouse(Input.mousePosition, false);
                    Frames(FrameTime);
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Frames(FrameTime);
                    break;
                case "drag":
                    int cut = rest.LastIndexOf(' ');
                    Drag(rest.Substring(0, cut), Number(rest.Substring(cut + 1)));
                    break;
                case "wait":
                    Frames(Number(rest));
                    break;
                case "hit":
                    Hit(rest, PlayerType.Enemy);
                    break;
                case "hit-player":
                    Hit(rest, PlayerType.Player);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Print("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Print("bad command: " + line);
        }
        return TakeOutput();
    }

    string TakeOutput()
    {
        string text = output.ToString();
        output.Clear();
        return text;
    }

    void Print(string text)
    {
        output.AppendLine(text);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs frames for the given seconds, noting when each projectile was first seen flying.
    /// </summary>
    void Frames(float seconds)
    {
        int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < count; i++)
        {
            Engine.Step(FrameTime);
            foreach (var projectile in Live<Projectile>())
            {
                if (!projectileSeen.ContainsKey(projectile))
                {
                    projectileSeen[projectile] = Time.frameCount;
                }
            }
            foreach (var gone in projectileSeen.Keys.Where(p => p == null || !p.gameObject.activeInHierarchy).ToList())
            {
                projectileSeen.Remove(gone);
            }
            struck.RemoveWhere(g => g == null || !g.activeInHierarchy);
        }
    }

    static IEnumerable<T> Live<T>() where T : Component
    {
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).Where(c => c.gameObject.activeInHierarchy);
    }

    static string PathOf(Transform t, Transform top)
    {
        string path = t.name;
        while (t.parent != null && t.parent != top)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }

    static Transform UIRoot()
    {
        GameObject root = GameObject.FindWithTag("UIRoot");
        return root == null ? null : root.transform;
    }

    /// <summary>
    /// The newest active object of the top view (or of the UI root when no view is open) whose
    /// path ends with the given path.
    /// </summary>
    static T FindUI<T>(string path) where T : Component
    {
        Transform root = UIRoot();
        if (root == null)
        {
            return null;
        }
        // The top view covers the ones below it, so only its objects can be reached.
        Transform top = root.Find(TopView());
        return (top != null ? top : root).GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy)
            .LastOrDefault(c => ("/" + PathOf(c.transform, root)).EndsWith("/" + path, StringComparison.OrdinalIgnoreCase));
    }

    void Click(string path)
    {
        Button button = FindUI<Button>(path);
        if (button == null || !button.enabled || !button.interactable)
        {
            Print(button == null ? "no active button " + path : "button " + path + " is disabled");
            return;
        }
        button.onClick.Invoke();
        Frames(FrameTime);
    }

    /// <summary>
    /// Drags an object sideways as the finger would: its scroll content follows and its drag
    /// handlers hear the drag.
    /// </summary>
    void Drag(string path, float dx)
    {
        RectTransform target = FindUI<RectTransform>(path);
        if (target == null)
        {
            Print("no active object " + path);
            return;
        }
        var data = new PointerEventData(null) { position = Input.mousePosition, delta = new Vector2(dx, 0) };
        foreach (var handler in target.GetComponents<IBeginDragHandler>())
        {
            handler.OnBeginDrag(data);
        }
        ScrollRect scroll = target.GetComponent<ScrollRect>();
        if (scroll != null && scroll.content != null)
        {
            scroll.content.anchoredPosition += new Vector2(dx, 0);
        }
        foreach (var handler in target.GetComponents<IDragHandler>())
        {
            handler.OnDrag(data);
        }
        foreach (var handler in target.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(data);
        }
        Frames(FrameTime);
    }

    /// <summary>
    /// Reports a contact between the newest projectile in flight and a body part (a BodyType name)
    /// of the given side, or a bottle, a bird or thrown knife not hit before, or the ground.
    /// </summary>
    void Hit(string part, PlayerType side)
    {
        GameObject target = null;
        switch (part)
        {
            case "bottle":
                target = Live<Bottle>().Select(b => b.gameObject).FirstOrDefault();
                break;
            case "bird":
                target = Live<Bird>().Select(b => b.gameObject).FirstOrDefault(b => !struck.Contains(b));
                break;
            case "knife":
                target = projectileSeen.Where(p => p.Key is Knife && InFlight(p.Key) && !struck.Contains(p.Key.gameObject))
                    .OrderBy(p => p.Value).Select(p => p.Key.gameObject).LastOrDefault();
                break;
            case "ground":
                target = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>())
                    .FirstOrDefault(t => t.gameObject.activeInHierarchy && t.gameObject.layer == LayerMask.NameToLayer("ground"))?.gameObject;
                break;
            default:
                PlayerController fighter = Live<PlayerController>().FirstOrDefault(p => p.PlayerType == side);
                if (fighter != null)
                {
                    target = fighter.GetComponentsInChildren<BodyComponent>()
                        .FirstOrDefault(b => string.Equals(b.bodyType.ToString(), part, StringComparison.OrdinalIgnoreCase))?.gameObject;
                }
                break;
        }
        // The player's projectiles fly on the bullet_player layer; the enemy's bullets and knives do not.
        int playerBullets = LayerMask.NameToLayer("bullet_player");
        Projectile projectile = projectileSeen.Where(p => p.Key != null && p.Key.gameObject != target && InFlight(p.Key))
            .Where(p => (p.Key.gameObject.layer == playerBullets) == (side == PlayerType.Enemy))
            .OrderBy(p => p.Value).Select(p => p.Key).LastOrDefault();
        if (target == null || projectile == null)
        {
            Print(target == null ? "nothing to hit: " + part : "no projectile in flight");
            return;
        }
        if (part == "bird" || part == "knife")
        {
            struck.Add(target);
        }
        Engine.Contact(projectile.gameObject, target, part == "ground");
        Frames(FrameTime);
    }

    /// <summary>Whether the projectile moves: a knife in the hand or on the ground is held static.</summary>
    static bool InFlight(Projectile projectile)
    {
        return projectile.RigidBody != null && projectile.RigidBody.bodyType != RigidbodyType2D.Static;
    }

    static string TopView()
    {
        try
        {
            return Singleton<ContextManager>.Instance.PeekStackTopView();
        }
        catch (InvalidOperationException)
        {
            return "none";
        }
    }

    /// <summary>
    /// Prints the screen: scene and top view, every active text, sprites shown and the buttons
    /// with whether they can be pressed, then the music and the tones played since the last look.
    /// </summary>
    void Show()
    {
        Print("scene: " + Engine.ActiveScene + "  view: " + TopView());
        Transform uiRoot = UIRoot();
        foreach (GameObject root in Engine.Roots.OrderBy(r => r.transform != uiRoot))
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                if (!t.gameObject.activeInHierarchy || t == uiRoot)
                {
                    continue;
                }
                string path = PathOf(t, uiRoot);
                Text text = t.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    Print("  " + path + ": \"" + text.text.Replace("\n", "\\n") + "\"");
                }
                Button button = t.GetComponent<Button>();
                if (button != null)
                {
                    Print("  " + path + " [button" + (button.enabled && button.interactable ? "" : ", disabled") + "]");
                }
                Image image = t.GetComponent<Image>();
                if (image != null && image.sprite != null && button == null)
                {
                    Print("  " + path + " <" + image.sprite.name + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + ">");
                }
            }
        }
        foreach (PlayerController fighter in Live<PlayerController>())
        {
            Print("fighter " + fighter.name + " (" + fighter.PlayerType + ")");
        }
        Print("music: " + (ANAMusic.PlayingName ?? "none"));
        if (AndroidNativeAudio.Played.Count > 0)
        {
            Print("tones: " + string.Join(", ", AndroidNativeAudio.Played.Select(Path.GetFileNameWithoutExtension)));
            AndroidNativeAudio.Played.Clear();
        }
    }
}
