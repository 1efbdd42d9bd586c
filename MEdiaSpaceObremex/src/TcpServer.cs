using System;
using System.Net;
using System.Net.Sockets;

namespace MEdiaSpaceObremex
{
    /// <summary>
    /// Waits on a port for one client. Start accepts a single connection, raises ClientConnected
    /// with it and returns; the form runs Start again when that client has gone.
    /// </summary>
    public class TcpServer
    {
        public delegate void ClientConnectedHandler(TcpClient client);

        public event ClientConnectedHandler ClientConnected;

        private int _port;

        public TcpServer(int port)
        {
            _port = port;
        }

        public void Start()
        {
            TcpListener listener = new TcpListener(IPAddress.Any, _port);
            listener.Start();
            TcpClient client = listener.AcceptTcpClient();
            listener.Stop();

            if (ClientConnected != null)
            {
                ClientConnected(client);
            }
        }
    }
}
