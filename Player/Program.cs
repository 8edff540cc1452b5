// The start: builds the main scene (the root GameView) and plays the engine's part, reading commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Object pressed by the last "down" command; "up" releases it and then clears it, so an "up"
    /// with no earlier "down" passes null to Engine.Release.
    /// </summary>
    static GameObject downGo;

    public static void Main(string[] args)
    {
        // Arguments are read as flag and value pairs; the i + 1 bound drops a trailing flag that
        // has no value, and an unknown flag is skipped together with its value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                Engine.dataPath = args[i + 1];
            }
            else if (args[i] == "--platform")
            {
                // Enum.Parse throws on a name that is not a RuntimePlatform member, and this loop
                // runs outside the command try block, so the exception is not caught here.
                Engine.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
            }
        }
        // The GameView object is created before the first Engine.Frame, so that frame runs with
        // the root view in place.
        new GameObject("GameView").AddComponent<GameView>();
        Engine.Frame();
        string line;
        // Reading stops at end of input or once a "quit" command has set Engine.quitRequested.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries collapses repeated spaces; blank lines and lines starting with #
            // are skipped.
            string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#"))
            {
                continue;
            }
            try
            {
                run(p);
            }
            catch (Exception e)
            {
                // Reflection wraps errors, so the inner exception's message is printed when there
                // is one; a failing command never ends the loop.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void run(string[] p)
    {
        // Commands that change state break out to the "ok" echo. show, pos, quit and unknown
        // commands return early and print their own output, or nothing in the case of quit.
        switch (p[0])
        {
            // wait only advances time and mouse only moves the pointer; every other input command
            // is followed by Engine.Frame.
            case "wait":
                Engine.Tick(num(p[1]));
                break;
            case "click":
                Engine.Click(find(p[1]));
                Engine.Frame();
                break;
            case "hold":
                // Presses, lets the given seconds pass, then releases on the same object; for
                // example "hold Panel/Button 2" keeps the press for 2 seconds.
                GameObject go = find(p[1]);
                Engine.PointerDown(go);
                Engine.Tick(num(p[2]));
                Engine.PointerUp(go);
                Engine.Frame();
                break;
            case "down":
                downGo = find(p[1]);
                Engine.PointerDown(downGo);
                Engine.Frame();
                break;
            case "up":
                Engine.Release(downGo);
                downGo = null;
                Engine.Frame();
                break;
            case "touch":
                // Every word after "touch" is parsed as a float, so "touch 100 200" passes {100,
                // 200}.
                Engine.SetTouches(p.Skip(1).Select(num).ToArray());
                Engine.Frame();
                break;
            case "send":
                send(find(p[1]), p[2], p.Skip(3).ToArray());
                Engine.Frame();
                break;
            case "key":
                Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
                Engine.Frame();
                break;
            case "mouse":
                Engine.SetMouse(num(p[1]), num(p[2]));
                break;
            case "pause":
            case "resume":
                Engine.Pause(p[0] == "pause");
                Engine.Frame();
                break;
            case "show":
                // An optional second word is passed on as a filter; with no second word,
                // Engine.Show gets null.
                Console.Write(Engine.Show(p.Length > 1 ? p[1] : null));
                return;
            case "pos":
                Transform t = find(p[1]).transform;
                Console.WriteLine(p[1] + " position " + t.position + " scale " + t.localScale);
                return;
            case "quit":
                Engine.quitRequested = true;
                return;
            default:
                Console.WriteLine("unknown command: " + p[0]);
                return;
        }
        Console.WriteLine("ok: " + string.Join(" ", p));
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the system locale is.
    /// </summary>
    static float num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Inactive objects count as missing, so commands cannot act on hidden objects.
    /// </summary>
    static GameObject find(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null || !go.activeInHierarchy)
        {
            throw new Exception("no active object at " + path);
        }
        return go;
    }

    /** 调用组件的公有方法，如同在编辑器中绑定的事件 */
    static void send(GameObject go, string method, string[] args)
    {
        // The first component, in GetComponents order, that has a public method with this name and
        // the same parameter count is used. Each word is converted with Convert.ChangeType, so
        // parameters must be of convertible types; for example "send Shop buy 3" calls buy(int)
        // with 3.
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] vals = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    vals[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                }
                m.Invoke(c, vals);
                return;
            }
        }
        throw new Exception("no method " + method + " on " + go.name);
    }
}
