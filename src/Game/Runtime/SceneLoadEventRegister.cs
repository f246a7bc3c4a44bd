/*
 * Subscribes in Start to the framework's scene-load success, progress and failure events and
 * relays each one to callbacks carried in the load request's user data. When that user data is a
 * SceneLoadEvent, its Success, Update or Failure delegate gets the scene asset name plus the
 * duration, progress or error message, and its own userData. On success the handler also makes the
 * scene at SceneExtension.ActiveScenePath the active one. When the user data is a SceneLuaData
 * instead, it builds a "[SceneLogic]" object in the loaded scene and runs its Lua init and enter
 * steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    /// <summary>
    /// Scene加载事件注册
    /// </summary>
    public class SceneLoadEventRegister : MonoBehaviour
    {
        private void Start()
        {
            // Subscription happens in Start, so load events raised before this component has
            // started are not seen here.
            var eventcomponent = GameEntry.GetComponent<EventComponent>();
            eventcomponent.Subscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            eventcomponent.Subscribe(LoadSceneUpdateEventArgs.EventId, OnLoadUpdate);
            eventcomponent.Subscribe(LoadSceneFailureEventArgs.EventId, OnLoadSceneFailure);
        }

        /// <summary>
        /// 加载场景成功回调
        /// </summary>
        private void OnLoadSceneSuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadSceneSuccessEventArgs args = e as LoadSceneSuccessEventArgs;
            // The loaded scene is found by the short name that SceneComponent derives from the
            // asset name, and is kept as the target for the logic object created below.
            var scene = SceneManager.GetSceneByName(SceneComponent.GetSceneName(args.SceneAssetName));
            // The active scene becomes the one at SceneExtension.ActiveScenePath, not necessarily
            // the scene just loaded.
            SceneManager.SetActiveScene(SceneManager.GetSceneByPath(SceneExtension.ActiveScenePath));

            SceneLoadEvent loadEvent = args.UserData as SceneLoadEvent;
            if (loadEvent != null && loadEvent.Success != null)
            {
                loadEvent.Success(args.SceneAssetName, args.Duration, loadEvent.userData);
            }

            SceneLuaData data = args.UserData as SceneLuaData;
            if (data != null)
            {
                // 创建对象
                GameObject go = new GameObject("[SceneLogic]");
                // Placing the object in the loaded scene ties it to that scene, so unloading the
                // scene destroys it and SceneLogic.OnDestroy releases its Lua environment.
                SceneManager.MoveGameObjectToScene(go, scene);
                var comp = go.GetOrAddComponent<SceneLogic>();
                comp.SceneAssetName = args.SceneAssetName;

                // OnInit must come first, because it runs the script and binds the Lua hooks that
                // OnEnter calls.
                comp.OnInit(data);                
                comp.OnEnter(data);
            }
        }

        /// <summary>
        /// 加载进度更新回调
        /// </summary>
        private void OnLoadUpdate(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadSceneUpdateEventArgs args = e as LoadSceneUpdateEventArgs;
            SceneLoadEvent loadEvent = args.UserData as SceneLoadEvent;
            // Loads started without a SceneLoadEvent get no progress forwarding.
            if (loadEvent == null) return;
            if (loadEvent.Update != null)
            {
                // 转发回调
                loadEvent.Update(args.SceneAssetName, args.Progress, loadEvent.userData);
            }
        }

        /// <summary>
        /// 加载场景失败回调
        /// </summary>
        private void OnLoadSceneFailure(object sender, GameFramework.Event.GameEventArgs e)
        {
            LoadSceneFailureEventArgs args = e as LoadSceneFailureEventArgs;
            SceneLoadEvent loadEvent = args.UserData as SceneLoadEvent;
            // As with progress, failures of loads without a SceneLoadEvent are dropped here.
            if (loadEvent == null) return;
            if (loadEvent.Failure != null)
            {
                // 转发回调
                loadEvent.Failure(args.SceneAssetName, args.ErrorMessage, loadEvent.userData);
            }
        }
    }
}
