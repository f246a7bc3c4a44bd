/*
 * Acts as the game's static entry point. In Start it sets the active scene path, the platform
 * name, the default UI font and the loading model, and lowers the screen resolution if needed. It
 * then caches each framework component from GameEntry into static properties, which the rest of
 * the code reads as ClientApp.X. Update turns the Escape key into a UI back action, OnDestroy
 * clears the FairyGUI root, and Quit shuts the framework down. Every static property stays null
 * until Start has run, so code that reads them must run after it.
 */
using System;
using FairyGUI;
using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using GameFramework.WebRequest;
using UnityEngine;
using UnityGameFramework.Runtime;
using BehaviorDesigner.Runtime;

namespace Game.Runtime
{
    public class ClientApp : MonoBehaviour
    {
        /// <summary>
        /// Prefab loaded from Resources in Start; Resources.Load leaves it null if no asset named
        /// loading_model exists.
        /// </summary>
        public static UnityEngine.GameObject LoadingModel;
        
        /// <summary>
        /// Name of the running RuntimePlatform value, set once in Start.
        /// </summary>
        public static string runPlatform;
        
        #region 版本管理     
        public static ResourceVersionInfo resourceVersionInfo;  //资源版本信息
        
        public static string Version;                           //应用版本
        
        #endregion
        
        #region
        /// <summary>
        /// Each property below is set only by InitGameComponents and holds whatever
        /// GameEntry.GetComponent returned for that type.
        /// </summary>
        public static BaseComponent Base { get; private set; }

        public static DataNodeComponent DataNode { get; private set; }

        public static DataTableComponent DataTable { get; private set; }

        public static DebuggerComponent Debugger { get; private set; }

        public static DownloadComponent Download { get; private set; }

        public static EntityComponent Entity { get; private set; }

        public static EventComponent Event { get; private set; }

        public static FsmComponent Fsm { get; private set; }

        public static LocalizationComponent Localization { get; private set; }

        public static NetworkComponent Network { get; private set; }

        public static ObjectPoolComponent ObjectPool { get; private set; }

        public static ProcedureComponent Procedure { get; private set; }

        public static ResourceComponent Resource { get; private set; }

        public static SceneComponent Scene { get; private set; }

        public static SettingComponent Setting { get; private set; }

        public static SoundComponent Sound { get; private set; }

        public static UIComponent UI { get; private set; }

        public static WebRequestComponent WebRequest { get; private set; }

        public static XLuaComponent Lua { get; private set; }

        public static UINativeComponent UINative { get; private set; }
        
        public static TimerComponent Timer{get;private set;}
        
        public static UIPackageManager UIPackage{get;private set;}
        
        public static PreLoadComponent PreLoad{get;private set;}
        
        public static QualitySettingComponent QualitySetting{get;private set;}
        
        public static BehaviorAsset BehaviorAsset{get;private set;}
        
        public static SDKComponent SDK{get;private set;}

        #endregion

        /// <summary>
        /// Reads FairyGUI's current touch target on every access; nothing is cached.
        /// </summary>
        public static FairyGUI.GObject touchTarget
        {
            get { return FairyGUI.GRoot.inst.touchTarget;}
        }

        /// <summary>
        /// Resolution chosen by setDesignContentScale. Both stay 0 until a display larger than the
        /// design size is found, and while they are 0 each call recomputes.
        /// </summary>
        private static int scaleWidth = 0;
        private static int scaleHeight = 0;

        /// <summary>
        /// Lowers the resolution to a design size stretched to the display's aspect ratio, but only
        /// when that size is smaller than the display. Example: a 2560x1440 display uses the
        /// 1920x1080 design. Both ratios are 16:9, so neither side is stretched. The scale is
        /// 1920/2560 = 0.75, below 1, so 1920x1080 is stored, then made odd as 1921 and applied
        /// full screen. A 1280x720 display gives a scale of 1.0 and keeps its resolution.
        /// </summary>
        public static void setDesignContentScale()
        {            
            if (scaleWidth == 0 && scaleHeight == 0)
            {
                int WIDTH =  Screen.currentResolution.width;
                int HEIGHT = Screen.currentResolution.height;
                int d_width = 1280;
                int d_height = 720;
                if(HEIGHT >= 1080)
                {
                    d_width = 1920;
                    d_height = 1080;
                }
                float designRatio = (float)d_width / (float)d_height;
                float currRatio = (float)WIDTH / (float)HEIGHT;

                // The design side along the screen's wider axis grows until the design size
                // matches the screen's aspect ratio; the other side stays fixed.
                if (designRatio < currRatio)
                {
                    d_width = Mathf.FloorToInt(d_height * currRatio);
                }
                else if (designRatio > currRatio)
                {
                    d_height = Mathf.FloorToInt(d_width / currRatio);
                }

                float scale = (float)d_width / (float)WIDTH;

                if (scale < 1.0f)
                {
                    scaleWidth = d_width;
                    scaleHeight = d_height;
                }
            }

            if (scaleWidth > 0 && scaleHeight > 0)
            {
                // The width is nudged by one pixel to the neighbouring odd or even value. Because
                // the stored width changes, each later call flips it back, 1921 to 1920 and so on.
                if(scaleWidth % 2 == 0)
                {
                    scaleWidth = scaleWidth + 1;
                }
                else{
                    scaleWidth = scaleWidth - 1;
                }
                Screen.SetResolution(scaleWidth, scaleHeight, true);
            }
        }
        // 设置app屏幕亮度 （仅仅想app有效
        float SystemScreenBrightness = -0.1f;

