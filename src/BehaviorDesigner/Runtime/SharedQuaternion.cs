/*
 * Wraps a Quaternion as a shared variable, creating a new wrapper on each implicit conversion.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedQuaternion : SharedVariable<UnityEngine.Quaternion>
    {
        public static implicit operator SharedQuaternion(UnityEngine.Quaternion value) { return new SharedQuaternion { mValue = value }; }
    }
}
