// Stand-in for the tweening asset: tweens that advance every frame, driven by a hidden runner
// object, and really rotate or move the transform they drive. Only the calls the game and the
// waypoint stand-in make: DORotate, DOPath, SetEase, SetLoops, IsPlaying, Duration, fullPosition,
// Play, Pause, Kill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// A tween over `duration` seconds of scaled time, repeated `loops` times (-1 = forever).
    /// fullPosition is the time elapsed including finished loops; setting it jumps there.
    /// </summary>
    public abstract class Tween
    {
        internal Transform target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool playing = true, killed;
        int completedLoops;
        float elapsed; // time inside the current loop

        public bool IsActive() { return !killed; }
        public bool IsPlaying() { return playing && !killed; }
        public bool IsComplete() { return loops >= 0 && completedLoops >= loops - 1 && elapsed >= duration; }

        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float fullPosition
        {
            get { return completedLoops * duration + elapsed; }
            set { Goto(value); }
        }

        public void Play() { if (!killed && !IsComplete()) playing = true; }
        public void Pause() { playing = false; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(Duration());
            killed = true;
            playing = false;
        }

        public void Goto(float to, bool andPlay = false)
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
            else if (andPlay) playing = true;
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
            Apply(Evaluate(ease, t), loopType == LoopType.Incremental ? completedLoops : 0);
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                default: return t;
            }
        }

        /// <summary>Puts the target where the tween is: value 0..1 along one loop, plus whole
        /// loops already added (incremental loops only).</summary>
        protected abstract void Apply(float value, int addedLoops);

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
        Quaternion startLocal, startWorld;
        Vector3 startEuler, end;
        RotateMode mode;

        internal RotateTweener(Transform target, Vector3 end, RotateMode mode)
        {
            this.target = target;
            this.end = end;
            this.mode = mode;
            startLocal = target.localRotation;
            startWorld = target.rotation;
            startEuler = target.eulerAngles;
        }

        protected override void Apply(float v, int addedLoops)
        {
            float amount = v + addedLoops;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    target.localRotation = startLocal * Quaternion.Euler(end * amount);
                    break;
                case RotateMode.WorldAxisAdd:
                    target.rotation = Quaternion.Euler(end * amount) * startWorld;
                    break;
                default:
                    Vector3 delta = end - startEuler;
                    if (mode == RotateMode.Fast)
                        delta = new Vector3(Shortest(delta.x), Shortest(delta.y), Shortest(delta.z));
                    target.eulerAngles = startEuler + delta * amount;
                    break;
            }
        }

        static float Shortest(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f) degrees -= 360f;
            if (degrees < -180f) degrees += 360f;
            return degrees;
        }
    }

    /// <summary>Moves along straight segments between world points at an even pace.</summary>
    sealed class PathTweener : Tweener
    {
        readonly Vector3[] points;
        readonly float[] distances; // distance from the first point to each point
        readonly bool lookAlongPath;

        internal PathTweener(Transform target, Vector3[] path, bool lookAlongPath)
        {
            this.target = target;
            this.lookAlongPath = lookAlongPath;
            points = (Vector3[])path.Clone();
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                distances[i] = distances[i - 1] + (points[i] - points[i - 1]).magnitude;
        }

        protected override void Apply(float v, int addedLoops)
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
            if (lookAlongPath && length > 0) target.rotation = LookAlong(b - a);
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
        /// <summary>Rotates to `endValue` (Fast modes) or by `endValue` degrees about the local or
        /// world axes (AxisAdd modes) over `duration` seconds.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Start(new RotateTweener(target, endValue, mode), duration);
        }

        /// <summary>Moves through the world points of `path` over `duration` seconds, turning to
        /// face along the path if `lookAlongPath`.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, bool lookAlongPath = false)
        {
            return Start(new PathTweener(target, path, lookAlongPath), duration);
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
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>-1 loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops == 0 ? 1 : loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
