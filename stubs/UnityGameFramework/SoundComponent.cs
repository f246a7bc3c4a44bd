// Stand-in for UnityGameFramework.Runtime's SoundComponent, sound groups and sound helpers (replacement for UnityGameFramework).
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using GameFramework.Sound;
using UnityEngine;
using UnityEngine.Audio;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Plays sounds by serial id in groups of a fixed number of agents; audio itself is a stand-in (a playing
    /// sound is a record with its asset, priority, loop flag and bound entity, kept until stopped or replaced).
    /// </summary>
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private sealed class PlayingSound
        {
            public int SerialId;
            public string SoundAssetName;
            public object SoundAsset;
            public int Priority;
            public PlaySoundParams Params;
            public Entity BindingEntity;
            public bool Loading;
        }

        private sealed class SoundGroup
        {
            public string Name;
            public bool AvoidBeingReplacedBySamePriority;
            public bool Mute;
            public float Volume;
            public int AgentCount;
            public SoundGroupHelperBase Helper;
            public readonly List<PlayingSound> Playing = new List<PlayingSound>();
        }

        private readonly Dictionary<string, SoundGroup> m_SoundGroups = new Dictionary<string, SoundGroup>();
        private readonly Dictionary<int, SoundGroup> m_Loading = new Dictionary<int, SoundGroup>();
        private int m_Serial;
        private SoundHelperBase m_SoundHelper;

        protected override void Awake()
        {
            base.Awake();
            GameObject helper = new GameObject("Sound Helper");
            helper.transform.SetParent(transform);
            m_SoundHelper = helper.AddComponent<DefaultSoundHelper>();
            ComponentModule<SoundComponent>.Register(0, OnFrameworkUpdate, OnFrameworkShutdown);
        }

        public bool HasSoundGroup(string soundGroupName)
        {
            return !string.IsNullOrEmpty(soundGroupName) && m_SoundGroups.ContainsKey(soundGroupName);
        }

        /// <summary>
        /// Adds a group of soundAgentHelperCount agents with its helper object; false if the name is taken.
        /// </summary>
        public bool AddSoundGroup(string soundGroupName, bool soundGroupAvoidBeingReplacedBySamePriority, bool soundGroupMute, float soundGroupVolume, int soundAgentHelperCount)
        {
            if (string.IsNullOrEmpty(soundGroupName) || HasSoundGroup(soundGroupName))
            {
                return false;
            }
            GameObject helper = new GameObject("Sound Group - " + soundGroupName);
            helper.transform.SetParent(transform);
            m_SoundGroups.Add(soundGroupName, new SoundGroup
            {
                Name = soundGroupName,
                AvoidBeingReplacedBySamePriority = soundGroupAvoidBeingReplacedBySamePriority,
                Mute = soundGroupMute,
                Volume = soundGroupVolume,
                AgentCount = soundAgentHelperCount,
                Helper = helper.AddComponent<DefaultSoundGroupHelper>()
            });
            return true;
        }

        /// <summary>
        /// Plays the sound asset in the group; returns its serial id, or 0 when the group does not exist.
        /// The asset loads on the next update; a missing asset or a full group (no agent playing a lower
        /// priority sound) drops the sound.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, int priority, PlaySoundParams playSoundParams, Entity bindingEntity)
        {
            SoundGroup group;
            if (string.IsNullOrEmpty(soundAssetName) || soundGroupName == null || !m_SoundGroups.TryGetValue(soundGroupName, out group))
            {
                Debug.LogWarning("Play sound '" + soundAssetName + "' failure: sound group '" + soundGroupName + "' is not exist.");
                // Returns 0 and only logs a warning when the asset name is empty or the group is
                // missing. UnityGameFramework instead takes a new serial id first and reports the
                // failure through its play sound failure path. Callers of this stub must therefore
                // treat 0 as meaning no sound.
                return 0;
            }
            int serialId = ++m_Serial;
            PlayingSound sound = new PlayingSound
            {
                SerialId = serialId,
                SoundAssetName = soundAssetName,
                Priority = priority,
                Params = playSoundParams ?? new PlaySoundParams(),
                BindingEntity = bindingEntity,
                Loading = true
            };
            m_Loading.Add(serialId, group);
            ResourceComponent resource = GameEntry.GetComponent<ResourceComponent>();
            resource.LoadAsset(soundAssetName, new LoadAssetCallbacks(OnLoadSoundSuccess, OnLoadSoundFailure), sound);
            return serialId;
        }

        private void OnLoadSoundSuccess(string soundAssetName, object soundAsset, float duration, object userData)
        {
            PlayingSound sound = (PlayingSound)userData;
            SoundGroup group;
            if (!m_Loading.TryGetValue(sound.SerialId, out group))
            {
                m_SoundHelper.ReleaseSoundAsset(soundAsset);
                return;
            }
            m_Loading.Remove(sound.SerialId);
            sound.SoundAsset = soundAsset;
            sound.Loading = false;
            // Nothing here ever ends on its own, so a one-shot holds its slot until something
            // stops or replaces it. In UnityGameFramework, an agent whose clip has finished is
            // free again. Example: AgentCount 2, two priority-0 one-shots already in Playing, and
            // AvoidBeingReplacedBySamePriority true. A third priority-0 sound finds
            // lowest.Priority 0, which is not below 0, so it is dropped even if both earlier clips
            // would have ended long ago.
            if (group.Playing.Count >= group.AgentCount)
            {
                PlayingSound lowest = null;
                foreach (PlayingSound playing in group.Playing)
                {
                    if (lowest == null || playing.Priority < lowest.Priority)
                    {
                        lowest = playing;
                    }
                }
                bool replace = lowest != null && (lowest.Priority < sound.Priority || (!group.AvoidBeingReplacedBySamePriority && lowest.Priority == sound.Priority));
                if (!replace)
                {
                    Debug.LogWarning("Play sound '" + soundAssetName + "' failure: no free agent in sound group '" + group.Name + "'.");
                    m_SoundHelper.ReleaseSoundAsset(soundAsset);
                    return;
                }
                Stop(group, lowest);
            }
            group.Playing.Add(sound);
        }

        private void OnLoadSoundFailure(string soundAssetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            PlayingSound sound = (PlayingSound)userData;
            if (m_Loading.Remove(sound.SerialId))
            {
                Debug.LogWarning("Play sound '" + soundAssetName + "' failure: " + errorMessage);
            }
        }

        /// <summary>
        /// Stops a playing or loading sound; false for an unknown or finished serial id.
        /// </summary>
        public bool StopSound(int serialId)
        {
            if (m_Loading.Remove(serialId))
            {
                return true;
            }
            foreach (SoundGroup group in m_SoundGroups.Values)
            {
                PlayingSound sound = group.Playing.Find(s => s.SerialId == serialId);
                if (sound != null)
                {
                    Stop(group, sound);
                    return true;
                }
            }
            return false;
        }

        private void Stop(SoundGroup group, PlayingSound sound)
        {
            group.Playing.Remove(sound);
            if (sound.SoundAsset != null)
            {
                m_SoundHelper.ReleaseSoundAsset(sound.SoundAsset);
            }
        }

        /// <summary>
        /// A sound bound to an entity stops when the entity is hidden or destroyed.
        /// </summary>
        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            foreach (SoundGroup group in m_SoundGroups.Values)
            {
                foreach (PlayingSound sound in group.Playing.ToArray())
                {
                    if (ReferenceEquals(sound.BindingEntity, null))
                    {
                        continue;
                    }
                    if (sound.BindingEntity == null || sound.BindingEntity.Logic == null || !sound.BindingEntity.Logic.Available)
                    {
                        Stop(group, sound);
                    }
                }
            }
        }

        private void OnFrameworkShutdown()
        {
            m_Loading.Clear();
            foreach (SoundGroup group in m_SoundGroups.Values)
            {
                group.Playing.Clear();
            }
        }
    }

    public abstract class SoundHelperBase : MonoBehaviour
    {
        public abstract void ReleaseSoundAsset(object soundAsset);
    }

    /// <summary>
    /// Releases sound assets through the ResourceComponent.
    /// </summary>
    public class DefaultSoundHelper : SoundHelperBase
    {
        public override void ReleaseSoundAsset(object soundAsset)
        {
            ResourceComponent resource = GameEntry.GetComponent<ResourceComponent>();
            if (resource != null)
            {
                resource.UnloadAsset(soundAsset);
            }
        }
    }

    public abstract class SoundGroupHelperBase : MonoBehaviour
    {
        public AudioMixerGroup AudioMixerGroup { get; set; }
    }

    public class DefaultSoundGroupHelper : SoundGroupHelperBase
    {
    }
}
