// Stand-in for Unity's engine: Resources and its assets (text, blank sprites and sounds, prefab templates), sprite renderer, audio.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)load(path, typeof(T));
        }

        // 预制体：不在场景里的模板物体，以路径最后一段命名
        public static Object Load(string path)
        {
            return load(path, typeof(GameObject));
        }

        private static Object load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset))
            {
                return asset;
            }
            if (type == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                file = File.Exists(file + ".json") ? file + ".json" : file + ".txt";
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = new TextAsset(File.ReadAllText(file));
            }
            else
            {
                // Any non-text type gets a blank instance for any path, cached per type and path,
                // so a misspelt path never gives null here, unlike Unity's Resources.Load.
                asset = type == typeof(GameObject) ? new GameObject("", false) : (Object)Activator.CreateInstance(type, true);
            }
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            cache[key] = asset;
            return asset;
        }

        internal static void clear()
        {
            cache.Clear();
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts 30 s here, whatever was loaded; Unity reports the clip's real length.
        /// </summary>
        public float length { get; } = 30f;
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;

        internal override string shown()
        {
            return sprite == null ? null : " [" + sprite.name + "]";
        }
    }

    // 按帧时钟播放：声音在 clip.length 秒后停止
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        private double playStart = -1;

        public bool isPlaying
        {
            get { return playStart >= 0 && clip != null && Engine.clock - playStart < clip.length; }
        }

        public void Play()
        {
            playStart = Engine.clock;
        }

        public void Stop()
        {
            playStart = -1;
        }
    }
}
