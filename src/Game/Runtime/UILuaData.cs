/*
 * Plain data holders. UILuaData is what OpenUI passes as a form's user data, with asset name,
 * group and a link to another UILuaData. GoWarperData pairs a FairyGUI graph with arbitrary user
 * data.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using FairyGUI;
using DG.Tweening;
using LitJson;



namespace Game.Runtime
{
    public class UILuaData
    {
        public string fn = string.Empty;

        public string UIFormAssetName = string.Empty;

        public string GroupName = string.Empty;

        public UILuaData LastLuaData;

        public object userData;

        public UILuaData(string fn)
        {
            this.fn = fn;
        }

        public UILuaData(string fn, object userData)
        {
            this.fn = fn;
            this.userData = userData;
        }

    }

    public class GoWarperData
    {
        public GoWarperData(GGraph ui, object userData)
        {
            this.ui = ui;
            this.userData = userData;
        }

        public GGraph ui;
        public object userData;
    }


}
