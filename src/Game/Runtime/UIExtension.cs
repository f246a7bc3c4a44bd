/*
 * Keeps three escape stacks of form serial ids, one each for the groups named UI, Box and Guide.
 * It also adds extension methods on UIComponent for opening, closing and escaping forms. The
 * stacks change only through AddUIToList and DelUIFromList, and EscapeUI reads nothing else to
 * choose which form gets the escape. OpenUI also fires an OpenUIFormStartEventArgs event for each
 * form it opens. The close helpers act on the framework's groups directly and leave the stacks
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.UI;
using System.IO;

namespace Game.Runtime
{
    public static class UIExtension
    {
        //{ui类型,界面栈对应的formID}
        static List<int> s_UIGroupList = new List<int>();
        static List<int> s_BoxGroupList = new List<int>();
        static List<int> s_GuideGroupList = new List<int>();

        /// <summary>
        /// 将界面增加到列表中
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupName"></param>
        public static void AddUIToList(int id, string groupName)
        {
            // Ids for any other group name are ignored. An id already in the list is moved to the
            // end, so each list holds an id at most once and its last entry is the newest: adding
            // 5 to [5, 8] gives [8, 5].
            List<int> list = null;
            if (groupName == "UI")
                list = s_UIGroupList;
            else if (groupName == "Box")
                list = s_BoxGroupList;
            else if (groupName == "Guide")
                list = s_GuideGroupList;
            else return;

            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (id == list[i])
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
                list.Add(id);
            }
        }

        /// <summary>
        /// 将界面从栈中移除
        /// </summary>
        /// <param name="id"></param>
        public static void DelUIFromList(int id)
        {
            // Needs no group name. It searches Guide, then Box, then UI, and removes only the
            // first match it finds.
            for (int i = 0; i < s_GuideGroupList.Count; i++)
            {
                if (id == s_GuideGroupList[i])
                {
                    s_GuideGroupList.RemoveAt(i);
                    return;
                }
            }

            for (int i = 0; i < s_BoxGroupList.Count; i++)
            {
                if (id == s_BoxGroupList[i])
                {
                    s_BoxGroupList.RemoveAt(i);
                    return;
                }
            }

            for (int i = 0; i < s_UIGroupList.Count; i++)
            {
                if (id == s_UIGroupList[i])
                {
                    s_UIGroupList.RemoveAt(i);
                    return;
                }
            }
        }

        private static int GetTopUIFromList()
        {
            // An open guide entry blocks escape by returning -1. Otherwise the newest Box id beats
            // the newest UI id: with UI [3, 7] and Box [9] the result is 9, and with Box empty it
            // is 7.
            if (s_GuideGroupList.Count > 0)
            {
                return -1;
            }

            if (s_BoxGroupList.Count > 0)
            {
                return s_BoxGroupList[s_BoxGroupList.Count - 1];
            }

            if (s_UIGroupList.Count > 0)
            {
                return s_UIGroupList[s_UIGroupList.Count - 1];
            }

            return -1;
        }

        /// <summary>
        /// 相应逃出按钮
        /// </summary>
        /// <param name="ui"></param>
        public static void EscapeUI(this UIComponent ui)
        {
            int id = GetTopUIFromList();
            if (id < 0)
            {
                return;
            }

            // A form with logic decides in OnEscape what escape does. A missing form, or one
            // without logic, is just dropped from the stacks, so the next escape reaches the form
            // below it.
            var form = ui.GetUIForm(id);
            //判断是否有customUILogic
            if (form != null && form.Logic != null)
            {
                (form.Logic as UILogic).OnEscape();
            }
            else
            {
                DelUIFromList(id);
            }
        }

        public static int OpenUI(this UIComponent ui, string assetName, string groupName, UILuaData luaData)
        {
            // Opens by the resolved path, so the event's UIAssetName is that path rather than the
            // bare asset name. The returned serial id ties the event to the form.
            int id = ui.OpenUIForm(AssetUtility.GetUIPath(assetName), groupName, luaData);
            ClientApp.Event.Fire(ui, ReferencePool.Acquire<OpenUIFormStartEventArgs>().Fill(id, AssetUtility.GetUIPath(assetName), luaData));
            return id;
        }

        public static void SafeCloseUIForm(this UIComponent ui, int id)
        {
            // Only ids the component reports as loaded or still loading reach CloseUIForm; any
            // other id is ignored.
            if (ui.HasUIForm(id) || ui.IsLoadingUIForm(id))
            {
                ui.CloseUIForm(id);
            }
        }

        public static void CloseAllUI(this UIComponent ui)
        {
            // Closes every loaded form except those in the Package group.
            UIForm[] forms = ui.GetAllLoadedUIForms();
            IUIGroup group = ui.GetUIGroup("Package");
            for (int i = 0; i < forms.Length; i++)
            {
                if (!group.HasUIForm(forms[i].SerialId))
                {
                    ui.CloseUIForm(forms[i].SerialId);
                }
            }
        }

        public static void CloseGroupUI(this UIComponent ui, string groupName)
        {
            IUIGroup group = ui.GetUIGroup(groupName);
            // Closes each form with CloseUIForm directly, unlike CloseGroupUIEx, which goes
            // through SafeCloseUIForm.
            IUIForm[] forms = group.GetAllUIForms();
            for (int i = 0; i < forms.Length; i++)
            {
                ui.CloseUIForm(forms[i].SerialId);
            }
        }

        public static void CloseGroupUIEx(this UIComponent ui, string groupName, params object[] args)
        {
            IUIGroup group = ui.GetUIGroup(groupName);
            IUIForm[] forms = group.GetAllUIForms();
            // A form stays open when its asset file name, without directory or extension, equals
            // the string form of any argument. For example, with the argument "Login", a form from
            // "Forms/Login.prefab" stays and every other form in the group closes. With no
            // arguments the whole group closes.
            bool shouldClose = false;
            for (int i = 0; i < forms.Length; i++)
            {
                // Reset for each form so that a match on an earlier form does not carry over.
                shouldClose = true;
                for (int j = 0; j < args.Length; j++)
                {
                    if (args[j].ToString() == Path.GetFileNameWithoutExtension(forms[i].UIFormAssetName))
                    {
                        shouldClose = false;
                        break;
                    }
                }
                if (shouldClose)
                {
                    ui.SafeCloseUIForm(forms[i].SerialId);
                }
            }
        }
    }
}
