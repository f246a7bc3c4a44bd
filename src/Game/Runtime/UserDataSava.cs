/*
 * Serializable pair of an integer id and an arbitrary non-serialized value, with a shared-variable
 * wrapper; only the id is kept through serialization.
 */
using System;
using BehaviorDesigner.Runtime;
namespace Game.Runtime
{
    [Serializable]
    public class UserData
    {
        public int id;
        [NonSerialized]
        public object value;
        public UserData()
        {
        }
    }
    [Serializable]
    public class SharedUserData : SharedVariable<UserData>
    {
        public static implicit operator SharedUserData(UserData value) { return new SharedUserData { mValue = value }; }
    }
}
