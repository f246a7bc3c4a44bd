/*
 * Event payload naming a UI form to close: Fill stores the asset name, serial id, group name and
 * user data and returns the same instance so it can go straight to the event system, while Clear
 * resets only the asset name and user data.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace Game.Runtime
{
    public sealed class CloseUIFormEventArgs : GameEventArgs
    {
        /// <summary>
        /// Derived from the type's hash code, so every instance reports the same Id.
        /// </summary>
        public static readonly int EventId = typeof(CloseUIFormEventArgs).GetHashCode();

        public CloseUIFormEventArgs()
        {

        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public int SerialId
        {
            get;private set;
        }

        public string GroupName
        {
            get; private set;
        }

        public string UIAssetName
        {
            get; private set;
        }

        public object UserData
        {
            get;private set;
        }

        public override void Clear()
        {
            UIAssetName = string.Empty;
            UserData = null;
        }

        public CloseUIFormEventArgs Fill(string uiAssetName, int serialId, string groupname, object userData)
        {
            UIAssetName = uiAssetName;
            UserData = userData;
            SerialId = serialId;
            GroupName = groupname;
            return this;
        }



    }


}