        /// <summary>
        /// On Android only, posts a change of the window's screenBrightness to the activity's UI
        /// thread; other platforms ignore the call. The first call stores the window's original
        /// value in SystemScreenBrightness, whose -0.1 start value marks it as not yet read.
        /// </summary>
        void SetApplicationBrightnessTo(float Brightness)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject Activity = null;
 
                Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                    GetStatic<AndroidJavaObject>("currentActivity");
 
                Activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                    {
                        AndroidJavaObject Window = null;
                        AndroidJavaObject Params = null;
 
                        Window = Activity.Call<AndroidJavaObject>("getWindow");
                        Params = Window.Call<AndroidJavaObject>("getAttributes");
 
                        if (SystemScreenBrightness == -0.1f)
                        {
                            SystemScreenBrightness = Params.Get<float>("screenBrightness");
                        }
                        Params.Set<float>("screenBrightness", Brightness);
                        Window.Call("setAttributes", Params);
                    }
                ));
            }

        }
        

        private void Start()
        {
            SceneExtension.ActiveScenePath = "Assets/Game/Start.unity";
            ClientApp.runPlatform = UnityEngine.Application.platform.ToString();
            UIConfig.defaultFont = "SOURCEHANSANSCN-MEDIUM";
            LoadingModel = Resources.Load<UnityEngine.GameObject>("loading_model");
            setDesignContentScale();            
            InitGameComponents();
        }
               
        private void Update()
        {
            // On Android the back button also reports as Escape, so it triggers the same UI back
            // handling.
            if (Input.GetKeyDown(KeyCode.Escape))
                UI.EscapeUI();
        }

        private void OnDestroy()
        {
            #region 解决编辑器下FairyGUI报错的问题
            // Removes and disposes every FairyGUI child of GRoot when this object goes away.
            GRoot.inst.RemoveChildren(0, GRoot.inst.numChildren, true);
            #endregion
        }
        /// <summary>
        /// Shuts the framework down through GameEntry with the Quit type; the static properties are
        /// not cleared.
        /// </summary>
        public static void Quit(){
            GameEntry.Shutdown(ShutdownType.Quit);
        }


        private void OnApplicationQuit()
        {}

        /// <summary>
        /// Fills every static property in one pass from GameEntry; called only from Start.
        /// </summary>
        private void InitGameComponents()
        {            
            Base = GameEntry.GetComponent<BaseComponent>();
            DataNode = GameEntry.GetComponent<DataNodeComponent>();            
            DataTable = GameEntry.GetComponent<DataTableComponent>();
            Debugger = GameEntry.GetComponent<DebuggerComponent>();
            Download = GameEntry.GetComponent<DownloadComponent>();
            Entity = GameEntry.GetComponent<EntityComponent>();
            Event = GameEntry.GetComponent<EventComponent>();
            Fsm = GameEntry.GetComponent<FsmComponent>();
            Localization = GameEntry.GetComponent<LocalizationComponent>();
            Network = GameEntry.GetComponent<NetworkComponent>();
            ObjectPool = GameEntry.GetComponent<ObjectPoolComponent>();
            Procedure = GameEntry.GetComponent<ProcedureComponent>();
            Resource = GameEntry.GetComponent<ResourceComponent>();
            Scene = GameEntry.GetComponent<SceneComponent>();
            Setting = GameEntry.GetComponent<SettingComponent>();
            Sound = GameEntry.GetComponent<SoundComponent>();
            UI = GameEntry.GetComponent<UIComponent>();
            WebRequest = GameEntry.GetComponent<WebRequestComponent>();
            Lua = GameEntry.GetComponent<XLuaComponent>();
            UINative = GameEntry.GetComponent<UINativeComponent>();
            Timer = GameEntry.GetComponent<TimerComponent>();         
            UIPackage = GameEntry.GetComponent<UIPackageManager>(); 
            PreLoad = GameEntry.GetComponent<PreLoadComponent>(); 
            QualitySetting = GameEntry.GetComponent<QualitySettingComponent>(); 
            BehaviorAsset = GameEntry.GetComponent<BehaviorAsset>();
            SDK = GameEntry.GetComponent<SDKComponent>();
        }
        
        
    }
}
