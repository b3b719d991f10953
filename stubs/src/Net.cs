// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net types around NetworkSession: gamers,
// packets, event arguments and the found sessions. The session itself is in NetworkSession.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        SystemLink,
    }

    public enum NetworkSessionState
    {
        Lobby,
        Playing,
        Ended,
    }

    /// <summary>
    /// Every packet goes over TCP, so all packets are reliable and in order.
    /// </summary>
    public enum SendDataOptions
    {
        None,
    }

    /// <summary>
    /// Search properties of a session; the stand-in matches on none.
    /// </summary>
    public class NetworkSessionProperties
    {
    }

    /// <summary>
    /// A gamer in a network session.
    /// </summary>
    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(string gamertag, bool isHost)
            : base(gamertag)
        {
            IsHost = isHost;
        }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }

        public bool IsHost { get; private set; }
    }

    /// <summary>
    /// The gamer of this machine in a network session, who sends and receives the packets.
    /// </summary>
    public class LocalNetworkGamer : NetworkGamer
    {
        NetworkSession session;
        Queue<KeyValuePair<NetworkGamer, byte[]>> packets = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, string gamertag, bool isHost)
            : base(gamertag, isHost)
        {
            this.session = session;
        }

        public bool IsDataAvailable
        {
            get { return packets.Count > 0; }
        }

        /// <summary>
        /// Sends the written data to every remote gamer and empties the writer.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            session.SendData(data.TakeData());
        }

        /// <summary>
        /// Puts the oldest received packet into the reader and returns its length.
        /// </summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = packets.Dequeue();
            sender = packet.Key;
            data.SetData(packet.Value);
            return packet.Value.Length;
        }

        internal void Enqueue(NetworkGamer sender, byte[] data)
        {
            packets.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(sender, data));
        }
    }

    /// <summary>
    /// Writes the data of one packet.
    /// </summary>
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public void Write(Vector3 value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
        }

        /// <summary>
        /// Returns the written bytes and empties the writer for the next packet.
        /// </summary>
        internal byte[] TakeData()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }
    }

    /// <summary>
    /// Reads the data of one received packet.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        public Vector3 ReadVector3()
        {
            return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        }

        internal void SetData(byte[] data)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    /// <summary>
    /// A session found by NetworkSession.Find.
    /// </summary>
    public class AvailableNetworkSession
    {
        internal AvailableNetworkSession(string hostGamertag, int openPublicGamerSlots)
        {
            HostGamertag = hostGamertag;
            OpenPublicGamerSlots = openPublicGamerSlots;
        }

        public string HostGamertag { get; private set; }

        public int OpenPublicGamerSlots { get; private set; }
    }

    /// <summary>
    /// The sessions found by NetworkSession.Find; it holds nothing that needs releasing.
    /// </summary>
    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }

        public void Dispose()
        {
        }
    }
}
