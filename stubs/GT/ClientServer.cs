// Stand-in for the GT networking library (namespaces GT.Net and GT.Utils), which no package
// registry serves: a small working replacement holding only the members MEdia Space calls.
// This file: the client with its session, object and session-channel streams, and the server.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GT.Net
{
    public enum SessionAction { Joined, Left }

    /// <summary>Tells that a client joined or left a server.</summary>
    [Serializable]
    public class SessionMessage
    {
        public readonly int ClientId;
        public readonly SessionAction Action;

        public SessionMessage(int clientId, SessionAction action)
        {
            ClientId = clientId;
            Action = action;
        }
    }

    /// <summary>The messages of one channel of one connexion.</summary>
    public interface IStream
    {
        /// <summary>This client's id, as its server gave it.</summary>
        int UniqueIdentity { get; }
    }

    public interface ISessionStream : IStream
    {
        /// <summary>Takes the message at the index from the queue, or null when there is none.</summary>
        SessionMessage DequeueMessage(int index);
    }

    public interface ISessionChannel : ISessionStream, IDisposable { }

    public interface IObjectStream : IStream
    {
        void Send(object message);
        object DequeueMessage(int index);
    }

    internal class ChannelStream : IObjectStream, ISessionChannel
    {
        private readonly Client client;
        private readonly IConnexion connexion;
        internal readonly byte Channel;
        private readonly ChannelDeliveryRequirements requirements;
        private readonly List<object> queue = new List<object>();

        internal ChannelStream(Client client, IConnexion connexion, byte channel, ChannelDeliveryRequirements requirements)
        {
            this.client = client;
            this.connexion = connexion;
            this.Channel = channel;
            this.requirements = requirements;
        }

        internal IConnexion Connexion { get { return connexion; } }

        public int UniqueIdentity { get { return connexion.Identity; } }

        internal void Enqueue(object message)
        {
            lock (queue)
                queue.Add(message);
        }

        public void Send(object message)
        {
            connexion.Send(message, Channel, requirements.Reliability);
        }

        public object DequeueMessage(int index)
        {
            lock (queue)
            {
                if (index >= queue.Count)
                    return null;
                object message = queue[index];
                queue.RemoveAt(index);
                return message;
            }
        }

        SessionMessage ISessionStream.DequeueMessage(int index)
        {
            object message;
            while ((message = DequeueMessage(index)) != null)
                if (message is SessionMessage)
                    return (SessionMessage)message;
            return null;
        }

        public void Dispose()
        {
            client.Forget(this);
        }
    }

    /// <summary>Connects to servers; one connexion per host and port, shared by its streams.</summary>
    public class Client : Communicator
    {
        private readonly ClientConfiguration configuration;
        private readonly IMarshaller marshaller;
        private readonly Dictionary<string, Connexion> byAddress = new Dictionary<string, Connexion>();
        private readonly List<ChannelStream> streams = new List<ChannelStream>();

        public Client(ClientConfiguration configuration)
        {
            this.configuration = configuration;
            this.marshaller = configuration.CreateMarshaller();
        }

        internal override IMarshaller Marshaller { get { return marshaller; } }

        /// <summary>The connexion to host:port, opened when there is none; throws when nothing listens there.</summary>
        public IConnexion Connect(string host, string port)
        {
            string address = host + ":" + port;
            lock (byAddress)
            {
                Connexion existing;
                if (byAddress.TryGetValue(address, out existing) && Connexions.Contains(existing))
                    return existing;
                TcpClient tcp = new TcpClient();
                tcp.Connect(host, int.Parse(port));
                byte[] id = new byte[4];
                Connexion.ReadFully(tcp.GetStream(), id);
                UdpClient udp = null;
                foreach (IConnector connector in configuration.CreateConnectors())
                    if (connector is UdpConnector)
                        udp = new UdpClient(new IPEndPoint(((IPEndPoint)tcp.Client.LocalEndPoint).Address, 0));
                int udpPort = udp == null ? 0 : ((IPEndPoint)udp.Client.LocalEndPoint).Port;
                tcp.GetStream().Write(BitConverter.GetBytes(udpPort), 0, 4);
                Connexion connexion = new Connexion(this, tcp, BitConverter.ToInt32(id, 0), udp,
                    udp == null ? null : (IPEndPoint)tcp.Client.RemoteEndPoint);
                byAddress[address] = connexion;
                Added(connexion);
                if (udp != null)
                    ReceiveDatagrams(udp, delegate(int sender) { return connexion; });
                connexion.StartReading();
                return connexion;
            }
        }

        public ISessionStream GetSessionStream(string host, string port, byte channel, ChannelDeliveryRequirements requirements)
        {
            return OpenStream(host, port, channel, requirements);
        }

        public IObjectStream GetObjectStream(string host, string port, byte channel, ChannelDeliveryRequirements requirements)
        {
            return OpenStream(host, port, channel, requirements);
        }

        public ISessionChannel OpenSessionChannel(string host, string port, byte channel, ChannelDeliveryRequirements requirements)
        {
            return OpenStream(host, port, channel, requirements);
        }

        private ChannelStream OpenStream(string host, string port, byte channel, ChannelDeliveryRequirements requirements)
        {
            ChannelStream stream = new ChannelStream(this, Connect(host, port), channel, requirements);
            lock (streams)
                streams.Add(stream);
            return stream;
        }

        internal void Forget(ChannelStream stream)
        {
            lock (streams)
                streams.Remove(stream);
        }

        protected override void OnMessageReceived(object message, IConnexion connexion, byte channel)
        {
            lock (streams)
                foreach (ChannelStream stream in streams)
                    if (stream.Connexion == connexion && stream.Channel == channel)
                        stream.Enqueue(message);
            base.OnMessageReceived(message, connexion, channel);
        }

        public override void Stop()
        {
            base.Stop();
            lock (streams)
                streams.Clear();
        }
    }

    /// <summary>Accepts clients on a port (TCP and UDP), giving each a unique id.</summary>
    public class Server : Communicator
    {
        private static int lastId = new Random().Next(1000) * 1000;
        private readonly ServerConfiguration configuration;
        private readonly IMarshaller marshaller;
        private TcpListener listener;
        private UdpClient udp;

        public Server(ServerConfiguration configuration)
        {
            this.configuration = configuration;
            this.marshaller = configuration.CreateMarshaller();
        }

        internal override IMarshaller Marshaller { get { return marshaller; } }

        /// <summary>Starts listening; throws a SocketException when the port is taken.</summary>
        public override void Start()
        {
            listener = new TcpListener(IPAddress.Any, configuration.Port);
            listener.Start();
            try
            {
                udp = new UdpClient(new IPEndPoint(IPAddress.Any, configuration.Port));
            }
            catch (SocketException)
            {
                listener.Stop();
                throw;
            }
            base.Start();
            ReceiveDatagrams(udp, FindConnexion);
            Thread acceptor = new Thread(AcceptLoop);
            acceptor.IsBackground = true;
            acceptor.Start();
        }

        private Connexion FindConnexion(int id)
        {
            foreach (IConnexion connexion in Connexions)
                if (connexion.Identity == id)
                    return (Connexion)connexion;
            return null;
        }

        private void AcceptLoop()
        {
            TcpListener listening = listener;
            try
            {
                while (true)
                {
                    TcpClient tcp = listening.AcceptTcpClient();
                    Thread greeter = new Thread(delegate() { Greet(tcp); });
                    greeter.IsBackground = true;
                    greeter.Start();
                }
            }
            catch (Exception) { }
        }

        private void Greet(TcpClient tcp)
        {
            try
            {
                int id = Interlocked.Increment(ref lastId);
                tcp.GetStream().Write(BitConverter.GetBytes(id), 0, 4);
                byte[] port = new byte[4];
                Connexion.ReadFully(tcp.GetStream(), port);
                int udpPort = BitConverter.ToInt32(port, 0);
                IPEndPoint udpRemote = udpPort == 0 ? null
                    : new IPEndPoint(((IPEndPoint)tcp.Client.RemoteEndPoint).Address, udpPort);
                Connexion connexion = new Connexion(this, tcp, id, udpRemote == null ? null : udp, udpRemote);
                if (!Active)
                {
                    tcp.Close();
                    return;
                }
                Added(connexion);
                connexion.StartReading();
            }
            catch (Exception)
            {
                tcp.Close();
            }
        }

        public override void Stop()
        {
            if (listener != null)
                listener.Stop();
            if (udp != null)
                udp.Close();
            base.Stop();
        }
    }
}
