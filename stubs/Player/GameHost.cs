// The host's part: stands in for the Unity player - its scenes hold only the root objects the game
// looks up in them (prefabs Resources/Scenes/{scene}/{root}); frames run at their real pace.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Match3Engine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public sealed class GameHost : IDisposable
{
    public const string FirstScene = "Main";

    private static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]>
    {
        [FirstScene] = new[] { "LoadMain" },
        ["GameStart"] = new[] { "StartScene" },
        ["MenuScene"] = new[] { "Analytics", "GameController", "MainBootstrapper", "UIMain" },
        ["GardenScene"] = new[] { "Locations", "MainCamera", "Characters" },
    };

    private static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
    {
        ["MainCamera"] = "MainCamera",
        ["Characters"] = "CharTag",
    };

    private readonly LocalGameServer _server;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private int _frame;

    /// <summary>Seconds the garden is watched once the game has started, before the user's input.</summary>
    public const float StartSettle = 3f;

    /// <summary>Frames run after each command of the user's.</summary>
    public const float TapPause = 0.5f;

    /// <summary>Frames wait for real time to pass (off in tests, where only the server's answers need it).</summary>
    public bool Paced { get; set; } = true;

    /// <summary>The server stand-in on this machine, whose data a test may set.</summary>
    public LocalGameServer Server => _server;

    /// <summary>The game called Application.Quit: the player has stopped.</summary>
    public bool HasQuit { get; private set; }

    /// <summary>The notifications the device is to show (their time, title and text), as the game has scheduled them.</summary>
    public List<string> Notifications { get; } = new List<string>();

    /// <summary>The install referrer the store gives the device (set before a start).</summary>
    public static string InstallReferrer { get; set; } = "";

    private GameHost()
    {
        // The game's scripts, loaded as the player loads them before the first scene.
        Assembly.Load("Game");
        _server = new LocalGameServer();
        SceneManager.OnSceneBuilding += Build;
        AndroidJavaObject.OnCall += AcceptNativeDialog;
        AndroidJavaObject.OnCall += ShowNotification;
        AndroidJavaObject.Answer = (className, name, args) => name == "getReferrer" ? InstallReferrer : null;
        Application.quitting += () => HasQuit = true;
        SceneManager.LoadScene(FirstScene);
    }

    public static GameHost Start() => new GameHost();

    /// <summary>One frame of EngineLoop.DefaultStep, once that much real time has passed.</summary>
    public void Frame()
    {
        int wait = (int)(++_frame * EngineLoop.DefaultStep * 1000 - _clock.ElapsedMilliseconds);
        if (Paced && wait > 0)
        {
            Thread.Sleep(wait);
        }
        EngineLoop.Step(EngineLoop.DefaultStep);
    }

    /// <summary>One command of the user's input, as the Player reads it from standard input.</summary>
    public void Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            Run(words);
        }
        catch (Exception e)
        {
            // As in the player, an exception in a script's handler is logged and the game goes on.
            UnityEngine.Debug.LogException(e);
        }
        Wait(TapPause);
    }

    private void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(string.Join(" ", words.Skip(1)));
                break;
            case "drag":
                int[] slots = words.Skip(1).Select(int.Parse).ToArray();
                Drag(slots[0], slots[1], slots[2], slots[3]);
                break;
            case "back":
                Back();
                break;
            case "type":
                Type(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "pick":
                Pick(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "look":
                Console.WriteLine(Look());
                break;
            default:
                Console.WriteLine("Player: unknown command " + words[0]);
                break;
        }
    }

    /// <summary>A touch on the active, interactable Button or Toggle of that name ("Name" or "Parent/Name"); the one drawn last wins.
    /// Else on a scene object with a collider that takes touches, named so or inside one named so: down, up and click.</summary>
    public void Tap(string name)
    {
        List<Selectable> tappable = Tappable().ToList();
        Selectable target = tappable.LastOrDefault(s => PathOf(s.transform).EndsWith("/" + name));
        // Of copies side by side under one parent, the last sibling is drawn last.
        target = tappable.Where(s => target != null && s.transform.parent == target.transform.parent && s.name == target.name)
            .OrderBy(s => s.transform.GetSiblingIndex()).LastOrDefault() ?? target;
        if (target == null)
        {
            GameObject piece = Touchable().LastOrDefault(g => (PathOf(g.transform) + "/").Contains("/" + name + "/"));
            if (piece != null)
            {
                var press = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
                foreach (IPointerDownHandler h in piece.GetComponents<IPointerDownHandler>()) h.OnPointerDown(press);
                foreach (IPointerUpHandler h in piece.GetComponents<IPointerUpHandler>()) h.OnPointerUp(press);
                foreach (IPointerClickHandler h in piece.GetComponents<IPointerClickHandler>()) h.OnPointerClick(press);
                return;
            }
            Console.WriteLine("Player: nothing to tap named " + name);
            return;
        }
        var touch = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        ((IPointerClickHandler)target).OnPointerClick(touch);
    }

    /// <summary>The device's keyboard: TEXT typed into the active InputField or TMP_InputField of that name ("Name" or
    /// "Parent/Name"), else the one beside a label that reads so, in place of what it held; an InputField raises its
    /// value-changed event.</summary>
    public void Type(string name, string text)
    {
        List<Selectable> fields = Typeable().ToList();
        Selectable field = fields.LastOrDefault(s => PathOf(s.transform).EndsWith("/" + name))
            ?? fields.LastOrDefault(s => s.transform.parent != null && s.transform.parent.GetComponentsInChildren<Text>().Any(t => t.text == name));
        if (field is InputField input)
        {
            input.text = text;
        }
        else if (field is TMP_InputField tmpInput)
        {
            tmpInput.text = text;
        }
        else
        {
            Console.WriteLine("Player: no text field named " + name);
        }
    }

    /// <summary>A touch on an option of the active Dropdown or TMP_Dropdown of that name ("Name" or "Parent/Name"), the one whose
    /// text is OPTION, or on the active Slider of that name at the value OPTION; the control raises its value-changed event.</summary>
    public void Pick(string name, string option)
    {
        Selectable control = Pickable().LastOrDefault(s => PathOf(s.transform).EndsWith("/" + name));
        int index = control == null ? -1 : OptionsOf(control).IndexOf(option);
        if (control == null)
        {
            Console.WriteLine("Player: nothing to pick named " + name);
        }
        else if (control is Slider slider && float.TryParse(option, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            slider.value = value;
        }
        else if (index < 0)
        {
            Console.WriteLine("Player: no option " + option + " in " + name);
        }
        else if (control is Dropdown dropdown)
        {
            dropdown.value = index;
        }
        else if (control is TMP_Dropdown tmpDropdown)
        {
            tmpDropdown.value = index;
        }
    }

    /// <summary>On the match-3 board: the press on slot (x, y), the move to (toX, toY) and the release, a frame each.
    /// With no board shown: a finger (the mouse) on the screen from pixel (x, y) to (toX, toY), over ten frames.</summary>
    public void Drag(int x, int y, int toX, int toY)
    {
        FieldAssistant field = FieldAssistant.HasInstance ? FieldAssistant.Instance : null;
        if (field == null || field.field == null)
        {
            for (int i = 0; i <= 10; i++)
            {
                Input.mousePosition = Vector3.Lerp(new Vector3(x, y), new Vector3(toX, toY), i / 10f);
                Input.SetMouseButton(0, true);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
            return;
        }
        if (field.GetSlot(x, y) == null || field.GetSlot(toX, toY) == null)
        {
            Console.WriteLine("Player: no board to drag on");
            return;
        }
        Camera camera = ControlAssistant.Instance.controlCamera ? ControlAssistant.Instance.controlCamera : Camera.main;
        Input.mousePosition = camera.WorldToScreenPoint(field.GetSlot(x, y).transform.position);
        Input.SetMouseButton(0, true);
        Frame();
        Input.mousePosition = camera.WorldToScreenPoint(field.GetSlot(toX, toY).transform.position);
        Frame();
        Input.SetMouseButton(0, false);
        Frame();
    }

    /// <summary>The device's back key, pressed for a frame.</summary>
    public void Back()
    {
        Input.SetKey(KeyCode.Escape, true);
        Frame();
        Input.SetKey(KeyCode.Escape, false);
        Frame();
    }

    /// <summary>Frames at their pace for that many seconds.</summary>
    public void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += EngineLoop.DefaultStep)
        {
            Frame();
        }
    }

    /// <summary>What can be tapped, typed into or picked (with the options or value) now, and the texts on screen.</summary>
    public string Look()
    {
        var screen = new StringBuilder("tap:");
        foreach (string name in Tappable().Select(s => s.name.Replace("(Clone)", "")).Distinct())
        {
            screen.Append(" [" + name + "]");
        }
        screen.Append("\ntype:");
        foreach (Selectable field in Typeable())
        {
            screen.Append(" [" + field.name.Replace("(Clone)", "") + "]");
        }
        screen.Append("\npick:");
        foreach (Selectable control in Pickable())
        {
            List<string> options = OptionsOf(control);
            string value = ValueOf(control, options);
            screen.Append(" [" + control.name.Replace("(Clone)", "") + (value.Length > 0 ? " = " + value : "") + (options.Count > 0 ? ": " + string.Join("|", options) : "") + "]");
        }
        screen.Append("\nscene:");
        foreach (string name in Touchable().Select(g => g.transform.parent != null ? g.transform.parent.name : g.name).Distinct())
        {
            screen.Append(" [" + name + "]");
        }
        screen.Append("\ntexts:");
        IEnumerable<string> texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => t.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text));
        foreach (string text in texts.Where(t => !string.IsNullOrWhiteSpace(t)))
        {
            screen.Append(" \"" + text + "\"");
        }
        return screen.ToString();
    }

    private static IEnumerable<Selectable> Tappable() =>
        UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => (s is Button || s is Toggle) && s.IsActive() && s.IsInteractable());

    private static IEnumerable<Selectable> Typeable() =>
        UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => (s is InputField || s is TMP_InputField) && s.IsActive());

    private static IEnumerable<Selectable> Pickable() =>
        UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => (s is Dropdown || s is TMP_Dropdown || s is Slider) && s.IsActive() && s.IsInteractable());

    private static List<string> OptionsOf(Selectable control) => control switch
    {
        Dropdown dropdown => dropdown.options.Select(o => o.text).ToList(),
        TMP_Dropdown tmpDropdown => tmpDropdown.options.Select(o => o.text).ToList(),
        _ => new List<string>(),
    };

    private static string ValueOf(Selectable control, List<string> options) => control switch
    {
        Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
        Dropdown dropdown when dropdown.value < options.Count => options[dropdown.value],
        TMP_Dropdown tmpDropdown when tmpDropdown.value < options.Count => options[tmpDropdown.value],
        _ => "",
    };

    private static IEnumerable<GameObject> Touchable() =>
        UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.activeInHierarchy && c.GetComponent<IPointerClickHandler>() != null).Select(c => c.gameObject);

    // A copy made by Instantiate answers to its original's name.
    private static string PathOf(Transform t) => t == null ? "" : PathOf(t.parent) + "/" + t.name.Replace("(Clone)", "");

    private static void Build(Scene scene)
    {
        if (!Roots.TryGetValue(scene.name, out string[] roots))
        {
            return;
        }
        Console.WriteLine("Player: scene " + scene.name + " at " + Time.time.ToString("0.00") + " s");
        foreach (string root in roots)
        {
            GameObject prefab = Resources.Load<GameObject>("Scenes/" + scene.name + "/" + root);
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.name = prefab.name;
            if (Tags.TryGetValue(root, out string tag))
            {
                go.tag = tag;
            }
        }
    }

    // The device's user accepts a native dialog the game shows: its first button.
    private static void AcceptNativeDialog(string className, string methodName, object[] args)
    {
        if (methodName == "showDialog")
        {
            foreach (AndroidJavaProxy callback in args.OfType<AndroidJavaProxy>())
            {
                callback.Invoke("onFirstButtonClick", new object[0]);
            }
        }
    }

    // The device shows each notification the game schedules at its time, until the game cancels them.
    private void ShowNotification(string className, string methodName, object[] args)
    {
        if (methodName == "scheduleNotification")
        {
            string time = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(args[3])).LocalDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            Notifications.Add(time + " " + args[1] + ": " + args[2]);
            Console.WriteLine("Player: the device will show at " + Notifications[Notifications.Count - 1]);
        }
        else if (methodName == "cancelAllNotifications")
        {
            Notifications.Clear();
        }
    }

    public void Dispose()
    {
        AndroidJavaObject.OnCall -= AcceptNativeDialog;
        AndroidJavaObject.OnCall -= ShowNotification;
        AndroidJavaObject.Answer = null;
        SceneManager.OnSceneBuilding -= Build;
        _server.Dispose();
    }
}
