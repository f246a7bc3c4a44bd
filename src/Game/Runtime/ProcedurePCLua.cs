/*
 * Loads Lua scripts straight from a LuaScripts folder under the working directory and then hands
 * control to ProcedureLua. OnEnter reads prefileList.bytes, whose non-empty lines are paths
 * relative to that folder, reads each file and registers its bytes under the matching
 * build-resource asset path, with no decryption step. isDone is set whether or not the folder or
 * list exists, so the first OnUpdate after OnEnter changes state.
 */
using System;
using GameFramework;
using UnityEngine;
using System.IO;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using GameFramework.Resource;
using GameFramework.Event;
using DG.Tweening;

namespace Game.Runtime
{
        public class ProcedurePCLua : ProcedureBase
        {
                private bool isDone = false;
                private Action<float, float> luaOnUpdate;


                public override bool UseNative
                {
                        get
                        {
                                return true;
                        }
                }

                protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
                {
                        base.OnEnter(procedureOwner);
                        string localScriptPath = Directory.GetCurrentDirectory() + "/LuaScripts/";
                        if (Directory.Exists(localScriptPath))
                        {
                                if (File.Exists(localScriptPath + "prefileList.bytes"))
                                {
                                        string txt = File.ReadAllText(Directory.GetCurrentDirectory() + "/LuaScripts/" + "prefileList.bytes");
                                        // Splits on '\n' only and drops empty entries, so blank
                                        // lines and a trailing newline add no script.
                                        string[] texts = txt.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                                        for (int i = 0; i < texts.Length; i++)
                                        {
                                                byte[] bytes = File.ReadAllBytes(Directory.GetCurrentDirectory() + "/LuaScripts/" + texts[i]);
                                                // Backslashes become forward slashes, so a list line
                                                // such as ui\main.lua registers as
                                                // Assets/Game/BuildResources/LuaScripts/ui/main.lua,
                                                // the same key form the preload procedure registers
                                                // packed scripts under.
                                                string assetPath = texts[i].Replace("\\", "/");
                                                ClientApp.Lua.AddScripts("Assets/Game/BuildResources/LuaScripts/" + assetPath, bytes);
                                        }
                                }
                                isDone = true;
                        }
                        else
                        {
                                isDone = true;
                        }
                }

                protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
                {
                        base.OnLeave(procedureOwner, isShutdown);
                }


                protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
                {
                        base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
                        // isDone is set synchronously in OnEnter, so this transition happens on
                        // the first update.
                        if (isDone)
                        {
                                ChangeState<ProcedureLua>(procedureOwner);
                        }
                }
        }

}
