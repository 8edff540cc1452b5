// Stand-in for Unity's engine: the frame loop and scene access of the stand-in itself, used by the Player and the tests.
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening.Core;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int FrameRate = 60;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        public static string dataPath = "./save";
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static bool quitRequested;
        internal static int frameCount;
        private static readonly List<MonoBehaviour> mouseTargets = new List<MonoBehaviour>();

        internal static double clock { get { return frameCount / (double)FrameRate; } }

        public static void Reset()
        {
            roots.Clear();
            frameCount = 0;
            Input.keysNext.Clear();
            Input.keysNow.Clear();
            Input.touches.Clear();
            Input.mousePosition = Vector3.zero;
            TweenManager.clear();
            Random.InitState(Environment.TickCount);
            mouseTargets.Clear();
            Resources.clear();
            Camera.reset();
            EventSystem.current.pointerOver = null;
            dataPath = "./save";
            platform = RuntimePlatform.WindowsPlayer;
            quitRequested = false;
        }

        // 一帧：Start、Update、协程、补间、LateUpdate
        public static void Frame()
        {
            frameCount++;
            Input.keysNow.UnionWith(Input.keysNext);
            Input.keysNext.Clear();
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                collect(root, list);
            }
            list.RemoveAll(mb => mb.bornFrame >= frameCount || (mb.started && mb.updateFn == null && mb.lateFn == null && mb.routines.Count == 0));
            // 按住时每帧 OnMouseDrag，在 Update 之前，如同 Unity
            foreach (MonoBehaviour mb in mouseTargets.ToArray())
            {
                if (mb.mouseDragFn != null && mb.live())
                {
                    mb.mouseDragFn();
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.started && mb.live())
                {
                    mb.started = true;
                    if (mb.startFn != null)
                    {
                        mb.startFn();
                    }
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.updateFn != null && mb.started && mb.live())
                {
                    mb.updateFn();
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                // Coroutines here are paused, not stopped, while their object is inactive, and
                // they resume once it is active again; Unity stops every coroutine of an object
                // when that object is deactivated.
                if (mb.routines.Count > 0 && mb.gameObject.activeInHierarchy)
                {
                    mb.stepRoutines();
                }
            }
            TweenManager.update(Time.deltaTime);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.lateFn != null && mb.started && mb.live())
                {
                    mb.lateFn();
                }
            }
            Input.keysNow.Clear();
        }

        private static void collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.active)
            {
                return;
            }
            foreach (Component c in go.comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform t in go.transform.children)
            {
                collect(t.gameObject, list);
            }
        }

        public static void Tick(float seconds)
        {
            int frames = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject go = roots.Find(r => r.name == names[0]);
            for (int i = 1; i < names.Length && go != null; i++)
            {
                // 同名的物体中先取激活的那个，如同玩家看到的
                Transform t = go.transform.children.Find(c => c.name == names[i] && c.gameObject.activeSelf) ?? go.transform.child(names[i]);
                go = t == null ? null : t.gameObject;
            }
            return go;
        }

        // 按下也是 Unity 的鼠标消息：发给被按的物体或最近的定义了 OnMouseDown 的父物体（GameView 的碰撞体盖住整张地图）
        public static void PointerDown(GameObject go)
        {
            send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData()));
            mouseTargets.Clear();
            for (Transform t = go.transform; t != null && mouseTargets.Count == 0; t = t.parentTr)
            {
                foreach (Component c in t.gameObject.comps)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.mouseDownFn != null && mb.live())
                    {
                        mouseTargets.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in mouseTargets)
            {
                mb.mouseDownFn();
            }
        }

        public static void PointerUp(GameObject go)
        {
            send<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData()));
            MonoBehaviour[] targets = mouseTargets.ToArray();
            mouseTargets.Clear();
            foreach (MonoBehaviour mb in targets)
            {
                if (mb.mouseUpFn != null)
                {
                    mb.mouseUpFn();
                }
            }
        }

        public static void Click(GameObject go)
        {
            PointerDown(go);
            Release(go);
        }

        // 抬起：pointer up 再点击，如同一次轻点的后半
        public static void Release(GameObject go)
        {
            PointerUp(go);
            send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()));
        }

        // 像 Unity 的事件系统：从被点的物体往上找第一个有处理者的物体
        private static void send<T>(GameObject go, Action<T> call) where T : class
        {
            EventSystem.current.pointerOver = go;
            for (Transform t = go.transform; t != null; t = t.parentTr)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.gameObject.comps)
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && c.gameObject.activeInHierarchy && (b == null || b.enabled))
                    {
                        handlers.Add(c as T);
                    }
                }
                if (handlers.Count > 0)
                {
                    handlers.ForEach(call);
                    return;
                }
            }
        }

        public static void Key(KeyCode k)
        {
            Input.keysNext.Add(k);
        }

        public static void SetMouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        // 两根手指停在这些屏幕点上（x1 y1 x2 y2）；不给点则抬起
        public static void SetTouches(params float[] xy)
        {
            Input.touches.Clear();
            for (int i = 0; i + 1 < xy.Length; i += 2)
            {
                Touch touch = new Touch();
                touch.position = new Vector2(xy[i], xy[i + 1]);
                Input.touches.Add(touch);
            }
        }

        public static void Pause(bool p)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                collect(root, list);
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.pauseFn != null && mb.gameObject.activeInHierarchy)
                {
                    mb.pauseFn(p);
                }
            }
        }

        // 屏幕：激活的物体一行一个，按层级缩进，带 Text 的文字和 Image 的图名
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in roots)
                {
                    show(root, 0, sb);
                }
                return sb.ToString();
            }
            GameObject go = Find(path);
            if (go == null)
            {
                return null;
            }
            if (go.activeInHierarchy)
            {
                show(go, 0, sb);
            }
            return sb.ToString();
        }

        private static void show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.active)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.comps)
            {
                sb.Append(c.shown());
            }
            sb.Append('\n');
            foreach (Transform t in go.transform.children)
            {
                show(t.gameObject, depth + 1, sb);
            }
        }
    }
}
