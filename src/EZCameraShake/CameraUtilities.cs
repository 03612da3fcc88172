/*
 * Vector helpers for camera shake: per-axis angle smoothing and component-wise multiplication.
 */
using UnityEngine;

namespace EZCameraShake
{
    public class CameraUtilities
    {
        /// <summary>
        /// SmoothDampAngle wraps at 360, so 350 to 10 moves 20 degrees; callers keep velocity
        /// between calls.
        /// </summary>
        public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            Vector3 smoothedVector = new Vector3();
            smoothedVector.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
            smoothedVector.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
            smoothedVector.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);

            return smoothedVector;
        }

        /// <summary>
        /// v is a struct copy: (1,2,3) with (2,0,-1) gives (2,0,-3).
        /// </summary>
        public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
        {
            v.x = v.x * w.x;
            v.y = v.y * w.y;
            v.z = v.z * w.z;

            return v;
        }
    }
}
