namespace Game.Runtime
{
    /// <summary>
    /// Callbacks of one scene load, each given the scene asset name and userData.
    /// </summary>
    public delegate void LoadSceneSuccess(string sceneAssetName, float duration, object userData);

    public delegate void LoadSceneUpdate(string sceneAssetName, float progress, object userData);

    public delegate void LoadSceneFailure(string sceneAssetName, string errorMessage, object userData);
}
