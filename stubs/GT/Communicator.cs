// Stand-in for the GT networking library (namespaces GT.Net and GT.Utils), which no package
// registry serves: a small working replacement holding only the members MEdia Space calls.
// This file: connexions over TCP (reliable) and UDP (unreliable), and the communicator they share.
// Frames on TCP are [4-byte length][1-byte channel][message]; datagrams are
// [4-byte sender id][1-byte channel][message]. A new TCP connexion starts with the server sending
// the client's id and the client answering with its UDP port (0 when it has none).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GT.Net
{
    public enum SummaryErrorCode { MessagesCannotBeSent }

    public class ErrorSummary
    {
        public readonly SummaryErrorCode ErrorCode;

        public ErrorSummary(SummaryErrorCode code)
        {
            ErrorCode = code;
        }
    }

    public delegate void ErrorEventNotication(ErrorSummary summary);
    public delegate void MessageReceivedHandler(object message, IConnexion connexion, byte channel);
    public delegate void ConnexionLifecycleNotification(IConnexion connexion);
    public delegate void PacketHandler(TransportPacket packet, ITransport transport);

    /// <summary>The bytes of one sent message.</summary>
    public class TransportPacket
    {
        public readonly byte[] Bytes;
        public TransportPacket(byte[] bytes) { Bytes = bytes; }
    }

    public interface ITransport
    {
        Reliability Reliability { get; }
        event PacketHandler PacketSent;
    }

    /// <summary>A connection between a client and a server, holding its transports.</summary>
    public interface IConnexion
    {
        int Identity { get; }
        IList<ITransport> Transports { get; }
        void Send(object message, byte channel, Reliability reliability);
    }

    internal class Transport : ITransport
    {
        private readonly Reliability reliability;
        public event PacketHandler PacketSent;

        public Transport(Reliability reliability) { this.reliability = reliability; }

        public Reliability Reliability { get { return reliability; } }

        internal void Sent(byte[] bytes)
        {
            PacketHandler handler = PacketSent;
            if (handler != null)
                handler(new TransportPacket(bytes), this);
        }
    }

    internal class Connexion : IConnexion
    {
        private const int MaxDatagram = 60000;
        private readonly Communicator owner;
        private readonly TcpClient tcp;
        private readonly NetworkStream stream;
        private readonly UdpClient udp;
        private readonly IPEndPoint udpRemote;
        private readonly Transport tcpTransport = new Transport(Reliability.Reliable);
        private readonly Transport udpTransport;
        private readonly List<ITransport> transports = new List<ITransport>();
        private readonly int identity;
        private volatile bool closed;

        internal Connexion(Communicator owner, TcpClient tcp, int identity, UdpClient udp, IPEndPoint udpRemote)
        {
            this.owner = owner;
            this.tcp = tcp;
            this.stream = tcp.GetStream();
            this.identity = identity;
            this.udp = udp;
            this.udpRemote = udpRemote;
            tcp.NoDelay = true;
            transports.Add(tcpTransport);
            if (udp != null && udpRemote != null)
            {
                udpTransport = new Transport(Reliability.Unreliable);
                transports.Add(udpTransport);
            }
        }

        public int Identity { get { return identity; } }
        public IList<ITransport> Transports { get { return transports; } }

        public void Send(object message, byte channel, Reliability reliability)
        {
            byte[] payload;
            try
            {
                payload = owner.Marshaller.Marshal(message);
            }
            catch (Exception)
            {
                owner.RaiseError(new ErrorSummary(SummaryErrorCode.MessagesCannotBeSent));
                return;
            }
            try
            {
                if (reliability == Reliability.Unreliable && udpTransport != null && payload.Length <= MaxDatagram)
                {
                    byte[] datagram = new byte[payload.Length + 5];
                    BitConverter.GetBytes(owner is Server ? 0 : identity).CopyTo(datagram, 0);
                    datagram[4] = channel;
                    payload.CopyTo(datagram, 5);
                    udp.Send(datagram, datagram.Length, udpRemote);
                    udpTransport.Sent(datagram);
                    return;
                }
                byte[] frame = new byte[payload.Length + 5];
                BitConverter.GetBytes(payload.Length).CopyTo(frame, 0);
                frame[4] = channel;
                payload.CopyTo(frame, 5);
                lock (stream)
                    stream.Write(frame, 0, frame.Length);
                tcpTransport.Sent(frame);
            }
            catch (Exception)
            {
                owner.RaiseError(new ErrorSummary(SummaryErrorCode.MessagesCannotBeSent));
                Lost();
            }
        }

        internal void StartReading()
        {
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
        }

        private void ReadLoop()
        {
            try
            {
                byte[] header = new byte[5];
                while (!closed)
                {
                    ReadFully(stream, header);
                    byte[] payload = new byte[BitConverter.ToInt32(header, 0)];
                    ReadFully(stream, payload);
                    owner.Deliver(payload, this, header[4]);
                }
            }
            catch (Exception) { }
            Lost();
        }

        internal static void ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count <= 0)
                    throw new EndOfStreamException();
                read += count;
            }
        }

        private void Lost()
        {
            if (closed)
                return;
            Close();
            owner.Removed(this);
        }

        internal void Close()
        {
            closed = true;
            tcp.Close();
        }
    }

    /// <summary>The common base of Client and Server.</summary>
    public abstract class Communicator : IDisposable
    {
        protected readonly List<IConnexion> connexions = new List<IConnexion>();
        private bool active;

        public event ErrorEventNotication ErrorEvent;
        /// <summary>Raised on a receiving thread for each message that arrives.</summary>
        public event MessageReceivedHandler MessageReceived;
        public event ConnexionLifecycleNotification ConnexionAdded;
        /// <summary>Raised when the other end of a connexion goes (not on Stop).</summary>
        public event ConnexionLifecycleNotification ConnexionRemoved;

        internal abstract IMarshaller Marshaller { get; }

        public ICollection<IConnexion> Connexions
        {
            get { lock (connexions) return new List<IConnexion>(connexions); }
        }

        public bool Active { get { return active; } }

        public virtual void Start()
        {
            active = true;
        }

        public virtual void Stop()
        {
            active = false;
            foreach (IConnexion connexion in Connexions)
                ((Connexion)connexion).Close();
            lock (connexions)
                connexions.Clear();
        }

        /// <summary>Messages are delivered by the receiving threads as they arrive: nothing waits here.</summary>
        public virtual void Update() { }

        public void Dispose()
        {
            Stop();
        }

        internal void RaiseError(ErrorSummary summary)
        {
            ErrorEventNotication handler = ErrorEvent;
            if (handler != null)
                handler(summary);
        }

        internal void Added(Connexion connexion)
        {
            lock (connexions)
                connexions.Add(connexion);
            ConnexionLifecycleNotification handler = ConnexionAdded;
            if (handler != null)
                handler(connexion);
        }

        internal void Removed(Connexion connexion)
        {
            lock (connexions)
                if (!connexions.Remove(connexion))
                    return;
            ConnexionLifecycleNotification handler = ConnexionRemoved;
            if (handler != null)
                handler(connexion);
        }

        internal void Deliver(byte[] payload, Connexion connexion, byte channel)
        {
            object message;
            try
            {
                message = Marshaller.Unmarshal(payload);
            }
            catch (Exception)
            {
                RaiseError(new ErrorSummary(SummaryErrorCode.MessagesCannotBeSent));
                return;
            }
            OnMessageReceived(message, connexion, channel);
        }

        protected virtual void OnMessageReceived(object message, IConnexion connexion, byte channel)
        {
            MessageReceivedHandler handler = MessageReceived;
            if (handler != null)
                handler(message, connexion, channel);
        }

        internal void ReceiveDatagrams(UdpClient udp, Func<int, Connexion> findSender)
        {
            Thread receiver = new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] datagram = udp.Receive(ref from);
                        if (datagram.Length < 5)
                            continue;
                        Connexion connexion = findSender(BitConverter.ToInt32(datagram, 0));
                        byte[] payload = new byte[datagram.Length - 5];
                        Array.Copy(datagram, 5, payload, 0, payload.Length);
                        if (connexion != null)
                            Deliver(payload, connexion, datagram[4]);
                    }
                }
                catch (Exception) { }
            });
            receiver.IsBackground = true;
            receiver.Start();
        }
    }
}
