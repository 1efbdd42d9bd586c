using GT.Net;

using System;

using MEdiaSpaceCore;

namespace GT.Net
{
    /// <summary>
    /// A server that repeats every message it receives, on its channel, to every connected
    /// client (the sender included), and tells all clients when a client joins or leaves
    /// </summary>
    public class ClientRepeater : Server
    {
        /// <summary>
        /// Create a repeater
        /// </summary>
        /// <param name="port">port on which the repeater is to listen on</param>
        public ClientRepeater(int port)
            : base(new RepeaterConfiguration(port))
        {
            this.MessageReceived += new MessageReceivedHandler(RepeatMessage);
            this.ConnexionAdded += delegate(IConnexion connexion) { SendToAll(new SessionMessage(connexion.Identity, SessionAction.Joined), Constants.SESSION_CHANNEL); };
            this.ConnexionRemoved += delegate(IConnexion connexion) { SendToAll(new SessionMessage(connexion.Identity, SessionAction.Left), Constants.SESSION_CHANNEL); };
        }

        private void RepeatMessage(object message, IConnexion connexion, byte channel)
        {
            SendToAll(message, channel);
        }

        private void SendToAll(object message, byte channel)
        {
            foreach (IConnexion connexion in Connexions)
                connexion.Send(message, channel, Reliability.Reliable);
        }
    }
}
