/*
 * Launch points the engine's save and cache folders at one directory, optionally seeds Random,
 * registers the scenes and runs the first frame. After that, Run takes one typed line at a time
 * and dispatches on its first word. Time passes only through EngineHost: wait runs for a span, key
 * and swipe step frames themselves, and the other commands act between frames. Screen and click
 * share OnScreen and Shows, so click only reaches buttons that screen prints in brackets.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The host's commands: each turns typed text into time, touches, clicks or keys.</summary>
public static class Commands
{
    /// <summary>A fresh launch on the data folder: scene 0 is loaded by the first frame.</summary>
    public static void Launch(string dataFolder, int? seed)
    {
        Directory.CreateDirectory(dataFolder);
        // Both the save folder and a cache subfolder sit under dataFolder, so runs given different
        // folders keep separate saves.
        Application.persistentDataPath = dataFolder;
        Application.temporaryCachePath = Path.Combine(dataFolder, "cache");
        Directory.CreateDirectory(Application.temporaryCachePath);
        // Without a seed, Random keeps whatever state the engine starts with.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        // Scene builders are registered before the engine boots, so that the first frame can load
        // scene 0, which is Scenes.Splash.
        Scenes.Register();
        EngineHost.Boot();
        EngineHost.Frame();
    }

    /// <summary>Runs one command; false when the application should quit.</summary>
    public static bool Run(string line)
    {
        // The line is split into at most two parts: the command word and the rest of the line with
        // its inner spaces kept, so "tap Main Camera" passes "Main Camera" whole after Trim.
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait": EngineHost.Run(Number(arg)); break;
            case "screen": Screen(); break;
            case "click": Click(arg); break;
            case "tap": Tap(arg); break;
            case "touch": EngineHost.Touch(Number(arg)); break;
            case "release": EngineHost.Release(); break;
            case "key":
                // Enum.TryParse is case-sensitive here: "Escape" parses, while "escape" is
                // reported as no key. One frame is run right after the key.
                if (Enum.TryParse(arg, out KeyCode key)) { EngineHost.Key(key); EngineHost.Frame(); }
                else Console.WriteLine("no key " + arg);
                break;
            case "swipe": Swipe(Number(arg)); break;
            // Only the next rewarded video shown is affected, because that Show clears the flag.
            case "skipad": Heyzap.HZIncentivizedAd.CloseNextEarly(); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return true;
    }

    /// <summary>
    /// Invariant culture means "0.5" reads as one half on every system locale; text that is not a
    /// number throws FormatException out of Run.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>A UI object is on screen when it lies within the 720 x 1280 canvas.</summary>
    static bool OnScreen(GameObject g)
        => !(g.transform is RectTransform) || (Math.Abs(g.transform.position.x) <= 360 && Math.Abs(g.transform.position.y) <= 640);

    /// <summary>A button shows when active, on screen, and its image (if any) is enabled.</summary>
    static bool Shows(Button b) => b.enabled && OnScreen(b.gameObject) && (b.GetComponent<Image>()?.enabled ?? true);

    static void Screen()
    {
        foreach (var g in EngineHost.Objects.Where(OnScreen))
        {
            // Text wins over TextMesh. Objects without a RectTransform always pass OnScreen, so 3D
            // TextMesh labels are listed wherever they are.
            var text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  " + g.name + ": " + text.Replace("\n", " "));
            var button = g.GetComponent<Button>();
            if (button != null && Shows(button)) Console.WriteLine("  [" + g.name + "]");
            var image = g.GetComponent<Image>();
            // An image that belongs to a button appears only through its [name] line, not again as
            // (name).
            if (button == null && image != null && image.enabled) Console.WriteLine("  (" + g.name + ")");
        }
    }

    static void Click(string name)
    {
        // Several objects may share a name; the first one whose Button currently shows is clicked,
        // and hidden ones are skipped.
        var button = EngineHost.Objects.Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && Shows(b));
        if (button == null) Console.WriteLine("no button " + name + " on screen");
        else EngineHost.Guard(button.onClick.Invoke);
    }

    static void Tap(string name)
    {
        var target = EngineHost.Find(name);
        if (target == null) { Console.WriteLine("nothing named " + name + " on screen"); return; }
        // Each pointer-down handler on the object gets its own fresh PointerEventData, so this
        // reaches objects that have no Button component, which click cannot.
        foreach (var handler in target.GetComponents<IPointerDownHandler>())
            EngineHost.Guard(() => handler.OnPointerDown(new PointerEventData()));
    }

    /// <summary>Drags the skin selector's list: begin drag, move over a few frames, end drag.</summary>
    static void Swipe(float dx)
    {
        var selector = EngineHost.Objects.Select(g => g.GetComponent<SkinSelector>()).FirstOrDefault(s => s != null);
        if (selector == null) { Console.WriteLine("no list to swipe"); return; }
        EngineHost.Guard(selector.StartDrag);
        // dx is spread over ten frames: swipe -200 moves the list 20 per frame, 200 in all, which
        // is the spacing of the skin slots built in Scenes.
        for (int i = 0; i < 10; i++)
        {
            selector.panel.anchoredPosition = new Vector2(selector.panel.anchoredPosition.x + dx / 10f, selector.panel.anchoredPosition.y);
            EngineHost.Frame();
        }
        EngineHost.Guard(selector.EndDrag);
    }
}
