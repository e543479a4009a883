// Stand-in for DOTween (DG.Tweening): the tweens the game starts (Transform.DOMoveY, DOLocalPath) with SetEase and
// OnComplete, run on the engine stand-in's frame loop (Engine.OnFrame, Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutCirc }

    public delegate void TweenCallback();

    /// <summary>A running tween: the start value is taken on its first frame, then each frame advances the time by
    /// Time.deltaTime, eases it and applies the value; at the end it runs OnComplete. A destroyed target kills it.</summary>
    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Tween() { Engine.OnFrame += Step; }

        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal TweenCallback onComplete;
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            running.Add(this);
        }

        static void Step()
        {
            foreach (var t in running.ToArray())
            {
                if (t.target == null) { running.Remove(t); continue; }
                try
                {
                    t.apply ??= t.begin();
                    t.elapsed += Time.deltaTime;
                    float p = t.duration <= 0 ? 1 : Math.Min(1f, t.elapsed / t.duration);
                    t.apply(EaseManager.Evaluate(t.ease, p));
                    if (p < 1) continue;
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e) { running.Remove(t); Debug.LogError(e); }
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position's y to endValue; x and z stay as they are.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float y0 = target.position.y;
                return e => { var p = target.position; p.y = y0 + (endValue - y0) * e; target.position = p; };
            });
        }

        /// <summary>Moves the local position from where it is through the points in turn, at an even speed along the
        /// straight segments.</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration)
        {
            return new TweenerCore<Vector3, Vector3[], PathOptions>(target, duration, () =>
            {
                var pts = new List<Vector3> { target.localPosition };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return e =>
                {
                    float d = e * len[len.Length - 1];
                    int i = 1;
                    while (i < pts.Count - 1 && len[i] < d) i++;
                    float seg = len[i] - len[i - 1];
                    target.localPosition = seg <= 0 ? pts[i] : Vector3.Lerp(pts[i - 1], pts[i], (d - len[i - 1]) / seg);
                };
            });
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The typed tween the shortcuts return (T1 the value, T2 the end value, TPlugOptions the plugin's options).</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased progress for a time fraction t in 0..1.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return t * (2 - t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                default: return t;
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct PathOptions { }
}
