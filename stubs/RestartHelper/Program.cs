// Stand-in for the office's restart helper, which Home's restart button reaches on port 8090:
// a console program that listens there and prints a line for each request (it restarts nothing).
using System;
using System.Threading;
using GT.Net;

namespace RestartHelper
{
    public class Program
    {
        private const int RESTARTPORT = 8090;

        public static void Main(string[] args)
        {
            Server server = new Server(new DefaultServerConfiguration(RESTARTPORT));
            server.ConnexionAdded += delegate(IConnexion connexion)
            {
                Console.WriteLine("{0}: restart requested by client {1}", DateTime.Now, connexion.Identity);
            };
            server.Start();
            Console.WriteLine("Restart helper listening on port {0}", RESTARTPORT);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
