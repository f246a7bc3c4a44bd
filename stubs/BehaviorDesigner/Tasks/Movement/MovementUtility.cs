// Stand-in for the Behavior Designer Movement add-on's MovementUtility sight checks (replacement for Behavior Designer).
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public static class MovementUtility
    {
        /// <summary>
        /// targetObject when it is closer than viewDistance and less than half of fieldOfViewAngle away
        /// from the forward direction (offsets are local to each object); null otherwise. Nothing occludes.
        /// </summary>
        public static GameObject WithinSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float viewDistance, GameObject targetObject, Vector3 targetOffset, LayerMask ignoreLayerMask)
        {
            if (targetObject == null || transform == null)
            {
                return null;
            }
            Transform target = targetObject.transform;
            Vector3 direction = (target.position + target.rotation * targetOffset) - (transform.position + transform.rotation * positionOffset);
            float distance = Length(direction);
            if (distance >= viewDistance)
            {
                return null;
            }
            if (distance > 1e-5f)
            {
                Vector3 forward = transform.forward;
                double cos = Vector3.Dot(direction, forward) / (distance * Math.Max(Length(forward), 1e-6f));
                double angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI;
                if (angle >= fieldOfViewAngle * 0.5f)
                {
                    return null;
                }
            }
            return targetObject;
        }

        /// <summary>Draws the sight cone in the editor; nothing to draw here.</summary>
        public static void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float angleOffset, float viewDistance)
        {
        }

        static float Length(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }
    }
}
