using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GT.Net;


namespace MEdiaSpaceCore
{
    /// <summary>
    /// Client configuration builder for this chat client.
    /// </summary>
    public class MEdiaSpaceClientConfiguration : ClientConfiguration
    {
        /// <summary>
        /// The interval of waiting for a ping.
        /// </summary>
        protected TimeSpan pingInterval = TimeSpan.FromMilliseconds(10000);
        /// <summary>
        /// The interval of waiting for time ticks.
        /// </summary>
        protected TimeSpan tickInterval = TimeSpan.FromMilliseconds(10);
        /// <summary>
        /// The port number of the server.
        /// </summary>
        protected int port = 9999;

        /// <summary>
        /// Builds a configuration.
        /// </summary>
        public MEdiaSpaceClientConfiguration() : base() { }

        /// <summary>
        /// Creates a marshaller.
        /// </summary>
        /// <returns>The .NET Serializing marshaller, reading back only the types that the sites send.</returns>
        public override IMarshaller CreateMarshaller()
        {
            return new MEdiaSpaceMarshaller();
        }
        /// <summary>
        /// Creates the connectors.
        /// </summary>
        /// <returns>Netwrok connectors (The TCP connector.)</returns>
        public override ICollection<IConnector> CreateConnectors()
        {
            ICollection<IConnector> toRet = new List<IConnector>();
            toRet.Add(new GT.Net.TcpConnector());
            return toRet;
        }
        /// <summary>
        /// The interval of sending pings.
        /// </summary>
        public override TimeSpan PingInterval
        {
            get { return pingInterval; }
            set { pingInterval = value; }
        }
        /// <summary>
        /// The interval of ticks.
        /// </summary>
        public override TimeSpan TickInterval
        {
            get { return tickInterval; }
            set { tickInterval = value; }
        }
        /// <summary>
        /// Builds the client.
        /// </summary>
        public override Client BuildClient()
        {
            return new Client(this);
        }
    }

    /// <summary>
    /// The .NET serializing marshaller, reading back only the types of the messages that the sites
    /// send: a message holding any other type is refused before that type is made.
    /// </summary>
    public class MEdiaSpaceMarshaller : DotNetSerializingMarshaller
    {
        private static readonly Type[] messageTypes = { typeof(SessionMessage), typeof(SessionAction), typeof(ValuePacket), typeof(VideoFrame), typeof(Constants.VIDEO_PROTOCOLS), typeof(System.Drawing.Size) };

        public override object Unmarshal(byte[] bytes)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new MessageTypesBinder();
            return formatter.Deserialize(new MemoryStream(bytes));
        }

        private class MessageTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in messageTypes)
                    if (type.FullName == typeName && type.Assembly.GetName().Name == new AssemblyName(assemblyName).Name)
                        return type;
                throw new SerializationException("Messages holding " + typeName + " are not read.");
            }
        }
    }
}
