/*
 * Wraps a string as a shared variable; any string converts implicitly, null included.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) { return new SharedString { mValue = value }; }
    }
}
