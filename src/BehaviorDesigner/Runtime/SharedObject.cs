/*
 * Wraps any Unity Object as a shared variable; unlike its siblings, converting to it needs an
 * explicit cast.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedObject : SharedVariable<UnityEngine.Object>
    {
        public static explicit operator SharedObject(UnityEngine.Object value) { return new SharedObject { mValue = value }; }
    }
}
