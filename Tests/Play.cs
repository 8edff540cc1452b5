/*
 * Sets up the game the way a player would, with a new save directory for each test. reset clears
 * static state by reflection, then start adds GameView to a root object and runs one frame. find,
 * click and text address scene objects by slash path. The assembly attribute turns off parallel
 * tests, since every test shares this static state.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/** 测试用：像 Player 一样搭起场景，每个测试一个新的存档目录 */
public static class Play
{
    public static string newDir()
    {
        // A GUID in the name gives each test its own directory, so saves from different tests
        // never mix.
        string dir = Path.Combine(Path.GetTempPath(), "forest-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /** 清空引擎与游戏的静态状态，如同重新启动程序 */
    public static void reset(string dir)
    {
        Engine.Reset();
        foreach (Assembly asm in new[] { typeof(GameView).Assembly, typeof(Engine).Assembly })
        {
            foreach (Type t in asm.GetTypes())
            {
                // Types from the game assembly are always processed; types from the engine
                // assembly only when their namespace starts with one of the two prefixes. Open
                // generic definitions are skipped because their static fields can't be read.
                if (t.Assembly != typeof(GameView).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("ByteDance") && !t.Namespace.StartsWith("TapTap")) || t.IsGenericTypeDefinition)
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only reference-type fields that can be assigned are reset; constants,
                    // readonly fields, value types, strings and fields whose names contain '<'
                    // keep their values.
                    if (f.IsLiteral || f.IsInitOnly || f.FieldType.IsValueType || f.FieldType == typeof(string) || f.Name.Contains("<"))
                    {
                        continue;
                    }
                    object v = f.GetValue(null);
                    // Dictionaries and lists are cleared in place, so anything holding the same
                    // instance sees it empty. Arrays are left as they are, and any other reference
                    // is set to null.
                    if (v is IDictionary)
                    {
                        ((IDictionary)v).Clear();
                    }
                    else if (v is IList && !f.FieldType.IsArray)
                    {
                        ((IList)v).Clear();
                    }
                    else if (!f.FieldType.IsArray)
                    {
                        f.SetValue(null, null);
                    }
                }
            }
        }
        Engine.dataPath = dir;
        // A fixed seed of 7 makes random task targets repeat the same way on every run.
        UnityEngine.Random.InitState(7);
    }

    /** 启动游戏：根物体 GameView 带 GameView 组件 */
    public static GameView start(string dir)
    {
        reset(dir);
        GameView view = new GameObject("GameView").AddComponent<GameView>();
        // One frame runs GameView's startup, so the scene is built before the test reads it.
        Engine.Frame();
        return view;
    }

    public static GameObject find(string path)
    {
        GameObject go = Engine.Find(path);
        // Throws on an inactive object as well as a missing one, so clicking a hidden button fails
        // the test instead of being ignored.
        if (go == null || !go.activeInHierarchy)
        {
            throw new Exception("no active object at " + path);
        }
        return go;
    }

    public static void click(string path)
    {
        Engine.Click(find(path));
        // One frame after the click lets handlers and UI updates apply before the test reads
        // anything.
        Engine.Frame();
    }

    public static string text(string path)
    {
        // Assumes the object exists and has a Text component; otherwise this throws.
        return Engine.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
