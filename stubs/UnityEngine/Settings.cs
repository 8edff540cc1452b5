// Stand-in for Unity's engine: time, screen, camera, input, application settings and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always 1/60 s here; Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return 1f / Engine.FrameRate; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920 here; Unity reports the actual display or window.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath { get { return System.IO.Directory.CreateDirectory(Engine.dataPath).FullName; } }
        public static RuntimePlatform platform { get { return Engine.platform; } }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public sealed class Camera : Behaviour
    {
        private static Camera mainCamera;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Unity gives null without a camera tagged MainCamera; here one is made on first
                // use and kept until Engine.Reset.
                if (mainCamera == null)
                {
                    mainCamera = new GameObject("Main Camera", false).AddComponent<Camera>();
                }
                return mainCamera;
            }
        }

        internal static void reset()
        {
            mainCamera = null;
        }

        // 屏幕像素 -> 世界坐标（正交相机，屏幕中心对准相机位置）
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysNow.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
