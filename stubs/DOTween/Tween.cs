// Stand-in for DOTween: tweens that advance on the engine stand-in's frames (namespace DG.Tweening).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public sealed class Tweener
    {
        internal Component target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal double elapsed;
        internal bool started;
        internal bool paused;
        internal readonly int bornFrame = Engine.frameCount;
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType = LoopType.Restart)
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.kill(target, complete);
        }

        public static int DORewind(this Component target)
        {
            return TweenManager.rewind(target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0f, endValue));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector3(endValue, 0f));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.to(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector3(0f, endValue));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return TweenManager.fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.fade(target, endValue, duration);
        }
    }
}

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        // 从第一次更新时的值线性变到终值
        internal static Tweener to(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Tweener t = new Tweener();
            Vector3 start = Vector3.zero;
            t.target = target;
            t.duration = duration;
            t.begin = () => start = get();
            // Progress is applied linearly here, unlike DOTween, whose default ease is OutQuad
            // unless SetEase is called.
            t.apply = p => set(start + (end - start) * p);
            tweens.Add(t);
            return t;
        }

        internal static Tweener fade(Graphic target, float endValue, float duration)
        {
            return to(target, duration, () => new Vector3(target.color.a, 0f), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0f));
        }

        internal static void update(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.bornFrame >= Engine.frameCount || !tweens.Contains(t) || t.paused)
                {
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.begin();
                }
                t.elapsed += dt;
                if (t.loops >= 0 && t.elapsed + 1e-5 >= (double)t.duration * t.loops)
                {
                    tweens.Remove(t);
                    complete(t);
                }
                else
                {
                    int n = (int)(t.elapsed / t.duration);
                    float p = (float)(t.elapsed / t.duration - n);
                    t.apply(t.loopType == LoopType.Yoyo && n % 2 == 1 ? 1f - p : p);
                }
            }
        }

        private static void complete(Tweener t)
        {
            t.apply(t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? 0f : 1f);
            if (t.onComplete != null)
            {
                t.onComplete();
            }
        }

        internal static int kill(Component target, bool completeIt)
        {
            int count = 0;
            foreach (Tweener t in tweens.ToArray())
            {
                // This also matches tweens whose target is the component's transform, unlike
                // DOTween, which kills only tweens whose target is this exact object.
                if (t.target == target || t.target == target.transform)
                {
                    tweens.Remove(t);
                    count++;
                    if (completeIt)
                    {
                        if (!t.started)
                        {
                            t.begin();
                        }
                        complete(t);
                    }
                }
            }
            return count;
        }

        // 回到起点并停住
        internal static int rewind(Component target)
        {
            int count = 0;
            foreach (Tweener t in tweens)
            {
                if (t.target == target || t.target == target.transform)
                {
                    if (t.started)
                    {
                        t.apply(0f);
                    }
                    t.elapsed = 0;
                    t.paused = true;
                    count++;
                }
            }
            return count;
        }

        internal static void clear()
        {
            tweens.Clear();
        }
    }
}
