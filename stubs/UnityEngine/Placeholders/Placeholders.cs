// Stand-in for the UnityEngine.UI, UnityEngine.Networking and UnityEngine.SocialPlatforms namespaces that src imports but uses nothing from (replacement for the Unity engine).
namespace UnityEngine.UI
{
    public static class UiNamespaceStandIn
    {
    }
}

namespace UnityEngine.Networking
{
    public static class NetworkingNamespaceStandIn
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public static class SocialPlatformsNamespaceStandIn
    {
    }
}
