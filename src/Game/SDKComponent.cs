/*
 * Bridges the game to a native SDK on Android, through the current Unity activity, and passes SDK
 * results on to the game's Lua layer. Outgoing calls go through CallParams, CallFunction,
 * CallPlatformAction and CallDataTracking. Each turns its arguments into strings and calls a Java
 * method on the activity object. Replies come back to the private SDK_* methods, whose names are
 * the callback strings passed out. Each reply is one comma-separated key/value string, which is
 * either cached in static fields behind read-only properties or handed to a Lua global of the same
 * name. Awake asks for the unique id and OS, and the unique-id reply starts four launch-report web
 * posts, each with a retry budget. Initialized starts SDK init, and a successful init reply
 * requests the remaining device data and then runs the caller's callback.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Procedure;
using GameFramework.Resource;
using LitJson;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine;
using UnityGameFramework.Runtime;

using Random = UnityEngine.Random;
using XLua;

namespace Game
{
    namespace Runtime
    {

        /// <summary>
        /// Device and account values live in static fields, so every instance and every property
        /// reader sees the same cache. Instance fields hold only the Java handles, the stored
        /// callbacks, the counters and the retry budgets.
        /// </summary>
        public class SDKComponent : GameFrameworkComponent
        {

            #region event

            /// <summary>
            /// Compared against the integer parsed from the ret field of native replies. Any ret
            /// other than 1 counts as not-success in the login, bind, share and data handlers.
            /// </summary>
            public const int SDK_SUCCESS = 1;
            public const int SDK_FAIL = 0;

            #endregion
            /// <summary>
            /// Sequence number for data-tracking events. CallDataTracking increments it on every
            /// call, and Initialized resets it to 0 once the init request has been sent.
            /// </summary>
            private int sdkEventOrder;
            /// <summary>
            /// Set to SDK_SUCCESS by a successful login reply, and set back to SDK_FAIL in
            /// OnDestroy.
            /// </summary>
            private int LoginState;
            /// <summary>
            /// Counts Update calls so the startInit tracking event fires on the second frame.
            /// </summary>
            private int _frameCount;
            [SerializeField]
            public bool m_IsOpenSDK = false;
            public bool m_IsOpenPay = false;
            /// <summary>
            /// Android-only handles, set in Awake when the switch is on. jo is the current activity
            /// and the target of every Android call, so it must exist before any Call* method runs
            /// on Android.
            /// </summary>
            private AndroidJavaClass jc;
            private AndroidJavaObject jo;
            /// <summary>
            /// Stored by Initialized and invoked later from SDK_InitCallBack. A second Initialized
            /// call before the reply arrives replaces the callbacks that reply will use.
            /// </summary>
            private Action initCallback;
            private Action initerrorCallback;


            #region Net sdk

            /// <summary>
            /// Endpoint for the anchor/imei/device form posts sent by RequestFirstOpen and
            /// RequestOpen.
            /// </summary>
            private string _anchorUrl = "http://login.example:8251/LoginServer/login/anchor/lua";
            /// <summary>
            /// Endpoint for the gameId/log form posts sent by RequestSDKFirstOpen and
            /// RequestSDKOpen.
            /// </summary>
            private string _sdkanchorUrl = "http://log.example/log.action";

            private Dictionary<string, string> sdkfunction = new Dictionary<string, string>();
            /// <summary>
            /// Scratch argument list shared by CallParams, CallFunction and CallPlatformAction.
            /// Each one clears it first and passes a new array made by ToArray, so these calls must
            /// not interleave.
            /// </summary>
            private List<object> objlist = new List<object>();
            /// <summary>
            /// Static caches filled by the reply handlers and read through the properties. They
            /// keep these defaults until a successful reply for that value is handled.
            /// </summary>
            private static string _Agent = string.Empty;
            private static string _Channel = string.Empty;
            private static string _Mac = string.Empty;
            private static string _Idfa = string.Empty;
            private static string _Imei = string.Empty;
            private static string _AndroidID = string.Empty;
            private static string _NpcDev = string.Empty;
            private static string _DiskSpace = "0"; //安装游戏可用空间(大于0)
            private static string _GameCenterNick = string.Empty;
            private static string _GoogleNick = string.Empty;
            private static string _FacebookNick = string.Empty;
            private static bool _IsBindGoogle = false;
            private static bool _IsBindFacebook = false;
            private static bool _isBindGameCenter = false;
            private static int _ShareCount = 0;
            private static string _uniqueId = string.Empty;
            private static string _gaid = string.Empty;
            /// <summary>
            /// Stays "pc" unless SDK_GetOS handles a successful reply.
            /// </summary>
            private static string _OS = "pc";

            #endregion

            #region Anchor
            private static WebRequestExtensionSuccess co;
            /// <summary>
            /// Attempt budgets, one per launch report. Each queued post spends one, and a failure
            /// retries by calling the same method again. So no more than five posts of each kind
            /// are sent over the component's life, counting retries and repeated triggers together.
            /// </summary>
            private int FirstOpencount = 5;
            private int FirstSDKOpencount = 5;
            private int OpenCount = 5;
            private int SDKOpencount = 5;
            private static WebRequestExtensionSuccess cp;
            private static WebRequestExtensionSuccess cq;
            private static WebRequestExtensionSuccess cr;

            #endregion






            #region 游戏组件

            /// <summary>
            /// Resets the login state. With the switch on, it takes the current activity on Android
            /// and then asks for the unique id and OS. The replies go to SDK_GetUniqueId and
            /// SDK_GetOS.
            /// </summary>
            protected override void Awake()
            {
                base.Awake();
                LoginState = 0;
                // With the switch off nothing below runs, so jo stays null and the unique id never
                // gets filled here.
                if (!m_IsOpenSDK) { return; }
                if (Application.platform == RuntimePlatform.Android)
                {
                    jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
                // The getSdkData arguments are the string SDK, the name of the reply method and
                // the requested key.
                CallParams("getSdkData", "SDK", "SDK_GetUniqueId", "uniqueId");
                CallParams("getSdkData", "SDK", "SDK_GetOS", "OS");
            }

            /// <summary>
            /// Starts native SDK initialization and waits for the result, which arrives at
            /// SDK_InitCallBack; that method then calls callback or errorCallback. With the switch
            /// off, or on a Windows editor or player, callback runs at once and nothing native is
            /// called. In those cases callback must be non-null, because it is invoked without a
            /// check.
            /// </summary>
            public void Initialized(Action callback, Action errorCallback = null)
            {
                initCallback = callback;
                initerrorCallback = errorCallback;
                if (!m_IsOpenSDK) { initCallback(); return; }
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    initCallback();
                    return;
                }
                Debug.Log("开始初始化");
                CallFunction("init", "SDK", "SDK_InitCallBack");
            // Sends a logCustomInfo platform action tagged with the unique id. Its reply is routed
            // to SDK_PlatformCallback.
            CallPlatformAction("SDK_PlatformCallback", "logCustomInfo", "startInitSDK#" + ClientApp.SDK.UniqueId);
            // Restarts event numbering after init has been requested. If nothing else is tracked
            // before the init reply, the startlogo event gets order 1.
            sdkEventOrder= 0;
            }

            #region Anchor

            /// <summary>
            /// Reports the first launch to the log endpoint. It runs only on Android or iOS, only
            /// while attempts remain, and only until the SDKFirstOpen setting has been stored. The
            /// log field is platform#firstOpen#uniqueId#gaid: for id u1 and gaid g1 on Android,
            /// that is android#firstOpen#u1#g1.
            /// </summary>
            private void RequestSDKFirstOpen()
            {
                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    return;
                }
                if (FirstSDKOpencount <= 0)
                {
                    return;
                }
                if (!ClientApp.Setting.HasSetting("SDKFirstOpen"))
                {
                    WWWForm wf = new WWWForm();
                    wf.AddField("gameId", 104);

                    string curSdk = string.Empty;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        curSdk = "android";
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        curSdk = "ios";
                    }
                    wf.AddField("log", curSdk + "#firstOpen#" + UniqueId + "#" + GaId);
                    Debug.Log("====> " + (curSdk + "#firstOpen#" + UniqueId + "#" + GaId));

                    var weq = new WebRequestEvent();
                    weq.OnSuccess = (int SerialId, byte[] bytes) =>
                    {
                    // Storing the setting makes later calls skip the request entirely.
                    ClientApp.Setting.SetBool("SDKFirstOpen", true);
                    };
                    weq.OnFailure = (int SerialId, string errorMsg) =>
                    {
                        // Retries by calling itself. The budget check at the top is what ends the
                        // retries after the fifth attempt.
                        RequestSDKFirstOpen();
                    };
                    ClientApp.WebRequest.AddWebRequest(_sdkanchorUrl, wf, weq);
                    // The budget is spent after the request is queued, so every queued post, first
                    // try or retry, costs one attempt.
                    FirstSDKOpencount--;

                }


            }


            /// <summary>
            /// Reports an ordinary launch with log platform#open#uniqueId#gaid. Unlike the
            /// first-open report, no stored setting gates it, so it is posted on every trigger
            /// while budget remains. Success does nothing.
            /// </summary>
            private void RequestSDKOpen()
            {
                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    return;
                }
                if (SDKOpencount <= 0)
                {
                    return;
                }
                WWWForm wf = new WWWForm();
                wf.AddField("gameId", 104);
                string curSdk = string.Empty;
                if (Application.platform == RuntimePlatform.Android)
                {
                    curSdk = "android";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    curSdk = "ios";
                }
                wf.AddField("log", curSdk + "#open#" + UniqueId + "#" + GaId);
                Debug.Log("====> " + (curSdk + "#open#" + UniqueId + "#" + GaId));
                var weq = new WebRequestEvent();
                // An empty success handler: only failures lead to a further post.
                weq.OnSuccess = (int SerialId, byte[] bytes) =>
                {
            };
                weq.OnFailure = (int SerialId, string errorMsg) =>
                {
                    RequestSDKOpen();
                };
                ClientApp.WebRequest.AddWebRequest(_sdkanchorUrl, wf, weq);
                SDKOpencount--;
            }

            /// <summary>
            /// Posts anchor=firstOpen, the unique id in the imei field and the device model to the
            /// anchor endpoint. It stops once the FirstOpen setting is stored or FirstOpencount
            /// reaches zero.
            /// </summary>
            private void RequestFirstOpen()
            {
                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    return;
                }
                if (FirstOpencount <= 0)
                {
                    return;
                }
                if (!ClientApp.Setting.HasSetting("FirstOpen"))
                {

                    WWWForm wf = new WWWForm();
                    wf.AddField("anchor", "firstOpen");
                    wf.AddField("imei", UniqueId);
                    wf.AddField("device", SystemInfo.deviceModel);
                    var weq = new WebRequestEvent();
                    weq.OnSuccess = (int SerialId, byte[] bytes) =>
                    {
                    ClientApp.Setting.SetBool("FirstOpen", true);
                    };
                    weq.OnFailure = (int SerialId, string errorMsg) =>
                    {
                        RequestFirstOpen();
                    };
                    ClientApp.WebRequest.AddWebRequest(_anchorUrl, wf, weq);
                    FirstOpencount--;
                }
            }
            /// <summary>
            /// Posts anchor=Open with the same imei and device fields on every trigger while
            /// OpenCount lasts. Failures retry through recursion, and each retry spends one more
            /// attempt.
            /// </summary>
            private void RequestOpen()
            {
                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    return;
                }

                if (OpenCount <= 0)
                {
                    return;
                }
                WWWForm wf = new WWWForm();
                wf.AddField("anchor", "Open");
                wf.AddField("imei", UniqueId);
                wf.AddField("device", SystemInfo.deviceModel);
                var weq = new WebRequestEvent();
                weq.OnSuccess = (int SerialId, byte[] bytes) =>
                {
                };
                weq.OnFailure = (int SerialId, string errorMsg) =>
                {
                    RequestOpen();
                };

                ClientApp.WebRequest.AddWebRequest(_anchorUrl, wf, weq);
                OpenCount--;
            }




            #endregion

            /// <summary>
            /// Drops a successful login state when the component is destroyed. Any other state is
            /// left as it is.
            /// </summary>
            private void OnDestroy()
            {
                if (LoginState == SDK_SUCCESS)
                {
                    LoginState = SDK_FAIL;
                }
            }

            private static string GetIPv6(string host, string port)
            {

                // 实际返回的格式：10.1.76.16&&ipv4这里解析时需要解析出实际的ip参数
                return host + "&&ipv4";
            }


            public void GetIpType(string serverIp, int serverPort)
            {
                AddressFamily family = AddressFamily.InterNetwork;
                string ip = serverIp;
                try
                {
                   string text= GetIPv6(serverIp, serverPort.ToString());
                    if (!string.IsNullOrEmpty(text))
                    {
                        // && has no special meaning in a regular expression, so it splits
                        // literally. A string without && yields one part and keeps the defaults.
                        string[] strArray = System.Text.RegularExpressions.Regex.Split(text, "&&");
                        if (strArray.Length >= 2)
                        {
                            string type = strArray[1];
                            if (type == "ipv6")
                            {
                                ip = strArray[0];
                                family = AddressFamily.InterNetworkV6;
                                Debug.LogWarning("ipv6");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                   // A failure while parsing is only logged, and Lua is still called with whatever
                   // IP and family were set.
                   Debug.LogError(ex.Message);
                }
                XLua.LuaFunction lua_SDK_GetIpType = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_GetIpType");
                if (lua_SDK_GetIpType != null)
                {
                    lua_SDK_GetIpType.Call(ip, serverPort, family);
                }
            }

            /// <summary>
            /// Calls the named Java method on the activity with each argument converted by
            /// ToString, so Java receives only strings. A null argument throws at ToString. On iOS
            /// and other platforms nothing is sent.
            /// </summary>
            public void CallParams(string funname,params object[] args)
            {
                if (!m_IsOpenSDK) { return; }
                Debug.LogWarning("调用sdk方法：" + funname);
                objlist.Clear();
                for (int i = 0; i < args.Length; i++)
                {
                    objlist.Add(args[i].ToString());
                }
                if (Application.platform == RuntimePlatform.Android)
                { 
                    jo.Call(funname, objlist.ToArray());
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
            }

            /// <summary>
            /// Works like CallParams, but puts the target name and reply method name first, so Java
            /// receives unityobjname, callback, then the args, all as strings. The callback strings
            /// used in this class name the SDK_* methods below, such as SDK_InitCallBack for init.
            /// </summary>
            public void CallFunction(string funname, string unityobjname, string callback,params object[] args)
            {
                if (!m_IsOpenSDK) { return; }
                objlist.Clear();
                objlist.Add(unityobjname);
                objlist.Add(callback);
                for (int i = 0; i < args.Length; i++)
                {
                    objlist.Add(args[i].ToString());
                }
                Debug.LogWarning("调用有回调的sdk方法：" + funname);
                if (Application.platform == RuntimePlatform.Android)
                { 
                    jo.Call(funname, objlist.ToArray());
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
            }

            //活动统计
            //DataTracking ： data_tracking（活动，事件参数，事件序号）
            //做模块转换的时候记录事件，dataTracking(game, false, module:xx|order:xx|type:xx|number:xx);
            //其他要统计的操作记录事件，dataTracking(game, false, opentable:xx|order:xx);
            public void CallDataTracking(string eventname,string para=null)
            {
                if (!m_IsOpenSDK) { return; }
                // Every call advances the counter, even when para is given and the order is not
                // sent. With para null and the counter at 2, startlogo becomes startlogo,3. With
                // para opentable:x, it becomes startlogo,opentable:x.
                int order = sdkEventOrder += 1;



                string paraStr = eventname + "," + (para!=null?para:order.ToString());
                Debug.LogWarning("调用sdk:dataTracking方法：" + paraStr);
                if (Application.platform == RuntimePlatform.Android)
                {

                    jo.Call("dataTracking", "game", "false", paraStr);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }

                
            }

            //java端用java封装doPlatformAction开放一门到c#调用接口，
            public void CallPlatformAction(string callback, string actionName,params object[] args)
            {
                if (!m_IsOpenSDK) { return; }
                Debug.LogWarning("调用sdk:doPlatformAction方法：" + actionName + ",参数：" + args);
                // Builds the doPlatformAction arguments in this order: SDK, callback, actionName,
                // the args joined with commas, and a trailing comma string. Args a and 7 join to
                // a,7. The single empty string that the login handler passes joins to an empty
                // string.
                objlist.Clear();
                objlist.Add("SDK");
                objlist.Add(callback);
                objlist.Add(actionName);

                string param = string.Empty;
                for (int i = 0; i < args.Length; i++)
                {
                    // String += uses each argument's ToString form, and a null argument adds
                    // nothing.
                    param += args[i];
                    if(i<args.Length - 1)
                    {
                        param += ",";
                    }
                }

                objlist.Add(param);
                objlist.Add(",");

                if (Application.platform == RuntimePlatform.Android)
                {
                    jo.Call("doPlatformAction", objlist.ToArray());
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
            }






			#endregion

			#region SDK回调

			/// <summary>
			/// Handles the init reply. An empty reply, or anything other than the exact text
			/// success, runs the error callback if one was given. On success it tracks startlogo,
			/// requests eight device values whose replies go to the SDK_Get* handlers, runs the
			/// init callback and then tracks sdkinitsucced. The callback runs right after the
			/// requests are issued; this method does not wait for their replies.
			/// </summary>
			private void SDK_InitCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_InitCallBack Error!!");
                    if(initerrorCallback!=null)
                    initerrorCallback();
                    return;
                }
                Debug.LogWarning("初始化回调：" + result);
                if (result.Equals("success"))
                {
                    CallDataTracking("startlogo", null);
                CallParams("getSdkData","SDK","SDK_GetSdkDataAgent","agent");
                CallParams("getSdkData","SDK","SDK_GetSdkDataChannel","channel");
                CallParams("getSdkData","SDK","SDK_GetMac","mac");
                CallParams("getSdkData","SDK","SDK_GetIdfa", "idfa");
                CallParams("getSdkData","SDK","SDK_GetImei", "imei");
                CallParams("getSdkData","SDK","SDK_GetAndroidID", "androidid");
                CallParams("getSdkData","SDK","SDK_GetNpcDev", "npcdev");
                CallParams("getSdkData","SDK","SDK_GetDiskSpace", "diskspace");
                if (initCallback != null)
                    initCallback();
                    CallDataTracking("sdkinitsucced", null);
                }
                else
                {
                    Debug.Log("初始化失败，重新开始初始化");
                    if (initerrorCallback != null)
                        initerrorCallback();
                }
                
            }
            /// <summary>
            /// Reads ret from the key/value reply. When ret is 1, it asks for the share count and
            /// the Facebook and Google binding state, then marks the login as succeeded. The raw
            /// reply goes to the Lua global SDK_LoginCallBack for any ret, but a missing or
            /// non-numeric ret makes int.Parse throw before that point.
            /// </summary>
            private void SDK_LoginCallBack(string result)
            {

                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_LoginCallBack Error!!");
                    return;
                }
                Debug.LogWarning("登陆回调：" + result);
                string ret = GetCallBackData(result, "ret");
                
                if (int.Parse(ret)==SDK_SUCCESS)
                {
                    CallPlatformAction("SDK_ShareCountCallBack", "shareCount", string.Empty);
                    CallFunction("accountBindInfo", "SDK", "SDK_IsBindFacebookCallBack", "facebook");
                    CallFunction("accountBindInfo", "SDK", "SDK_IsBindGoogleCallBack", "google");
                    LoginState = SDK_SUCCESS;
                }
				XLua.LuaFunction lua_SDK_LoginCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_LoginCallBack");
				if (lua_SDK_LoginCallBack != null)
				{
					lua_SDK_LoginCallBack.Call(result);
				}
			}
            /// <summary>
            /// Passes a non-empty logout reply unchanged to the Lua global of the same name. Empty
            /// replies are logged and dropped.
            /// </summary>
            private void SDK_LoginOutCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_LoginOutCallBack Error!!");
                    return;
                }
                Debug.LogWarning("注销回调：" + result);
                XLua.LuaFunction lua_SDK_LoginOutCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_LoginOutCallBack");
                if (lua_SDK_LoginOutCallBack != null)
                {
                    lua_SDK_LoginOutCallBack.Call(result);
                }
            }

            /// <summary>
            /// Same forwarding rule as the logout handler, for the logout that comes before an
            /// account switch.
            /// </summary>
            private void SDK_ChangeLoginOutCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_LoginOutCallBack Error!!");
                    return;
                }
                Debug.LogWarning("切换账号之前的注销回调：" + result);
                XLua.LuaFunction lua_SDK_ChangeLoginOutCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_ChangeLoginOutCallBack");
                if (lua_SDK_ChangeLoginOutCallBack != null)
                {
                    lua_SDK_ChangeLoginOutCallBack.Call(result);
                }
            }

            /// <summary>
            /// The Lua handler is called with no arguments, so the reply text is only logged here.
            /// </summary>
            private void SDK_ChangeUserCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_ChangeUserCallBack Error!!");
                    return;
                }
                Debug.LogWarning("切换账号回调：" + result);
                XLua.LuaFunction lua_SDK_ChangeUserCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_ChangeUserCallBack");
                if (lua_SDK_ChangeUserCallBack != null)
                {
                    lua_SDK_ChangeUserCallBack.Call();
                }
            }

            /// <summary>
            /// Like the account-switch handler: it checks for an empty reply, logs, and calls Lua
            /// with no arguments.
            /// </summary>
            private void SDK_StartNewGameCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_StartNewGameCallBack Error!!");
                    return;
                }
                Debug.LogWarning("开始新的游戏回调：" + result);
                XLua.LuaFunction lua_SDK_StartNewGameCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_StartNewGameCallBack");
                if (lua_SDK_StartNewGameCallBack != null)
                {
                    lua_SDK_StartNewGameCallBack.Call();
                }
            }
            /// <summary>
            /// Passes no reply data on: Lua only learns that a non-empty reply arrived.
            /// </summary>
            private void SDK_GetSdkDataCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_GetSdkDataCallBack Error!!");
                    return;
                }

                Debug.LogWarning("是否绑定手机检测回调：" + result);

				XLua.LuaFunction lua_SDK_GetSdkDataCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_GetSdkDataCallBack");
				if (lua_SDK_GetSdkDataCallBack != null)
				{
					lua_SDK_GetSdkDataCallBack.Call();
				}
			}

            /// <summary>
            /// Caches the Google binding flag and nickname from the ret and nickname fields.
            /// SDK_LoginCallBack requests this. A reply without a nickname field stores an empty
            /// nickname.
            /// </summary>
            private void SDK_IsBindGoogleCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_IsBindGoogleCallBack Error!!");
                    return;
                }

                Debug.LogWarning("是否绑定google检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _IsBindGoogle = int.Parse(ret) == SDK_SUCCESS;
                _GoogleNick = nickname;
            }

            /// <summary>
            /// Same parsing as the Google check, for Facebook. SDK_LoginCallBack requests it as
            /// well.
            /// </summary>
            private void SDK_IsBindFacebookCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_IsBindFacebookCallBack Error!!");
                    return;
                }

                Debug.LogWarning("是否绑定facebook检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _IsBindFacebook = int.Parse(ret) == SDK_SUCCESS;
                _FacebookNick = nickname;
            }

            /// <summary>
            /// Same parsing as the Google check, for the Game Center flag and nickname.
            /// </summary>
            private void SDK_IsBindGameCenterCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_IsBindGameCenterCallBack Error!!");
                    return;
                }

                Debug.LogWarning("是否绑定gamecenter检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _isBindGameCenter = int.Parse(ret) == SDK_SUCCESS;
                _GameCenterNick = nickname;
            }


            /// <summary>
            /// Updates the Google cache from a bind reply, then calls the Lua handler
            /// SDK_OperateAcctionCallBack with no arguments. Every bind and unbind reply uses that
            /// one handler, so Lua has to read the IsBind and nickname properties to see what
            /// changed.
            /// </summary>
            private void SDK_BindGoogleCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_BindGoogleCallBack Error!!");
                    return;
                }

                Debug.LogWarning("绑定google检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _GoogleNick = nickname;
                _IsBindGoogle = int.Parse(ret) == SDK_SUCCESS;
                XLua.LuaFunction lua_SDK_BindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_BindaccountCallBack != null)
                {
                    lua_SDK_BindaccountCallBack.Call();
                }

            }

            /// <summary>
            /// Facebook version of the bind handler: it updates the cache, then notifies the shared
            /// Lua handler.
            /// </summary>
            private void SDK_BindFcaebookCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_BindFacebookCallBack Error!!");
                    return;
                }

                Debug.LogWarning("绑定facebook检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _FacebookNick = nickname;
                _IsBindFacebook = int.Parse(ret) == SDK_SUCCESS;
                XLua.LuaFunction lua_SDK_BindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_BindaccountCallBack != null)
                {
                    lua_SDK_BindaccountCallBack.Call();
                }

            }

            /// <summary>
            /// Game Center version of the bind handler, with the same order: cache first, then the
            /// shared Lua handler.
            /// </summary>
            private void SDK_BindGameCenterCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_BindGamecenterCallBack Error!!");
                    return;
                }

                Debug.LogWarning("绑定Gamecenter检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string nickname = GetCallBackData(result, "nickname");
                _GameCenterNick = nickname;
                _isBindGameCenter = int.Parse(ret) == SDK_SUCCESS;
                XLua.LuaFunction lua_SDK_BindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_BindaccountCallBack != null)
                {
                    lua_SDK_BindaccountCallBack.Call();
                }

            }
            /// <summary>
            /// Clears the cached Google nickname and flag only when ret is 1. Lua is notified
            /// either way, so after a failed unbind it sees the old cache.
            /// </summary>
            private void SDK_UnBindGoogleCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_UnBindGoogleCallBack Error!!");
                    return;
                }
                Debug.LogWarning("解绑google检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                if (int.Parse(ret) == SDK_SUCCESS)
                {
                    _GoogleNick = string.Empty;
                    _IsBindGoogle = false;
                }
                XLua.LuaFunction lua_SDK_UnBindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_UnBindaccountCallBack != null)
                {
                    lua_SDK_UnBindaccountCallBack.Call();
                }
            }
            /// <summary>
            /// Facebook version of the unbind handler: the cache is cleared only on ret 1, and Lua
            /// is always notified.
            /// </summary>
            private void SDK_UnBindFacebookCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_UnBindFacebookCallBack Error!!");
                    return;
                }
                Debug.LogWarning("解绑Facebook检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                if (int.Parse(ret) == SDK_SUCCESS)
                {
                    _FacebookNick = string.Empty;
                    _IsBindFacebook = false;
                }
                XLua.LuaFunction lua_SDK_UnBindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_UnBindaccountCallBack != null)
                {
                    lua_SDK_UnBindaccountCallBack.Call();
                }
            }

            /// <summary>
            /// Game Center version of the unbind handler, with the same rules.
            /// </summary>
            private void SDK_UnBindGameCenterCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_UnBindGamecenterCallBack Error!!");
                    return;
                }
                Debug.LogWarning("解绑Gamecenter检测回调：" + result);
                string ret = GetCallBackData(result, "ret");
                if (int.Parse(ret) == SDK_SUCCESS)
                {
                    _GameCenterNick = string.Empty;
                    _isBindGameCenter = false;
                }
                XLua.LuaFunction lua_SDK_UnBindaccountCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_OperateAcctionCallBack");
                if (lua_SDK_UnBindaccountCallBack != null)
                {
                    lua_SDK_UnBindaccountCallBack.Call();
                }
            }
            /// <summary>
            /// Replaces the cached share count with the value field when ret is 1: ret,1,value,4
            /// gives 4. SDK_LoginCallBack requests this after a successful login.
            /// </summary>
            private void SDK_ShareCountCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_UnBindGamecenterCallBack Error!!");
                    return;
                }
                Debug.LogWarning("分享次数查询回调：" + result);
                string ret = GetCallBackData(result, "ret");
                string value= GetCallBackData(result, "value");
                if (int.Parse(ret) == SDK_SUCCESS)
                {
                    _ShareCount = int.Parse(value);

                }
            }
            /// <summary>
            /// Counts a successful share locally instead of asking again, so ShareCount is the
            /// login-time value plus the shares made since. Only successful shares reach Lua, which
            /// receives the new count.
            /// </summary>
            private void SDK_ShareCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_UnBindGamecenterCallBack Error!!");
                    return;
                }
                Debug.LogWarning("分享回调：" + result);
                string ret = GetCallBackData(result, "ret");
                if (int.Parse(ret) == SDK_SUCCESS)
                {
                    _ShareCount += 1;
                    XLua.LuaFunction lua_SDK_ShareCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_ShareCallBack");
                    if (lua_SDK_ShareCallBack != null)
                    {
                        lua_SDK_ShareCallBack.Call(ShareCount);
                    }
                }

            }
            /// <summary>
            /// Passes a non-empty comment reply unchanged to the Lua global of the same name.
            /// </summary>
            private void SDK_CommentCallBack(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_CommentCallBack Error!!");
                    return;
                }
                Debug.LogWarning("评论回调：" + result);
                XLua.LuaFunction lua_SDK_CommentCallBack = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_CommentCallBack");
                if (lua_SDK_CommentCallBack != null)
                {
                    lua_SDK_CommentCallBack.Call(result);
                }
            }
            /// <summary>
            /// Only logs the payment reply; nothing is stored or forwarded.
            /// </summary>
            private void SDK_PayCallBack(string result)
            {
                Debug.LogWarning("支付回调：" + result);
            }

            /// <summary>
            /// Reads replies made of keys and values alternating between commas, and returns the
            /// element after the first element equal to key. For ret,1,nickname,n1 and key
            /// nickname, it returns n1. A missing key gives an empty string. A value cannot contain
            /// a comma, because each comma starts a new element.
            /// </summary>
            private string GetCallBackData(string result, string key)
            {
                string[] strArray = result.Split(',');
                for (int i = 0; i < strArray.Length; i++)
                {
                    if (strArray[i].Equals(key))
                    {
                        return strArray[i + 1];
                    }
                }
                return string.Empty;
            }

            #endregion

            #region Properties


            /// <summary>
            /// Read-only views of the static caches. Each returns its default until the matching
            /// reply has been handled.
            /// </summary>
            public string Agent { get { return _Agent; } }

            public string Channel { get { return _Channel; } }

            public string Mac { get { return _Mac; } }

            public string Idfa { get { return _Idfa; } }

            public string Imei { get { return _Imei; } }

            public string AndroidID { get { return _AndroidID; } }

            public string NpcDev { get { return _NpcDev; } }

            public string DiskSpace { get { return _DiskSpace; } }

            public bool IsBindGoogle { get { return _IsBindGoogle; } }

            public bool IsBindFacebook { get { return _IsBindFacebook; } }

            public bool IsBindGameCenter { get { return _isBindGameCenter; } }

            public string GameCenterNick { get { return _GameCenterNick; } }

            public string FacebookNick { get { return _FacebookNick; } }

            public string GoogleNick { get { return _GoogleNick; } }

            public int ShareCount { get { return _ShareCount; } }

            public string UniqueId { get { return _uniqueId; } }
            public string GaId { get { return _gaid; } }
            public string OS { get { return _OS; } }

            #endregion

            #region get SDK数据回调

            /// <summary>
            /// Accepts only the fixed form ret,1,value,X and stores X: ret,1,value,abc sets the
            /// agent to abc. A ret of 0, or any other ret, leaves the cache unchanged. A value
            /// containing a comma keeps only its first piece.
            /// </summary>
            private void SDK_GetSdkDataAgent(string result)
            {
                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _Agent = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }

            /// <summary>
            /// Same form and rules as the agent reply, for the channel.
            /// </summary>
            private void SDK_GetSdkDataChannel(string result)
            {
                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _Channel = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }

            private void SDK_GetMac(string result)
            {
                //"ret,1,value,"+ mac地址：如果没有获取到，返回“无”
                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _Mac = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }

            /// <summary>
            /// Same ret,1,value,X form, for the idfa.
            /// </summary>
            private void SDK_GetIdfa(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _Idfa = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }

            /// <summary>
            /// Same ret,1,value,X form, for the imei.
            /// </summary>
            private void SDK_GetImei(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _Imei = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }

            /// <summary>
            /// Same ret,1,value,X form, for the Android id.
            /// </summary>
            private void SDK_GetAndroidID(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _AndroidID = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }
            /// <summary>
            /// Same ret,1,value,X form, for NpcDev.
            /// </summary>
            private void SDK_GetNpcDev(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _NpcDev = sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }




            /// <summary>
            /// Stores the unique id from ret,1,value,X and the gaid from an optional value2 pair.
            /// ret,1,value,u1,value2,g1 sets both. ret,1,value,u1 falls back to Unity's
            /// deviceUniqueIdentifier for the gaid. After parsing it starts all four launch
            /// reports, whatever ret was, and they read these ids; if ret was not 1, they carry
            /// whatever ids are cached, empty by default.
            /// </summary>
            private void SDK_GetUniqueId(string result)
            {
                Debug.Log("SDK_GetUniqueId: " + result);
                //ret,1,value,xx
                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    if (sArray[2].Equals("value"))
                    {
                        _uniqueId = sArray[3];
                    }
                    // More than four elements means an extra pair follows. If element 4 is not
                    // value2, the gaid is left as it was.
                    if (sArray.Length > 4)
                    {
                        if (sArray[4].Equals("value2"))
                        {
                            _gaid = sArray[5];
                        }
                    }
                    else
                    {
                        _gaid = SystemInfo.deviceUniqueIdentifier;
                    }
            }

            RequestFirstOpen();
                RequestOpen();
                RequestSDKFirstOpen();
                RequestSDKOpen();
            }

            /// <summary>
            /// Overwrites the default pc only on a successful ret,1,value,X reply. Other replies
            /// change nothing.
            /// </summary>
            private void SDK_GetOS(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _OS = sArray[3];
                    }
                }
            }

            /// <summary>
            /// Stores the free-space value as text. The default "0" stays until a successful reply
            /// arrives.
            /// </summary>
            private void SDK_GetDiskSpace(string result)
            {

                string[] sArray = result.Split(',');
                if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_SUCCESS)
                {
                    //请求成功，继续解析数据
                    if (sArray[2].Equals("value"))
                    {
                        _DiskSpace =sArray[3];
                    }
                }
                else if (sArray[0].Equals("ret") && int.Parse(sArray[1]) == SDK_FAIL)
                {
                    //请求失败
                }
            }






            #endregion

            /// <summary>
            /// Receives replies to CallPlatformAction calls that name it, such as logCustomInfo
            /// from Initialized, and passes the raw text to the Lua global of the same name.
            /// </summary>
            private void SDK_PlatformCallback(string result)
            {
                if (string.IsNullOrEmpty(result))
                {
                    Debug.LogError("SDK_PlatformCallback Error!!");
                    return;
                }
                Debug.LogWarning("通用方法回调：" + result);
                XLua.LuaFunction lua_SDK_PlatformCallback = ClientApp.Lua.Env.Global.GetInPath<XLua.LuaFunction>("SDK_PlatformCallback");
                if (lua_SDK_PlatformCallback != null)
                {
                    lua_SDK_PlatformCallback.Call(result);
                }
            }
            /// <summary>
            /// Sends the startInit tracking event on the second Update call; later frames only
            /// advance the counter. With the switch off, CallDataTracking returns without sending.
            /// </summary>
            private void Update()
            {
                if ((++_frameCount) == 2)
                {
                    CallDataTracking("startInit", null);

                }

            }
        }
    }
}
