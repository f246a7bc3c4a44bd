/*
 * Carries the serial id, resolved asset path and user data of a form whose opening was just
 * requested. It is a pooled event: it is acquired, filled and fired, and subscribers find it by
 * its type-wide id.
 */
using GameFramework.Event;
using GameFramework;

namespace Game.Runtime
{
    public sealed class OpenUIFormStartEventArgs : GameEventArgs
    {
        public OpenUIFormStartEventArgs()
        {
        }

        /// <summary>
        /// 获取打开界面开始事件编号。
        /// </summary>
        public static readonly int EventId = typeof(OpenUIFormStartEventArgs).GetHashCode();
        /// <summary>
        /// Every instance reports the same id, so subscribers register against EventId, not against
        /// a particular instance.
        /// </summary>
        public override int Id
        {
            get
            {
                return EventId;
            }
        }
        /// <summary>
        /// 界面序列编号
        /// </summary>
        public int SerialId
        {
            get;
            private set;
        }
        public string UIAssetName
        {
            get;
            private set;
        }
        public object UserData
        {
            get;
            private set;
        }

        /// <summary>
        /// Clear
        /// </summary>
        public override void Clear()
        {
            // Empties the event between uses; -1 marks that no form is recorded.
            SerialId = -1;
            UIAssetName = string.Empty;
            UserData = null;
        }

        /// <summary>
        /// Returns this so acquiring, filling and firing fit in one expression.
        /// </summary>
        public OpenUIFormStartEventArgs Fill(int SerialId, string uiAssetName, object userData)
        {
            this.SerialId = SerialId;
            UIAssetName = uiAssetName;
            UserData = userData;
            return this;
        }
    }
    
}
