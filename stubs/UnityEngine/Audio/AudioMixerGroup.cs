// Stand-in for UnityEngine.Audio's AudioMixerGroup (replacement for the Unity engine).
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
