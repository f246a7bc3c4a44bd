/*
 * Wraps a Vector3 as a shared variable; a Vector3 converts implicitly into a new wrapper.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3 (Vector3 value) { return new SharedVector3 { mValue = value }; }
    }
}
