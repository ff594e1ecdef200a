// Stand-in for the waypoint movement asset: splineMove walks an object along the waypoints the
// scene gives it with a tween at a set speed; navMove walks a ground unit through its waypoints.
// Paths are straight segments between the points.
using UnityEngine;
using DG.Tweening;

namespace SWS
{
    /// <summary>
    /// Moves the object along `waypoints` (world positions, set by the scene) at `speed` units
    /// per second, facing along the path. StartMove places it on the first point and makes
    /// `tween`, a path tween whose Duration() is the path length divided by speed. With onStart it
    /// starts by itself; with pingPong it goes back and forth for ever.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, pingPong }

        public Vector3[] waypoints;
        public float speed = 5f;
        public bool onStart;
        public LoopType loopType = LoopType.none;

        [HideInInspector]
        public Tweener tween;

        float resumeIn; // seconds until a timed pause ends; 0 while not in one

        void Start()
        {
            if (onStart) StartMove();
        }

        public void StartMove()
        {
            Stop();
            if (waypoints == null || waypoints.Length == 0)
            {
                Debug.Log(name + ": splineMove has no waypoints");
                return;
            }
            float length = 0f;
            for (int i = 1; i < waypoints.Length; i++)
                length += (waypoints[i] - waypoints[i - 1]).magnitude;

            transform.position = waypoints[0];
            tween = transform.DOPath(waypoints, speed > 0f ? length / speed : 0f).SetEase(Ease.Linear);
            if (loopType == LoopType.pingPong) tween.SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }

        /// <summary>Pauses the movement for `seconds`, or until Resume when 0.</summary>
        public void Pause(float seconds = 0f)
        {
            if (tween == null) return;
            tween.Pause();
            resumeIn = seconds > 0f ? seconds : 0f;
        }

        public void Resume()
        {
            resumeIn = 0f;
            if (tween != null) tween.Play();
        }

        /// <summary>Ends the movement where it is; `tween` becomes null.</summary>
        public void Stop()
        {
            resumeIn = 0f;
            if (tween != null) tween.Kill();
            tween = null;
        }

        void Update()
        {
            if (resumeIn <= 0f) return;
            resumeIn -= Time.deltaTime;
            if (resumeIn <= 0f) Resume();
        }
    }

    /// <summary>
    /// Walks the object through `waypoints` (world positions, set by the scene) at `speed` units
    /// per second, once or in a loop, from Start; Stop halts it for good.
    /// </summary>
    public class navMove : MonoBehaviour
    {
        public Vector3[] waypoints;
        float speed = 3f;
        public bool loop;

        int next;
        bool moving;

        public bool IsMoving { get { return moving; } }

        void Start()
        {
            moving = waypoints != null && waypoints.Length > 0;
        }

        public void Stop()
        {
            moving = false;
        }

        void Update()
        {
            if (!moving) return;
            Vector3 to = waypoints[next];
            Vector3 way = to - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude > step)
            {
                transform.position = transform.position + way.normalized * step;
                return;
            }
            transform.position = to;
            if (++next < waypoints.Length) return;
            next = 0;
            moving = loop;
        }
    }
}
