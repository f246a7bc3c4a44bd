/*
 * Event payload describing a window to fetch or create: the UI asset and window names, a FairyGUI
 * object for the window, the form's serial id and group name, and user data. Fill writes all six
 * values and returns the same instance, ready for the event system; Clear resets the asset name,
 * user data and window but leaves the serial id, group name and window name as they were.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// 打开模块窗口
    /// </summary>
    public sealed class GetOrCreateWindowEventArgs : GameEventArgs
    {
        /// <summary>
        /// 获取或创建窗口事件编号。
        /// </summary>
        public static readonly int EventId = typeof(GetOrCreateWindowEventArgs).GetHashCode();

        /// <summary>
        /// 初始化获取或创建窗口事件的新实例。
        /// </summary>
        public GetOrCreateWindowEventArgs()
        {

        }

        /// <summary>
        /// 获取事件编号。
        /// </summary>
        public override int Id
        {
            get
            {
                // EventId comes from the type's hash code, so every instance reports one shared
                // Id.
                return EventId;
            }
        }

        public int SerialId
        {
            get;
            private set;
        }

        public string GroupName
        {
            get;
            private set;
        }
        public string UIAssetName
        {
            get;
            private set;
        }

        public string WindowName
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds whatever object Fill was given, null included; Clear drops this reference as well.
        /// </summary>
        public FairyGUI.GObject Window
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
        /// 清理获取或创建窗口事件。
        /// </summary>
        public override void Clear()
        {
            UIAssetName = string.Empty;
            UserData = null;
            Window = null;
        }

        /// <summary>
        /// 填充获取或创建窗口事件。
        /// </summary>
        /// <param name="uiAssetName">界面资源名称。</param>
        /// <param name="windowName">窗口名称。</param>
        /// <param name="window">窗口。</param>
        /// <param name="serialId">界面序列编号。</param>
        /// <param name="groupname">界面组名称。</param>
        /// <param name="userData">用户自定义数据。</param>
        /// <returns>填充后的获取或创建窗口事件。</returns>
        public GetOrCreateWindowEventArgs Fill(string uiAssetName,string windowName, FairyGUI.GObject window,int serialId,string groupname,object userData)
        {
            // Each call overwrites every property, so a reused instance carries nothing over from
            // its previous Fill.
            UIAssetName = uiAssetName;
            WindowName = windowName;
            UserData = userData;
            Window = window;
            SerialId = serialId;
            GroupName = groupname;
            return this;
        }
    }
}
