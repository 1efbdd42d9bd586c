using GT.Net;

using System;

namespace GT.Net
{
    /// <summary>
    /// A configuration for Repeater instances
    /// </summary>
    public class RepeaterConfiguration : DefaultServerConfiguration
    {
        /// <summary>
        /// Initialize configuration with defaults
        /// </summary>
        /// <param name="port">port on which the server is to listed on</param>
        public RepeaterConfiguration(int port)
            : base(port)
        {
            this.PingInterval = TimeSpan.FromMilliseconds(1);
        }

        /// <summary>
        /// Builds this configuration into a Server
        /// </summary>
        /// <returns>a Server that is realized by the parameters contained in this configuration</returns>
        public override Server BuildServer()
        {
            return new Server(this);
        }

        /// <summary>
        /// creates a marshaller
        /// </summary>
        /// <returns>a marshaller</returns>
        public override IMarshaller CreateMarshaller()
        {
            return new LightweightDotNetSerializingMarshaller();
        }
    }
}
