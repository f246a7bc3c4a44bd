/*
 * Wraps a list of Transforms as a shared variable; the implicit conversion keeps a reference to
 * that same list, not a copy.
 */
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedTransformList : SharedVariable<List<UnityEngine.Transform>>
    {
        public static implicit operator SharedTransformList(List<UnityEngine.Transform> value) { return new SharedTransformList { mValue = value }; }
    }
}
