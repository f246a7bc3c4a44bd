// Stand-in for UnityGameFramework's NetworkComponent (replacement for UnityGameFramework).
using System.Collections.Generic;
using GameFramework;
using GameFramework.Network;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public class NetworkComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, NetworkTcpChannel> m_NetworkChannels = new Dictionary<string, NetworkTcpChannel>();

        public int NetworkChannelCount => m_NetworkChannels.Count;

        public bool HasNetworkChannel(string name)
        {
            return m_NetworkChannels.ContainsKey(name ?? string.Empty);
        }

        public INetworkChannel GetNetworkChannel(string name)
        {
            m_NetworkChannels.TryGetValue(name ?? string.Empty, out NetworkTcpChannel networkChannel);
            return networkChannel;
        }

        /// <summary>Creates a TCP channel; the helper's Initialize runs at once.</summary>
        public INetworkChannel CreateNetworkChannel(string name, ServiceType serviceType, INetworkChannelHelper networkChannelHelper)
        {
            if (HasNetworkChannel(name))
            {
                throw new GameFrameworkException("Already exist network channel '" + name + "'.");
            }

            // Every service type gets the same NetworkTcpChannel here, which only records the
            // type; the real network manager builds a different channel class for each service
            // type.
            NetworkTcpChannel networkChannel = new NetworkTcpChannel(this, name, serviceType, networkChannelHelper);
            m_NetworkChannels.Add(networkChannel.Name, networkChannel);
            return networkChannel;
        }

        public bool DestroyNetworkChannel(string name)
        {
            if (!m_NetworkChannels.TryGetValue(name ?? string.Empty, out NetworkTcpChannel networkChannel))
            {
                return false;
            }

            m_NetworkChannels.Remove(networkChannel.Name);
            networkChannel.Shutdown();
            return true;
        }

        private void Update()
        {
            if (m_NetworkChannels.Count == 0)
            {
                return;
            }

            float realElapseSeconds = Time.unscaledDeltaTime;
            foreach (NetworkTcpChannel networkChannel in new List<NetworkTcpChannel>(m_NetworkChannels.Values))
            {
                networkChannel.Update(realElapseSeconds);
            }
        }

        private void OnDestroy()
        {
            foreach (NetworkTcpChannel networkChannel in new List<NetworkTcpChannel>(m_NetworkChannels.Values))
            {
                networkChannel.Shutdown();
            }

            m_NetworkChannels.Clear();
        }
    }
}
