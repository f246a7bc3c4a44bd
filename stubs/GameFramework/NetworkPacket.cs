// Stand-in for GameFramework's network packet types (replacement for GameFramework).
namespace GameFramework.Network
{
    /// <summary>A message of a network channel; pooled through ReferencePool.</summary>
    public abstract class Packet : IReference
    {
        public abstract int Id
        {
            get;
        }

        public abstract void Clear();
    }

    /// <summary>What the channel helper reads from the header bytes: the length of the body that follows.</summary>
    public interface IPacketHeader
    {
        int PacketLength
        {
            get;
        }
    }

    /// <summary>Receives the packets whose Id equals its own Id, on the main thread.</summary>
    public interface IPacketHandler
    {
        int Id
        {
            get;
        }

        void Handle(object sender, Packet packet);
    }
}
