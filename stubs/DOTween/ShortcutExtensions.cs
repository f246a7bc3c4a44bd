// Stand-in for DOTween's Transform shortcut tweens DOMove and DOLookAt (replacement for DOTween).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform's world position to endValue over duration seconds.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            // DOTween's DOMove also takes a snapping argument that rounds the position to whole
            // values; this stub has no such argument.
            var t = new Tweener(duration,
                () => start = target.position,
                () => Vector3.Distance(start, endValue),
                k => target.position = k >= 1f ? endValue : start + (endValue - start) * k,
                target);
            DOTween.Add(t);
            return t;
        }

        /// <summary>Turns the transform to face towards; an axis constraint keeps the other euler angles.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None)
        {
            Quaternion start = new Quaternion(0f, 0f, 0f, 1f);
            Quaternion end = start;
            var t = new Tweener(duration,
                () =>
                {
                    start = target.rotation;
                    end = LookRotation(target, towards, axisConstraint);
                },
                () => Angle(start, end),
                k => target.rotation = k >= 1f ? end : Slerp(start, end, k),
                target);
            DOTween.Add(t);
            return t;
        }

        static Quaternion LookRotation(Transform target, Vector3 towards, AxisConstraint axis)
        {
            Quaternion start = target.rotation;
            Vector3 d = towards - target.position;
            if (d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f)
            {
                return start;
            }
            Vector3 from = target.eulerAngles;
            // DOTween's DOLookAt also takes an optional up vector; this stub has none and uses the
            // world up that Transform.LookAt defaults to.
            target.LookAt(towards);
            Vector3 to = target.eulerAngles;
            target.rotation = start;
            if (axis == AxisConstraint.None)
            {
                return Quaternion.Euler(to.x, to.y, to.z);
            }
            return Quaternion.Euler((axis & AxisConstraint.X) != 0 ? to.x : from.x,
                (axis & AxisConstraint.Y) != 0 ? to.y : from.y,
                (axis & AxisConstraint.Z) != 0 ? to.z : from.z);
        }

        static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return (float)(Math.Acos(dot) * 2.0 * 180.0 / Math.PI);
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float k)
        {
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa, wb;
            if (dot > 0.9995f)
            {
                wa = 1.0 - k;
                wb = k;
            }
            else
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                wa = Math.Sin((1.0 - k) * theta) / sin;
                wb = Math.Sin(k * theta) / sin;
            }
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double len = Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion((float)(x / len), (float)(y / len), (float)(z / len), (float)(w / len));
        }
    }
}
