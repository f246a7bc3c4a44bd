// Stand-in for GameFramework's updatable-resource result and callback types (replacement for GameFramework).
namespace GameFramework.Resource
{
    public enum CheckVersionListResult
    {
        Updated = 0,
        NeedUpdate
    }

    public delegate void UpdateVersionListSuccessCallback(string downloadPath, string downloadUri);

    public delegate void UpdateVersionListFailureCallback(string downloadUri, string errorMessage);

    public delegate void CheckResourcesCompleteCallback(bool needUpdateResources, int removedCount, int updateCount, int updateTotalLength, int updateTotalZipLength);

    public delegate void UpdateResourcesCompleteCallback();

    public sealed class UpdateVersionListCallbacks
    {
        public UpdateVersionListCallbacks(UpdateVersionListSuccessCallback updateVersionListSuccessCallback)
            : this(updateVersionListSuccessCallback, null)
        {
        }

        public UpdateVersionListCallbacks(UpdateVersionListSuccessCallback updateVersionListSuccessCallback, UpdateVersionListFailureCallback updateVersionListFailureCallback)
        {
            if (updateVersionListSuccessCallback == null)
            {
                throw new GameFrameworkException("Update version list success callback is invalid.");
            }

            UpdateVersionListSuccessCallback = updateVersionListSuccessCallback;
            UpdateVersionListFailureCallback = updateVersionListFailureCallback;
        }

        public UpdateVersionListSuccessCallback UpdateVersionListSuccessCallback
        {
            get;
        }

        public UpdateVersionListFailureCallback UpdateVersionListFailureCallback
        {
            get;
        }
    }
}
