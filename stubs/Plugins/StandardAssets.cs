// Stand-in for the engine's standard asset utility scripts: an object that turns by itself,
// and a camera that follows a target from behind and above.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>Each frame while enabled, turns by rotateDegreesPerSecond in the object's own
    /// axes, scaled by frame time.</summary>
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 rotateDegreesPerSecond;

        void Update()
        {
            transform.Rotate(rotateDegreesPerSecond * Time.deltaTime);
        }
    }

    /// <summary>Each frame while enabled (in LateUpdate), stands `distance` units behind `target`
    /// (by its heading) and `height` units above it, looking at it.</summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        float distance = 10f;
        float height = 5f;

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
