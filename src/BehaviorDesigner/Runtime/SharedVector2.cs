/*
 * Wraps a Vector2 as a shared variable, created anew by each implicit conversion from Vector2.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedVector2 : SharedVariable<UnityEngine.Vector2>
    {
        public static implicit operator SharedVector2(UnityEngine.Vector2 value) { return new SharedVector2 { mValue = value }; }
    }
}
