/*
 * Wraps a Rect as a shared variable, converted implicitly into a new wrapper.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedRect : SharedVariable<UnityEngine.Rect>
    {
        public static implicit operator SharedRect(UnityEngine.Rect value) { return new SharedRect { mValue = value }; }
    }
}
