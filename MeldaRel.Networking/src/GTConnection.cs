using System;
using System.Collections.Generic;
using GT.Net;

namespace MeldaRel.Networking {
	/// <summary>
	/// Closed and Disconnected are one value, and so are Opened and Connected.
	/// </summary>
	public enum ConnectionStatus {
		Closed,
		Disconnected = Closed,
		Connecting,
		Opened,
		Connected = Opened
	}

	/// <summary>
	/// TCP: opened without a URL. CentralizedBackup (also called Gateway): the first to open a URL,
	/// it serves the others. CentralizedMirror (also called Direct): a later opener, connected to it.
	/// </summary>
	public enum ConnectionType {
		TCP,
		CentralizedBackup,
		CentralizedMirror,
		Gateway = CentralizedBackup,
		Direct = CentralizedMirror
	}

	/// <summary>
	/// Tells that a mirror lost its serving end; a handler sets Retry to open it again.
	/// </summary>
	public class DisconnectedEventArgs : EventArgs {
		private bool retry;

		public bool Retry {
			get { return retry; }
			set { retry = value; }
		}
	}

	/// <summary>
	/// Where a dictionary with a URL meets the others: host and port, and the GT communicator
	/// (a Server on the serving end, a Client on a mirror) while it is open.
	/// </summary>
	public class GTConnection {
		private readonly string host;
		private readonly int port;
		private TimeSpan pingInterval = TimeSpan.FromSeconds(10);
		internal Communicator communicator;

		public GTConnection(string host, int port) {
			this.host = host;
			this.port = port;
		}

		public string Host { get { return host; } }
		public int Port { get { return port; } }

		public TimeSpan PingInterval {
			get { return pingInterval; }
			set { pingInterval = value; }
		}

		public Communicator Communicator { get { return communicator; } }
	}

	internal enum OperationKind { Set, Add, Remove, Hello, Welcome }

	/// <summary>
	/// What dictionaries send each other: a write (Set, Add, Remove of a path) made by Sender; a
	/// mirror's Hello with its contents, and the serving end's Welcome with all of its own.
	/// </summary>
	[Serializable]
	internal class Operation {
		public OperationKind Kind;
		public string Sender;
		public string Path;
		public object Value;
		public List<Operation> Contents;

		public Operation(OperationKind kind, string sender, string path, object value) {
			Kind = kind;
			Sender = sender;
			Path = path;
			Value = value;
		}
	}
}
