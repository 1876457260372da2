// The start program: does Unity's part for the game (scenes, prefabs, frames) and hands it a player's commands, one a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// 8 equal steps with 5 frames after each: a drag runs 40 frames, plus one after the press and
    /// one after release.
    /// </summary>
    private const int DragSteps = 8, FramesPerStep = 5;
    /// <summary>
    /// While set, a wait only moves the clock and runs no frames.
    /// </summary>
    private static bool paused;

    public static int Main()
    {
        Run(Console.In);
        return 0;
    }

    /// <summary>Starts the game at scene 0, runs the commands until quit or the end of input, then quits.</summary>
    public static void Run(TextReader input)
    {
        Start();
        string line;
        while (!Engine.HasQuit && (line = input.ReadLine()) != null) Command(line);
        Engine.Quit();
    }

    public static void Start()
    {
        paused = false;
        Scenes.Register();
        Engine.Boot();
    }

    public static void Command(string line)
    {
        // Runs of spaces count as one; a blank line is ignored.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            // Invariant culture, so "0.5" parses in any locale; a bad number or an extra word
            // falls to the unknown-command branch.
            case "wait" when w.Length == 2 && double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double s):
                if (paused) Engine.AdvanceClock(s);
                else Engine.Run(s);
                Console.WriteLine(paused ? "clock moved " + w[1] + " s" : "waited " + w[1] + " s");
                break;
            case "tap" when w.Length == 2:
                Tap(w[1]);
                break;
            case "drag" when w.Length == 3:
                Drag(w[1], w[2]);
                break;
            case "key" when w.Length == 2 && w[1] == "escape":
                Engine.KeyDownThisFrame = KeyCode.Escape;
                Engine.Frame();
                Console.WriteLine("key escape");
                break;
            case "pause":
                paused = true;
                Engine.Pause(true);
                Console.WriteLine("paused");
                break;
            case "resume":
                paused = false;
                Engine.Pause(false);
                Console.WriteLine("resumed");
                break;
            case "screen":
                foreach (GameObject root in Engine.SceneRoots()) List(root, root.name);
                break;
            case "quit":
                Engine.Quit();
                Console.WriteLine("quit");
                break;
            default:
                Console.WriteLine("error: unknown command: " + line);
                break;
        }
    }

    private static void Tap(string name)
    {
        GameObject hit = Hit(name);
        if (hit == null) return;
        // Taken before any handler runs, since a handler may rename, move or destroy the object.
        string said = "tap " + Path(hit);
        PointerEventData e = Press(hit);
        // Up and click follow the press with no frame between.
        Send<IPointerUpHandler>(hit, h => h.OnPointerUp(e));
        Send<IPointerClickHandler>(hit, h => h.OnPointerClick(e));
        Engine.Frame();
        Console.WriteLine(said);
    }

    /// <summary>Press, begin drag, move in steps (frames between) to the target's point as it is then, end drag, release.</summary>
    private static void Drag(string name, string targetName)
    {
        // A missing target is reported before anything is pressed.
        GameObject to = Find(targetName);
        if (to == null)
        {
            Console.WriteLine("error: no object " + targetName);
            return;
        }
        GameObject go = Hit(name);
        if (go == null) return;
        string said = "drag " + Path(go) + " to " + Path(to);
        PointerEventData e = Press(go);
        Engine.Frame();
        e.dragging = true;
        Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
        Vector2 start = e.position;
        for (int i = 1; i <= DragSteps; i++)
        {
            // The target is read again each step, so a moving target is followed, and it is
            // clamped to the screen. From (100,100) to (900,500), step 1 reaches (200,150).
            Vector2 p = start + (OnScreen(ScreenPoint(to)) - start) * ((float)i / DragSteps);
            e.delta = p - e.position;
            e.position = p;
            Input.mousePosition = p;
            Send<IDragHandler>(go, h => h.OnDrag(e));
            for (int f = 0; f < FramesPerStep; f++) Engine.Frame();
        }
        // A drag sends no click; end drag comes before pointer up.
        Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
        Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
        Engine.Frame();
        Console.WriteLine(said);
    }

    /// <summary>The object the pointer hits: NAME or its first descendant with a handler (events go up from there);
    /// null (and a line said) if there is no handler, the pointer passes through or the object is off the screen.</summary>
    private static GameObject Hit(string name)
    {
        GameObject named = Find(name);
        if (named == null)
        {
            Console.WriteLine("error: no object " + name);
            return null;
        }
        GameObject go = Handler(named) ?? named;
        Transform up = go.transform;
        while (up != null && up.GetComponents<IEventSystemHandler>().Length == 0) up = up.parent;
        // The checks below look at the hit object itself, not at the handler found above it.
        if (up == null) Console.WriteLine("error: no pointer handler on " + Path(named));
        else if (!go.activeInHierarchy || go.GetComponent<Graphic>() is Graphic g && !g.raycastTarget || go.GetComponent<Collider2D>() is Collider2D c && !c.enabled)
        {
            Console.WriteLine(Path(go) + ": not hit (inactive, or the pointer passes through)");
        }
        else if (!Seen(ScreenPoint(go)))
        {
            Console.WriteLine(Path(go) + ": not hit (off the screen, where no finger reaches)");
        }
        else return go;
        return null;
    }

    private static GameObject Handler(GameObject go)
    {
        // The object itself counts even when inactive; inactive children are skipped, and the
        // first depth-first match wins.
        if (go.GetComponents<IEventSystemHandler>().Length > 0) return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (!child.activeInHierarchy) continue;
            GameObject found = Handler(child);
            if (found != null) return found;
        }
        return null;
    }

    private static PointerEventData Press(GameObject go)
    {
        Vector2 p = ScreenPoint(go);
        Input.mousePosition = p;
        var e = new PointerEventData(null) { position = p, pressPosition = p };
        Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
        return e;
    }

    /// <summary>As Unity's event system: the event goes up from the hit object to the first with an active, enabled handler of T,
    /// and to each such handler there; an exception is printed as Unity logs it.</summary>
    private static void Send<T>(GameObject hit, Action<T> call)
    {
        for (Transform t = hit.transform; t != null; t = t.parent)
        {
            // Gathered before any call, so a handler that disables another on the same object does
            // not stop it being called.
            var handlers = new List<T>();
            foreach (T handler in t.GetComponents<T>())
            {
                if (!(handler is Behaviour b) || b.isActiveAndEnabled) handlers.Add(handler);
            }
            foreach (T handler in handlers)
            {
                try
                {
                    call(handler);
                }
                catch (Exception ex)
                {
                    // An exception stops only that handler.
                    Console.Error.WriteLine(ex);
                }
            }
            // The first level with a handler takes the event; its parents get nothing.
            if (handlers.Count > 0) return;
        }
    }

    /// <summary>NAME or a path of names joined by '/'; each name is looked for breadth-first below the previous one (from the scene roots first), active objects first.</summary>
    public static GameObject Find(string name)
    {
        List<GameObject> from = Engine.SceneRoots();
        GameObject found = null;
        foreach (string part in name.Split('/'))
        {
            // An active match anywhere below wins over an inactive one nearer the top.
            found = Search(from, part, true) ?? Search(from, part, false);
            if (found == null) return null;
            from = new List<GameObject>();
            for (int i = 0; i < found.transform.childCount; i++) from.Add(found.transform.GetChild(i).gameObject);
        }
        return found;
    }

    private static GameObject Search(List<GameObject> from, string name, bool activeOnly)
    {
        var queue = new Queue<GameObject>(from);
        while (queue.Count > 0)
        {
            GameObject go = queue.Dequeue();
            if (activeOnly && !go.activeInHierarchy) continue;
            if (go.name == name) return go;
            for (int i = 0; i < go.transform.childCount; i++) queue.Enqueue(go.transform.GetChild(i).gameObject);
        }
        return null;
    }

    /// <summary>UI under a Canvas: world position + screen centre; world objects: through the main camera.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        Vector3 p = go.transform.position;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            // The canvas origin sits at the screen centre: on 1080×1920, (−40, 100) gives (500,
            // 1060).
            if (t.GetComponent<Canvas>() != null) return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
        }
        // Without a main camera, world x and y are used as they are.
        return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(p) : (Vector2)p;
    }

    /// <summary>A finger stays on the screen.</summary>
    private static Vector2 OnScreen(Vector2 p) => new Vector2(Mathf.Clamp(p.x, 0f, Screen.width), Mathf.Clamp(p.y, 0f, Screen.height));

    private static bool Seen(Vector2 p) => p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;

    private static void List(GameObject go, string path)
    {
        if (!go.activeInHierarchy) return;
        // Off-screen objects print nothing, but their children are still checked one by one.
        if (Seen(ScreenPoint(go)))
        {
            Text text = go.GetComponent<Text>();
            // Newlines become spaces so each object prints on one line.
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine(path + ": " + text.text.Replace("\n", " "));
            if (go.GetComponent<Doge>() != null || go.GetComponent<DogeRun>() != null || go.GetComponent<GUIBase>() != null || go.GetComponent<Rabbit>() != null || go.name == "TransformFinger"
                || go.GetComponent<SwitchStageObject>() != null || go.name == "GameObjectImageShopTips" || go.name == "GameObjectImageOfflineFullTips"
                || go.name.StartsWith("Box") && go.transform.parent != null && go.transform.parent.GetComponent<Doge>() != null)
            {
                Vector3 p = go.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} @ {1:0.00},{2:0.00}", path, p.x, p.y));
            }
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform child = go.transform.GetChild(i);
            List(child.gameObject, path + "/" + child.name);
        }
    }

    private static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }
}
