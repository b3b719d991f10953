// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.NetworkSession: a system-link session
// between copies of the game, over TCP to the host's address and port from the settings (loopback
// by default). Each message is framed as a 4-byte length, then a kind byte and its body.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Microsoft.Xna.Framework.GamerServices;
using XnaStubs;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A network session, as its host (which listens) or as a client joined to the host.
    /// </summary>
    public class NetworkSession : IDisposable
    {
        #region Fields

        // Message kinds: a search and its answer, a join and its welcome, a state change and
        // game data.
        const byte FindMessage = (byte)'F', InfoMessage = (byte)'I', JoinMessage = (byte)'J';
        const byte WelcomeMessage = (byte)'W', StateMessage = (byte)'S', DataMessage = (byte)'D';
        const int Timeout = 1000;

        TcpListener listener;
        List<Connection> connections = new List<Connection>();
        Queue<Action> events = new Queue<Action>();
        LocalNetworkGamer localGamer;
        List<NetworkGamer> remoteGamers = new List<NetworkGamer>();
        List<NetworkGamer> allGamers = new List<NetworkGamer>();
        int maxGamers;

        #endregion

        #region Properties and Events

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;

        public bool AllowHostMigration { get; set; }
        public bool AllowJoinInProgress { get; set; }
        public bool IsHost { get; private set; }
        public NetworkSessionState SessionState { get; private set; }
        public GamerCollection<LocalNetworkGamer> LocalGamers { get; private set; }
        public GamerCollection<NetworkGamer> RemoteGamers { get; private set; }
        public GamerCollection<NetworkGamer> AllGamers { get; private set; }

        /// <summary>
        /// Gamer slots a join may take now: none once playing unless joins in progress are allowed.
        /// </summary>
        int OpenSlots
        {
            get { return SessionState == NetworkSessionState.Lobby || AllowJoinInProgress ? maxGamers - allGamers.Count : 0; }
        }

        #endregion

        #region Initialization

        NetworkSession(bool isHost, int maxGamers)
        {
            IsHost = isHost;
            this.maxGamers = maxGamers;
            localGamer = new LocalNetworkGamer(this, Settings.Gamertag, isHost);
            LocalGamers = new GamerCollection<LocalNetworkGamer>(new LocalNetworkGamer[] { localGamer });
            RemoteGamers = new GamerCollection<NetworkGamer>(remoteGamers);
            AllGamers = new GamerCollection<NetworkGamer>(allGamers);
            AddGamer(localGamer);
        }

        /// <summary>
        /// Hosts a session with one local gamer, listening for searches and joins.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            NetworkSession session = new NetworkSession(true, maxGamers);
            session.listener = new TcpListener(Settings.NetHost, Settings.NetPort);
            session.listener.Start();
            return session;
        }

        /// <summary>
        /// Asks the host's address for its session; the collection is empty when nothing there
        /// answers or the session takes no joins.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            List<AvailableNetworkSession> sessions = new List<AvailableNetworkSession>();
            Connection host = Connection.Open();
            if (host != null)
            {
                host.Send(FindMessage, new byte[0]);
                PacketReader reader = host.Receive(true);
                if (reader != null && reader.ReadByte() == InfoMessage)
                {
                    AvailableNetworkSession session = new AvailableNetworkSession(reader.ReadString(), reader.ReadInt32());
                    if (session.OpenPublicGamerSlots > 0)
                        sessions.Add(session);
                }
                host.Socket.Close();
            }
            return new AvailableNetworkSessionCollection(sessions);
        }

        /// <summary>
        /// Joins the host's session, trading gamertags; throws if the host turns the join down.
        /// </summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            Connection host = Connection.Open();
            if (host != null)
            {
                PacketWriter writer = new PacketWriter();
                writer.Write(Settings.Gamertag);
                host.Send(JoinMessage, writer.TakeData());
                PacketReader reader = host.Receive(true);
                if (reader != null && reader.ReadByte() == WelcomeMessage)
                {
                    NetworkSession session = new NetworkSession(false, 0);
                    host.Gamer = new NetworkGamer(reader.ReadString(), true);
                    session.SessionState = (NetworkSessionState)reader.ReadByte();
                    session.connections.Add(host);
                    session.AddGamer(host.Gamer);
                    return session;
                }
                host.Socket.Close();
            }
            throw new InvalidOperationException("The network session could not be joined.");
        }

        #endregion

        #region Update

        /// <summary>
        /// Takes in new connections and received messages, then raises the events.
        /// </summary>
        public void Update()
        {
            while (listener != null && listener.Pending())
                connections.Add(new Connection(listener.AcceptSocket()));

            foreach (Connection connection in connections.ToArray())
            {
                PacketReader reader;
                while ((reader = connection.Receive(false)) != null)
                    Handle(connection, reader);

                if (connection.Closed)
                    Drop(connection);
            }

            while (events.Count > 0)
                events.Dequeue()();
        }

        void Handle(Connection connection, PacketReader reader)
        {
            byte kind = reader.ReadByte();
            if (kind == DataMessage && connection.Gamer != null)
            {
                localGamer.Enqueue(connection.Gamer, reader.ReadBytes((int)reader.BaseStream.Length - 1));
            }
            else if (kind == StateMessage)
            {
                SessionState = (NetworkSessionState)reader.ReadByte();
            }
            else if (kind == FindMessage && IsHost)
            {
                PacketWriter writer = new PacketWriter();
                writer.Write(localGamer.Gamertag);
                writer.Write(OpenSlots);
                connection.Send(InfoMessage, writer.TakeData());
            }
            else if (kind == JoinMessage && IsHost && connection.Gamer == null)
            {
                // Turned down by closing the connection.
                if (OpenSlots == 0)
                {
                    connection.Closed = true;
                    return;
                }
                connection.Gamer = new NetworkGamer(reader.ReadString(), false);
                AddGamer(connection.Gamer);
                PacketWriter writer = new PacketWriter();
                writer.Write(localGamer.Gamertag);
                writer.Write((byte)SessionState);
                connection.Send(WelcomeMessage, writer.TakeData());
            }
        }

        /// <summary>
        /// Closes a connection; its gamer leaves. A client whose host left, or a host whose game
        /// was under way, sees the session end.
        /// </summary>
        void Drop(Connection connection)
        {
            connections.Remove(connection);
            connection.Socket.Close();
            remoteGamers.Remove(connection.Gamer);
            allGamers.Remove(connection.Gamer);
            if (connection.Gamer != null && (!IsHost || SessionState == NetworkSessionState.Playing))
                SessionState = NetworkSessionState.Ended;
        }

        void AddGamer(NetworkGamer gamer)
        {
            allGamers.Add(gamer);
            if (!gamer.IsLocal)
                remoteGamers.Add(gamer);
            events.Enqueue(delegate { if (GamerJoined != null) GamerJoined(this, new GamerJoinedEventArgs(gamer)); });
        }

        #endregion

        #region Game State and Data

        /// <summary>
        /// Host only: moves the session to Playing for every gamer.
        /// </summary>
        public void StartGame()
        {
            SetState(NetworkSessionState.Playing);
        }

        /// <summary>
        /// Host only: moves the session back to Lobby for every gamer.
        /// </summary>
        public void EndGame()
        {
            SetState(NetworkSessionState.Lobby);
        }

        void SetState(NetworkSessionState state)
        {
            if (!IsHost)
                throw new InvalidOperationException("Only the host can start or end the game.");
            SessionState = state;
            SendToGamers(StateMessage, new byte[] { (byte)state });
        }

        internal void SendData(byte[] data)
        {
            SendToGamers(DataMessage, data);
        }

        void SendToGamers(byte kind, byte[] body)
        {
            foreach (Connection connection in connections)
            {
                if (connection.Gamer != null)
                    connection.Send(kind, body);
            }
        }

        /// <summary>
        /// Leaves the session; the other side sees this gamer leave, or the session end.
        /// </summary>
        public void Dispose()
        {
            if (listener != null)
                listener.Stop();
            foreach (Connection connection in connections)
                connection.Socket.Close();
            connections.Clear();
        }

        #endregion

        /// <summary>
        /// One TCP connection and the bytes received on it that do not yet make a whole message.
        /// </summary>
        class Connection
        {
            public Socket Socket;
            public NetworkGamer Gamer;
            public bool Closed;
            byte[] buffer = new byte[4096];
            int count;

            public Connection(Socket socket)
            {
                Socket = socket;
                Socket.NoDelay = true;
                Socket.ReceiveTimeout = Timeout;
            }

            /// <summary>
            /// Connects to the host's address, or returns null when nothing answers in time.
            /// </summary>
            public static Connection Open()
            {
                Socket socket = new Socket(Settings.NetHost.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    if (socket.ConnectAsync(Settings.NetHost, Settings.NetPort).Wait(Timeout))
                        return new Connection(socket);
                }
                catch (AggregateException)
                {
                }
                socket.Close();
                return null;
            }

            public void Send(byte kind, byte[] body)
            {
                byte[] frame = new byte[5 + body.Length];
                BitConverter.GetBytes(1 + body.Length).CopyTo(frame, 0);
                frame[4] = kind;
                body.CopyTo(frame, 5);
                try
                {
                    Socket.Send(frame);
                }
                catch (SocketException)
                {
                    Closed = true;
                }
            }

            /// <summary>
            /// Returns the next whole message, or null when none has arrived (waiting up to the
            /// timeout if asked to) or the connection has closed.
            /// </summary>
            public PacketReader Receive(bool wait)
            {
                while (!Closed)
                {
                    if (count >= 4)
                    {
                        int length = BitConverter.ToInt32(buffer, 0);
                        if (count >= 4 + length)
                        {
                            byte[] message = new byte[length];
                            Array.Copy(buffer, 4, message, 0, length);
                            count -= 4 + length;
                            Array.Copy(buffer, 4 + length, buffer, 0, count);
                            PacketReader reader = new PacketReader();
                            reader.SetData(message);
                            return reader;
                        }
                        if (buffer.Length < 4 + length)
                            Array.Resize(ref buffer, 4 + length);
                    }

                    if (!wait && !Socket.Poll(0, SelectMode.SelectRead))
                        return null;

                    int read = 0;
                    try
                    {
                        read = Socket.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
                    }
                    catch (SocketException)
                    {
                    }
                    Closed = read == 0;
                    count += read;
                }
                return null;
            }
        }
    }
}
