// Stand-in for Unity's engine: behaviours, their messages (Awake, Start, Update, ...) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so switching it sends no OnEnable or OnDisable, both of
        /// which Unity sends; bind looks up neither message.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal int bornFrame;
        internal bool awoken;
        internal bool started;
        internal Action awakeFn;
        internal Action startFn;
        internal Action updateFn;
        internal Action lateFn;
        internal Action<bool> pauseFn;
        internal Action mouseDownFn;
        internal Action mouseDragFn;
        internal Action mouseUpFn;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(routine);
            routines.Add(co);
            if (!co.step())
            {
                routines.Remove(co);
            }
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(co => co.root == routine);
        }

        internal bool live()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        internal void bind()
        {
            bornFrame = Engine.frameCount;
            awakeFn = (Action)message("Awake", typeof(Action));
            startFn = (Action)message("Start", typeof(Action));
            updateFn = (Action)message("Update", typeof(Action));
            lateFn = (Action)message("LateUpdate", typeof(Action));
            pauseFn = (Action<bool>)message("OnApplicationPause", typeof(Action<bool>), typeof(bool));
            mouseDownFn = (Action)message("OnMouseDown", typeof(Action));
            mouseDragFn = (Action)message("OnMouseDrag", typeof(Action));
            mouseUpFn = (Action)message("OnMouseUp", typeof(Action));
        }

        // Unity 按名字找消息方法，不论访问级别
        private Delegate message(string n, Type type, params Type[] args)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null)
                {
                    return Delegate.CreateDelegate(type, this, m);
                }
            }
            return null;
        }

        internal void awake()
        {
            if (!awoken)
            {
                awoken = true;
                if (awakeFn != null)
                {
                    awakeFn();
                }
            }
        }

        internal void stepRoutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.startFrame < Engine.frameCount && routines.Contains(co) && !co.step())
                {
                    routines.Remove(co);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator root;
        internal readonly int startFrame = Engine.frameCount;
        private double until;

        internal Coroutine(IEnumerator routine)
        {
            root = routine;
        }

        // 走到下一个 yield；结束时返回 false
        internal bool step()
        {
            if (Engine.clock + 1e-4 < until)
            {
                return true;
            }
            if (!root.MoveNext())
            {
                return false;
            }
            // Only WaitForSeconds delays longer than a frame here. Any other yielded value,
            // including null, a nested IEnumerator or another Coroutine, just resumes next frame,
            // whereas Unity runs a yielded IEnumerator or Coroutine to its end before resuming.
            WaitForSeconds wait = root.Current as WaitForSeconds;
            if (wait != null)
            {
                until = Engine.clock + wait.seconds;
            }
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
