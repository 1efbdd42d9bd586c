using System;
using System.Collections.Generic;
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
        /// <returns>The .NET Serializing marshaller.</returns>
        public override IMarshaller CreateMarshaller()
        {
            return new GT.Net.DotNetSerializingMarshaller();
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
}
