// Stand-in for GameFramework.Resource: load callbacks, statuses and resource modes (replacement for GameFramework).
namespace GameFramework.Resource
{
    public enum ResourceMode : byte
    {
        Unspecified = 0,
        Package,
        /// <summary>
        /// GameFramework also defines UpdatableWhilePlaying; this stub leaves it out.
        /// </summary>
        Updatable
    }

    public enum LoadResourceStatus : byte
    {
        Success = 0,
        NotExist,
        NotReady,
        DependencyError,
        TypeError,
        AssetError
    }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public delegate void LoadAssetUpdateCallback(string assetName, float progress, object userData);

    public delegate void LoadAssetDependencyAssetCallback(string assetName, string dependencyAssetName, int loadedCount, int totalCount, object userData);

    public delegate void InitResourcesCompleteCallback();

    /// <summary>
    /// Called with the file's bytes, or with null bytes and an error message when the file cannot be read.
    /// </summary>
    public delegate void LoadBytesCallback(string fileUri, byte[] bytes, string errorMessage);

    public delegate void UnloadSceneSuccessCallback(string sceneAssetName, object userData);

    public delegate void UnloadSceneFailureCallback(string sceneAssetName, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback)
            : this(loadAssetSuccessCallback, null, null, null)
        {
        }

        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
            : this(loadAssetSuccessCallback, loadAssetFailureCallback, null, null)
        {
        }

        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback, LoadAssetUpdateCallback loadAssetUpdateCallback, LoadAssetDependencyAssetCallback loadAssetDependencyAssetCallback)
        {
            if (loadAssetSuccessCallback == null)
            {
                throw new GameFrameworkException("Load asset success callback is invalid.");
            }
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
            LoadAssetUpdateCallback = loadAssetUpdateCallback;
            LoadAssetDependencyAssetCallback = loadAssetDependencyAssetCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; private set; }

        public LoadAssetFailureCallback LoadAssetFailureCallback { get; private set; }

        public LoadAssetUpdateCallback LoadAssetUpdateCallback { get; private set; }

        public LoadAssetDependencyAssetCallback LoadAssetDependencyAssetCallback { get; private set; }
    }

    public sealed class UnloadSceneCallbacks
    {
        public UnloadSceneCallbacks(UnloadSceneSuccessCallback unloadSceneSuccessCallback)
            : this(unloadSceneSuccessCallback, null)
        {
        }

        public UnloadSceneCallbacks(UnloadSceneSuccessCallback unloadSceneSuccessCallback, UnloadSceneFailureCallback unloadSceneFailureCallback)
        {
            if (unloadSceneSuccessCallback == null)
            {
                throw new GameFrameworkException("Unload scene success callback is invalid.");
            }
            UnloadSceneSuccessCallback = unloadSceneSuccessCallback;
            UnloadSceneFailureCallback = unloadSceneFailureCallback;
        }

        public UnloadSceneSuccessCallback UnloadSceneSuccessCallback { get; private set; }

        public UnloadSceneFailureCallback UnloadSceneFailureCallback { get; private set; }
    }
}
