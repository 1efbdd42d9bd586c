// Stand-in for the GT networking library (namespaces GT.Net and GT.Utils), which no package
// registry serves: a small working replacement holding only the members MEdia Space calls.
// This file: client and server configurations, marshallers, connectors and delivery requirements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GT.Net
{
    public enum Reliability { Reliable, Unreliable }
    public enum MessageAggregation { Aggregatable, Immediate }
    public enum Ordering { Ordered, Unordered }

    /// <summary>How the messages of a stream travel.</summary>
    public class ChannelDeliveryRequirements
    {
        public readonly Reliability Reliability;

        /// <summary>Aggregation and ordering need no handling here: every message goes out at once, in order.</summary>
        public ChannelDeliveryRequirements(Reliability reliability, MessageAggregation aggregation, Ordering ordering)
        {
            Reliability = reliability;
        }

        public static readonly ChannelDeliveryRequirements SessionLike =
            new ChannelDeliveryRequirements(Reliability.Reliable, MessageAggregation.Immediate, Ordering.Ordered);
    }

    /// <summary>Turns messages into bytes and back.</summary>
    public interface IMarshaller
    {
        byte[] Marshal(object message);
        object Unmarshal(byte[] bytes);
    }

    /// <summary>Marshals messages with .NET binary serialization.</summary>
    public class DotNetSerializingMarshaller : IMarshaller
    {
        public virtual byte[] Marshal(object message)
        {
            if (message is MarshalledMessage)
                return ((MarshalledMessage)message).Bytes;
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, message);
            return stream.ToArray();
        }

        public virtual object Unmarshal(byte[] bytes)
        {
            return new BinaryFormatter().Deserialize(new MemoryStream(bytes));
        }
    }

    /// <summary>
    /// Leaves received messages serialized (as a MarshalledMessage), so a relay can pass on
    /// messages whose types it does not hold; sends them on unchanged.
    /// </summary>
    public class LightweightDotNetSerializingMarshaller : DotNetSerializingMarshaller
    {
        public override object Unmarshal(byte[] bytes)
        {
            return new MarshalledMessage(bytes);
        }
    }

    /// <summary>A message kept in its marshalled form.</summary>
    public class MarshalledMessage
    {
        public readonly byte[] Bytes;
        public MarshalledMessage(byte[] bytes) { Bytes = bytes; }
    }

    /// <summary>A kind of transport a client may open to a server.</summary>
    public interface IConnector { }
    public class TcpConnector : IConnector { }
    public class UdpConnector : IConnector { }

    public abstract class ClientConfiguration
    {
        private TimeSpan pingInterval = TimeSpan.FromSeconds(10);
        private TimeSpan tickInterval = TimeSpan.FromMilliseconds(10);

        public ClientConfiguration() { }

        public virtual IMarshaller CreateMarshaller()
        {
            return new DotNetSerializingMarshaller();
        }

        public virtual ICollection<IConnector> CreateConnectors()
        {
            return new List<IConnector>(new IConnector[] { new TcpConnector(), new UdpConnector() });
        }

        public virtual TimeSpan PingInterval
        {
            get { return pingInterval; }
            set { pingInterval = value; }
        }

        public virtual TimeSpan TickInterval
        {
            get { return tickInterval; }
            set { tickInterval = value; }
        }

        public virtual Client BuildClient()
        {
            return new Client(this);
        }
    }

    public class DefaultClientConfiguration : ClientConfiguration { }

    public abstract class ServerConfiguration
    {
        private TimeSpan pingInterval = TimeSpan.FromSeconds(10);

        public int Port { get; protected set; }

        public virtual TimeSpan PingInterval
        {
            get { return pingInterval; }
            set { pingInterval = value; }
        }

        public virtual IMarshaller CreateMarshaller()
        {
            return new DotNetSerializingMarshaller();
        }

        public virtual Server BuildServer()
        {
            return new Server(this);
        }
    }

    public class DefaultServerConfiguration : ServerConfiguration
    {
        public DefaultServerConfiguration(int port)
        {
            Port = port;
        }
    }
}

namespace GT.Utils
{
    /// <summary>Counts how often each item was added.</summary>
    public class Bag<T>
    {
        private readonly Dictionary<T, int> counts = new Dictionary<T, int>();

        public void Add(T item)
        {
            lock (counts)
                counts[item] = Occurrences(item) + 1;
        }

        public int Occurrences(T item)
        {
            int count;
            lock (counts)
                return counts.TryGetValue(item, out count) ? count : 0;
        }
    }
}
