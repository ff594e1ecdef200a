// Stand-in for the tweening asset: tweens that advance every frame, driven by a hidden runner
// object, and really rotate or move the transform they drive. Only the calls the game and the
// waypoint stand-in make: DORotate, DOPath, SetEase, SetLoops, IsPlaying, Duration, fullPosition,
// Play, Pause, Kill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { LocalAxisAdd }
    public enum Ease { Linear }
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// A tween over `duration` seconds of scaled time, repeated `loops` times (-1 = forever).
    /// fullPosition is the time elapsed including finished loops; setting it jumps there.
    /// </summary>
    public abstract class Tween
    {
        internal Transform target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool playing = true, killed;
        int completedLoops;
        float elapsed; // time inside the current loop

        public bool IsPlaying() { return playing && !killed; }
        bool IsComplete() { return loops >= 0 && completedLoops >= loops - 1 && elapsed >= duration; }

        public float Duration()
        {
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float fullPosition
        {
            get { return completedLoops * duration + elapsed; }
            set { Goto(value); }
        }

        public void Play() { if (!killed && !IsComplete()) playing = true; }
        public void Pause() { playing = false; }

        public void Kill()
        {
            killed = true;
            playing = false;
        }

        void Goto(float to)
        {
            if (killed) return;
            if (to < 0) to = 0;
            if (duration <= 0 || (loops >= 0 && to >= Duration()))
            {
                completedLoops = Math.Max(loops - 1, 0);
                elapsed = duration;
            }
            else
            {
                completedLoops = (int)(to / duration);
                elapsed = to - completedLoops * duration;
            }
            Render();
            if (IsComplete()) playing = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!IsPlaying()) return;
            elapsed += deltaTime;
            while (duration > 0 && elapsed >= duration && (loops < 0 || completedLoops < loops - 1))
            {
                elapsed -= duration;
                completedLoops++;
            }
            if (duration <= 0 || (loops >= 0 && elapsed >= duration))
            {
                Goto(Duration());
                return;
            }
            Render();
        }

        void Render()
        {
            float t = duration > 0 ? elapsed / duration : 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            if (loopType == LoopType.Incremental) t += completedLoops;
            Apply(t);
        }

        /// <summary>Puts the target where the tween is: value 0..1 along one loop (linear ease),
        /// plus one for each loop done when the loops are incremental.</summary>
        protected abstract void Apply(float value);

        /// <summary>The rotation that looks along a direction (yaw about Y, then pitch).</summary>
        internal static Quaternion LookAlong(Vector3 d)
        {
            double yaw = Math.Atan2(d.x, d.z) * 180.0 / Math.PI;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180.0 / Math.PI;
            return Quaternion.Euler((float)pitch, (float)yaw, 0f);
        }
    }

    public abstract class Tweener : Tween { }

    sealed class RotateTweener : Tweener
    {
        Quaternion startLocal;
        Vector3 end;

        internal RotateTweener(Transform target, Vector3 end)
        {
            this.target = target;
            this.end = end;
            startLocal = target.localRotation;
        }

        protected override void Apply(float v)
        {
            target.localRotation = startLocal * Quaternion.Euler(end * v);
        }
    }

    /// <summary>Moves along straight segments between world points at an even pace, facing
    /// along the path.</summary>
    sealed class PathTweener : Tweener
    {
        readonly Vector3[] points;
        readonly float[] distances; // distance from the first point to each point

        internal PathTweener(Transform target, Vector3[] path)
        {
            this.target = target;
            points = (Vector3[])path.Clone();
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                distances[i] = distances[i - 1] + (points[i] - points[i - 1]).magnitude;
        }

        protected override void Apply(float v)
        {
            if (points.Length == 0) return;
            float at = v * distances[points.Length - 1];
            int i = 0;
            while (i < points.Length - 2 && distances[i + 1] < at) i++;
            if (points.Length == 1) { target.position = points[0]; return; }
            Vector3 a = points[i], b = points[i + 1];
            float length = distances[i + 1] - distances[i];
            float f = length > 0 ? Mathf.Clamp01((at - distances[i]) / length) : 1f;
            target.position = a + (b - a) * f;
            if (length > 0) target.rotation = LookAlong(b - a);
        }
    }

    /// <summary>
    /// Hidden object that advances every live tween once a frame by Time.deltaTime. Made on
    /// demand and kept across scene loads; made again (with a fresh list) if it was destroyed.
    /// Tweens whose target is destroyed are dropped.
    /// </summary>
    public sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (current == null)
            {
                tweens.Clear();
                GameObject runner = new GameObject("[Tweens]");
                DontDestroyOnLoad(runner);
                current = runner.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        void Update()
        {
            if (current != this) return;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.target == null)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                    continue;
                }
                tween.Advance(Time.deltaTime);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Rotates by `endValue` degrees about the local axes (LocalAxisAdd, the only
        /// mode) over `duration` seconds.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return Start(new RotateTweener(target, endValue), duration);
        }

        /// <summary>Moves through the world points of `path` over `duration` seconds, turning to
        /// face along the path.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration)
        {
            return Start(new PathTweener(target, path), duration);
        }

        static Tweener Start(Tweener tween, float duration)
        {
            tween.duration = Math.Max(duration, 0f);
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Linear, the only ease, is how every tween moves.</summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
