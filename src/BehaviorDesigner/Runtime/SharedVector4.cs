/*
 * Wraps a Vector4 as a shared variable; a Vector4 converts implicitly into a new wrapper.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedVector4 : SharedVariable<UnityEngine.Vector4>
    {
        public static implicit operator SharedVector4(UnityEngine.Vector4 value) { return new SharedVector4 { mValue = value }; }
    }
}
