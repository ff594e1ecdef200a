// Stand-in for the engine's standard asset utility scripts: an object that moves and turns by
// itself, and a camera that follows a target from behind and above.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>Each frame while enabled, moves by moveUnitsPerSecond and turns by
    /// rotateDegreesPerSecond, both in the object's own axes, scaled by frame time (real time
    /// with ignoreTimescale).</summary>
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;
        public Vector3 rotateDegreesPerSecond;
        public bool ignoreTimescale;

        void Update()
        {
            float deltaTime = ignoreTimescale ? Time.unscaledDeltaTime : Time.deltaTime;
            transform.Translate(moveUnitsPerSecond * deltaTime);
            transform.Rotate(rotateDegreesPerSecond * deltaTime);
        }
    }

    /// <summary>Each frame while enabled (in LateUpdate), stands `distance` units behind `target`
    /// (by its heading) and `height` units above it, looking at it.</summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10f;
        public float height = 5f;

        void LateUpdate()
        {
            if (target == null) return;
            Vector3 at = target.position;
            double heading = target.eulerAngles.y * Math.PI / 180.0;
            Vector3 position = new Vector3(at.x - (float)Math.Sin(heading) * distance, at.y + height,
                                           at.z - (float)Math.Cos(heading) * distance);
            transform.position = position;

            Vector3 look = at - position;
            double yaw = Math.Atan2(look.x, look.z) * 180.0 / Math.PI;
            double pitch = -Math.Atan2(look.y, Math.Sqrt(look.x * look.x + look.z * look.z)) * 180.0 / Math.PI;
            transform.rotation = Quaternion.Euler((float)pitch, (float)yaw, 0f);
        }
    }
}
