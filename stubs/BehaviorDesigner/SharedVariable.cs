// Stand-in for Behavior Designer's shared variables and its built-in Shared* types (replacement for Behavior Designer).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>A value a tree's tasks share by name; tree variables carry their name.</summary>
    public abstract class SharedVariable
    {
        public string Name { get; internal set; }

        /// <summary>True for a shared field that refers to no variable.</summary>
        public bool IsNone
        {
            get { return IsShared && string.IsNullOrEmpty(Name); }
        }

        internal bool IsShared { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);

        internal abstract Type ValueType { get; }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        /// <summary>Stores the value; numbers of another primitive type are converted.</summary>
        public override void SetValue(object value)
        {
            // A null gives default(T), and a number of another primitive type is converted through
            // TreeReader.ConvertPlain; Behavior Designer's own SetValue casts the object straight
            // to T, so there either input throws when T is a value type.
            if (value == null)
            {
                mValue = default(T);
            }
            else if (value is T t)
            {
                mValue = t;
            }
            else
            {
                mValue = (T)TreeReader.ConvertPlain(value, typeof(T));
            }
        }

        internal override Type ValueType
        {
            get { return typeof(T); }
        }

        public override string ToString()
        {
            return mValue == null ? "null" : mValue.ToString();
        }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; }
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; }
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { mValue = value }; }
    }

    [Serializable]
    public class SharedGameObjectList : SharedVariable<List<GameObject>>
    {
        public static implicit operator SharedGameObjectList(List<GameObject> value) { return new SharedGameObjectList { mValue = value }; }
    }

    /// <summary>A name and a shared value, e.g. a parameter handed to another tree.</summary>
    [Serializable]
    public class NamedVariable
    {
        public string name = "";
        public SharedVariable value;
    }

    [Serializable]
    public class SharedNamedVariable : SharedVariable<NamedVariable>
    {
        public SharedNamedVariable()
        {
            mValue = new NamedVariable();
        }

        public static implicit operator SharedNamedVariable(NamedVariable value) { return new SharedNamedVariable { mValue = value }; }
    }
}
