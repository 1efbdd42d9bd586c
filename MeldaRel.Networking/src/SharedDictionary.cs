using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using GT.Net;

namespace MeldaRel.Networking {
	/// <summary>
	/// A dictionary of values under paths ("/a/b"), shared by every dictionary that opens the same
	/// URL: the first to open it serves, the others connect to it, and each write reaches all of
	/// them. Without a URL it is a local dictionary. "/path.name" is an attribute of an entry
	/// (".transient", ".unreliable", ".nostore"); "/path#index" an element of an IIndexable value.
	/// </summary>
	public partial class SharedDictionary : Component {
		private const byte Channel = 0;
		private static readonly TimeSpan WelcomeTimeout = TimeSpan.FromSeconds(10);

		/// <summary>An entry: a path and its value.</summary>
		public class Entry {
			private readonly string path;
			private object value;

			internal Entry(string path, object value) {
				this.path = path;
				this.value = value;
			}

			public string Path { get { return path; } }

			public object Value {
				get { return value; }
				internal set { this.value = value; }
			}

			public bool IsIndexable { get { return value is IIndexable; } }
		}

		private readonly object sync = new object();
		private readonly string id = Guid.NewGuid().ToString();
		private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
		private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();
		private readonly List<Subscription> subscriptions = new List<Subscription>();
		/// <summary>On the serving end, the Id of the dictionary on each connexion that said Hello.</summary>
		private readonly Dictionary<IConnexion, string> mirrors = new Dictionary<IConnexion, string>();
		private string url;
		private GTConnection connection;
		private ConnectionStatus status = ConnectionStatus.Closed;
		private ConnectionType connectionType = ConnectionType.TCP;
		private ISynchronizeInvoke synchronizingObject;
		/// <summary>Counts the opens and closes: callbacks of an earlier one are ignored.</summary>
		private int generation;
		/// <summary>A mirror that lost its serving end refuses writes until it is opened again.</summary>
		private bool lost;
		private string serverId;

		public event EventHandler Opened;
		public event EventHandler Closed;
		public event EventHandler<DisconnectedEventArgs> Disconnected;

		public SharedDictionary() {}

		public SharedDictionary(IContainer container) {
			container.Add(this);
		}

		/// <summary>This dictionary's Id, as writers are named in notifications.</summary>
		public string Id { get { return id; } }

		public ConnectionStatus Status { get { return status; } }

		public ConnectionType ConnectionType { get { return connectionType; } }

		/// <summary>Null until a URL is set.</summary>
		public GTConnection Connection { get { return connection; } }

		/// <summary>When set, events and notifications are raised through it.</summary>
		public ISynchronizeInvoke SynchronizingObject {
			get { return synchronizingObject; }
			set { synchronizingObject = value; }
		}

		/// <summary>
		/// "tcp://host:port"; the port may be a name, which maps to 10000 plus a hash of the name
		/// (modulo 20000), so that programs naming the same dictionary meet.
		/// </summary>
		public string Url {
			get { return url; }
			set {
				Match match = Regex.Match(value, @"^(\w+)://([^:/]+)(?::([^/]*))?/?$");
				if(!match.Success)
					throw new ArgumentException("Malformed URL: " + value);
				if(match.Groups[1].Value != "tcp")
					throw new NotSupportedException("Unsupported scheme: " + match.Groups[1].Value);
				string host = match.Groups[2].Value;
				try {
					Dns.GetHostAddresses(host);
				} catch(SocketException e) {
					throw new ArgumentException("Unknown host: " + host, e);
				}
				connection = new GTConnection(host, PortOf(match.Groups[3].Value));
				url = value;
			}
		}

		private static int PortOf(string name) {
			int port;
			if(int.TryParse(name, out port))
				return port;
			foreach(char c in name)
				port = (port * 31 + c) % 20000;
			return 10000 + port;
		}

		/// <summary>On the serving end, the Ids of the dictionaries connected to it.</summary>
		public ICollection<string> ConnectedDictionaries {
			get { lock(sync) return new List<string>(mirrors.Values); }
		}

		/// <summary>True when a connexion of this dictionary can send unreliably (over UDP).</summary>
		public bool SupportsUnreliable {
			get {
				Communicator communicator = connection == null ? null : connection.communicator;
				if(communicator != null)
					foreach(IConnexion connexion in communicator.Connexions)
						foreach(ITransport transport in connexion.Transports)
							if(transport.Reliability == Reliability.Unreliable)
								return true;
				return false;
			}
		}

		public void Open() {
			Open(true);
		}

		/// <summary>Opens the dictionary; with wait false, returns at once with status Connecting.</summary>
		public void Open(bool wait) {
			int attempt;
			lock(sync) {
				if(status != ConnectionStatus.Closed)
					return;
				lost = false;
				attempt = ++generation;
				status = connection == null ? ConnectionStatus.Opened : ConnectionStatus.Connecting;
			}
			if(connection == null)
				RaiseOpened();
			else if(wait)
				Connect(attempt);
			else
				ThreadPool.QueueUserWorkItem(delegate { Connect(attempt); });
		}

		public void Close() {
			Close(true);
		}

		/// <summary>Closes the dictionary, which keeps its contents; with wait false, the connexions close in the background.</summary>
		public void Close(bool wait) {
			Communicator communicator = null;
			bool wasOpen;
			lock(sync) {
				generation++;
				if(connection != null) {
					communicator = connection.communicator;
					connection.communicator = null;
				}
				wasOpen = status != ConnectionStatus.Closed;
				status = ConnectionStatus.Closed;
				mirrors.Clear();
			}
			if(communicator != null) {
				if(wait)
					communicator.Stop();
				else
					ThreadPool.QueueUserWorkItem(delegate { communicator.Stop(); });
			}
			if(wasOpen)
				Run(delegate {
					EventHandler handler = Closed;
					if(handler != null)
						handler(this, EventArgs.Empty);
				});
		}

		protected override void Dispose(bool disposing) {
			if(disposing)
				Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The value at a path; for a pattern, the matching entries' paths as an IEnumerable. Setting
		/// a pattern sets every matching entry.
		/// </summary>
		public object this[string path] {
			get {
				lock(sync) {
					if(IsPattern(path))
						return Matches(path);
					string entryPath, index, attribute;
					Parse(path, out entryPath, out index, out attribute);
					if(attribute != null) {
						object value;
						attributes.TryGetValue(path, out value);
						return value;
					}
					Entry entry;
					if(!entries.TryGetValue(entryPath, out entry))
						return null;
					if(index == null)
						return entry.Value;
					IIndexable indexable = entry.Value as IIndexable;
					return indexable == null ? null : indexable.GetEntry(index);
				}
			}
			set { Write(OperationKind.Set, path, value); }
		}

		/// <summary>Sets a path; at an index, inserts the value before the element there.</summary>
		public void Add(string path, object value) {
			Write(OperationKind.Add, path, value);
		}

		public void Remove(string path) {
			Write(OperationKind.Remove, path, null);
		}

		public bool Contains(string path) {
			return this[path] != null;
		}

		public Entry GetEntry(string path) {
			lock(sync) {
				Entry entry;
				entries.TryGetValue(path, out entry);
				return entry;
			}
		}

		internal void Subscribe(Subscription subscription) {
			lock(sync)
				subscriptions.Add(subscription);
		}

		internal void Unsubscribe(Subscription subscription) {
			lock(sync)
				subscriptions.Remove(subscription);
		}

		private static bool IsPattern(string path) {
			return path.Contains("*") || path.EndsWith("+");
		}

		private List<string> Matches(string pattern) {
			Regex regex = Subscription.PatternRegex(pattern);
			List<string> matches = new List<string>();
			lock(sync)
				foreach(string path in entries.Keys)
					if(regex.IsMatch(path))
						matches.Add(path);
			return matches;
		}

		/// <summary>Splits "/entry#index" or "/entry.attribute" (the attribute keeps its dot).</summary>
		private static void Parse(string path, out string entryPath, out string index, out string attribute) {
			entryPath = path;
			index = null;
			attribute = null;
			int hash = path.IndexOf('#');
			int dot = path.LastIndexOf('.');
			if(hash >= 0) {
				entryPath = path.Substring(0, hash);
				index = path.Substring(hash + 1);
			} else if(dot > path.LastIndexOf('/')) {
				entryPath = path.Substring(0, dot);
				attribute = path.Substring(dot);
			}
		}

		private void Write(OperationKind kind, string path, object value) {
			if(lost)
				throw new InvalidOperationException("The dictionary lost its connection to " + url + ": open it again to write");
			string entryPath, index, attribute;
			Parse(path, out entryPath, out index, out attribute);
			// An index on a path without a value first creates the container there: a Vector for a
			// numeric index, a Map for any other.
			int number;
			if(index != null && kind != OperationKind.Remove && !IsPattern(path) && GetEntry(entryPath) == null)
				Write(OperationKind.Set, entryPath, int.TryParse(index, out number) ? (object)new Vector() : new Map());
			Notify(Apply(kind, path, value, id, null));
		}

		/// <summary>
		/// Makes one write, to every match of a pattern at once, sends it on (from the serving end
		/// to every mirror but the one it came from; from a mirror, its own writes to the serving
		/// end) as one message, and returns its notifications.
		/// </summary>
		private List<SubscriptionEventArgs> Apply(OperationKind kind, string path, object value, string sender, IConnexion from) {
			lock(sync) {
				List<SubscriptionEventArgs> events = new List<SubscriptionEventArgs>();
				foreach(string target in IsPattern(path) ? Matches(path) : new List<string>(new string[] { path }))
					events.Add(Change(kind, target, value, sender));
				Send(new Operation(kind, sender, path, value), from);
				return events;
			}
		}

		/// <summary>Makes one write to one path and returns its notification.</summary>
		private SubscriptionEventArgs Change(OperationKind kind, string path, object value, string sender) {
			string entryPath, index, attribute;
			Parse(path, out entryPath, out index, out attribute);
			Entry entry;
			entries.TryGetValue(entryPath, out entry);
			SubscriptionEventArgs e = null;
			object previous;
			if(attribute != null) {
				bool had = attributes.TryGetValue(path, out previous);
				if(kind == OperationKind.Remove)
					attributes.Remove(path);
				else
					attributes[path] = value;
				if(had || kind != OperationKind.Remove)
					e = new SubscriptionEventArgs(entry ?? new Entry(entryPath, null), attribute, kind == OperationKind.Remove ? null : value, had, previous, sender);
			} else if(index != null) {
				if(entry == null)
					return null;
				IIndexable indexable = (IIndexable)entry.Value;
				bool changed;
				if(kind == OperationKind.Set) {
					string key = indexable.SetEntry(index, value, out changed, out previous);
					e = new SubscriptionEventArgs(entry, key, value, changed ? SubscriptionNotification.Add : SubscriptionNotification.Reset, !changed, changed ? null : previous, sender);
				} else if(kind == OperationKind.Add) {
					e = new SubscriptionEventArgs(entry, indexable.AddEntry(index, value), value, SubscriptionNotification.Add, false, null, sender);
				} else {
					string key = indexable.RemoveEntry(index, out changed, out previous);
					if(changed)
						e = new SubscriptionEventArgs(entry, key, null, SubscriptionNotification.Remove, true, previous, sender);
				}
			} else if(kind == OperationKind.Remove) {
				if(entry == null)
					return null;
				entries.Remove(entryPath);
				e = new SubscriptionEventArgs(entry, null, SubscriptionNotification.Remove, entry.Value, sender);
			} else if(entry == null) {
				entry = new Entry(entryPath, value);
				entries[entryPath] = entry;
				e = new SubscriptionEventArgs(entry, value, sender);
			} else {
				previous = entry.Value;
				entry.Value = value;
				e = new SubscriptionEventArgs(entry, value, SubscriptionNotification.Value, previous, sender);
			}
			return e;
		}

		private void Send(Operation operation, IConnexion from) {
			Communicator communicator = connection == null ? null : connection.communicator;
			if(communicator == null || (from != null && communicator is Client))
				return;
			object unreliable;
			attributes.TryGetValue(operation.Path + ".unreliable", out unreliable);
			Reliability reliability = true.Equals(unreliable) ? Reliability.Unreliable : Reliability.Reliable;
			ICollection<IConnexion> targets = communicator is Server ? (ICollection<IConnexion>)mirrors.Keys : communicator.Connexions;
			foreach(IConnexion connexion in targets)
				if(connexion != from)
					connexion.Send(operation, Channel, reliability);
		}

		private void Notify(IEnumerable<SubscriptionEventArgs> events) {
			Subscription[] targets;
			lock(sync)
				targets = subscriptions.ToArray();
			foreach(SubscriptionEventArgs e in events) {
				if(e == null)
					continue;
				foreach(Subscription subscription in targets) {
					Subscription target = subscription;
					SubscriptionEventArgs args = e;
					if(target.Accepts(args))
						Run(delegate { target.Raise(args); });
				}
			}
		}

		/// <summary>Runs an event handler through the SynchronizingObject when it has one.</summary>
		private void Run(Action action) {
			ISynchronizeInvoke target = synchronizingObject;
			if(target != null && target.InvokeRequired)
				target.BeginInvoke(action, null);
			else
				action();
		}

		private void RaiseOpened() {
			Run(delegate {
				EventHandler handler = Opened;
				if(handler != null)
					handler(this, EventArgs.Empty);
			});
		}

		/// <summary>The contents as Set operations: entries and attributes.</summary>
		private List<Operation> Snapshot() {
			List<Operation> contents = new List<Operation>();
			foreach(Entry entry in entries.Values)
				contents.Add(new Operation(OperationKind.Set, id, entry.Path, entry.Value));
			foreach(KeyValuePair<string, object> attribute in attributes)
				contents.Add(new Operation(OperationKind.Set, id, attribute.Key, attribute.Value));
			return contents;
		}

		/// <summary>
		/// Connects to the dictionary at the URL, or serves it when none answers there. A few tries,
		/// for when another dictionary starts serving it at the same moment.
		/// </summary>
		private void Connect(int attempt) {
			for(int tries = 0; tries < 3; tries++)
				if(ConnectAsMirror(attempt) || Serve(attempt))
					return;
			lock(sync)
				if(attempt == generation)
					status = ConnectionStatus.Closed;
		}

		private bool ConnectAsMirror(int attempt) {
			ClientConfiguration configuration = new DefaultClientConfiguration();
			configuration.PingInterval = connection.PingInterval;
			Client client = configuration.BuildClient();
			ManualResetEvent welcomed = new ManualResetEvent(false);
			client.MessageReceived += delegate(object message, IConnexion connexion, byte channel) {
				if(Received(attempt, (Operation)message, connexion))
					welcomed.Set();
			};
			client.ConnexionRemoved += delegate(IConnexion connexion) { Lost(attempt); };
			if(attempt != generation)
				return true;
			client.Start();
			IConnexion server;
			try {
				server = client.Connect(connection.Host, connection.Port.ToString());
			} catch(SocketException) {
				client.Stop();
				return false;
			}
			lock(sync) {
				if(attempt != generation) {
					client.Stop();
					return true;
				}
				connection.communicator = client;
				Operation hello = new Operation(OperationKind.Hello, id, null, null);
				hello.Contents = Snapshot();
				server.Send(hello, Channel, Reliability.Reliable);
			}
			bool opened = welcomed.WaitOne(WelcomeTimeout);
			lock(sync) {
				if(attempt != generation)
					return true;
				if(!opened) {
					status = ConnectionStatus.Closed;
					connection.communicator = null;
					client.Stop();
					return true;
				}
			}
			RaiseOpened();
			return true;
		}

		/// <summary>A message on a mirror: the Welcome, or a write that the serving end passes on.</summary>
		private bool Received(int attempt, Operation operation, IConnexion from) {
			List<SubscriptionEventArgs> events = new List<SubscriptionEventArgs>();
			lock(sync) {
				if(attempt != generation)
					return false;
				if(operation.Kind == OperationKind.Welcome) {
					serverId = operation.Sender;
					foreach(Operation content in operation.Contents)
						events.AddRange(Apply(OperationKind.Set, content.Path, content.Value, serverId, from));
					status = ConnectionStatus.Connected;
					connectionType = ConnectionType.CentralizedMirror;
				} else
					events.AddRange(Apply(operation.Kind, operation.Path, operation.Value, operation.Sender, from));
			}
			Notify(events);
			return operation.Kind == OperationKind.Welcome;
		}

		/// <summary>A mirror lost its serving end: it drops what was transient to it and tells its handlers.</summary>
		private void Lost(int attempt) {
			Communicator communicator;
			lock(sync) {
				if(attempt != generation || status != ConnectionStatus.Connected)
					return;
				generation++;
				status = ConnectionStatus.Disconnected;
				lost = true;
				communicator = connection.communicator;
				connection.communicator = null;
			}
			communicator.Stop();
			RemoveTransient(serverId);
			DisconnectedEventArgs e = new DisconnectedEventArgs();
			Run(delegate {
				EventHandler<DisconnectedEventArgs> handler = Disconnected;
				if(handler != null)
					handler(this, e);
				if(e.Retry)
					Open();
			});
		}

		private bool Serve(int attempt) {
			ServerConfiguration configuration = new DefaultServerConfiguration(connection.Port);
			configuration.PingInterval = connection.PingInterval;
			Server server = configuration.BuildServer();
			server.MessageReceived += delegate(object message, IConnexion connexion, byte channel) {
				Served(attempt, (Operation)message, connexion);
			};
			server.ConnexionRemoved += delegate(IConnexion connexion) { Left(attempt, connexion); };
			// Started under the lock, so that a Close meanwhile either comes first or stops it.
			lock(sync) {
				if(attempt != generation)
					return true;
				try {
					server.Start();
				} catch(SocketException) {
					return false;
				}
				connection.communicator = server;
				status = ConnectionStatus.Connected;
				connectionType = ConnectionType.CentralizedBackup;
			}
			RaiseOpened();
			return true;
		}

		/// <summary>
		/// A message on the serving end: a mirror's Hello (it is counted, what it holds and this end
		/// lacks is taken, and it gets the whole contents), or a write to make and pass on.
		/// </summary>
		private void Served(int attempt, Operation operation, IConnexion from) {
			List<SubscriptionEventArgs> events = new List<SubscriptionEventArgs>();
			lock(sync) {
				if(attempt != generation)
					return;
				if(operation.Kind == OperationKind.Hello) {
					foreach(Operation content in operation.Contents)
						if(this[content.Path] == null)
							events.AddRange(Apply(OperationKind.Set, content.Path, content.Value, operation.Sender, from));
					mirrors[from] = operation.Sender;
					Operation welcome = new Operation(OperationKind.Welcome, id, null, null);
					welcome.Contents = Snapshot();
					from.Send(welcome, Channel, Reliability.Reliable);
				} else
					events.AddRange(Apply(operation.Kind, operation.Path, operation.Value, operation.Sender, from));
			}
			Notify(events);
		}

		/// <summary>A mirror left the serving end: what was transient to it goes.</summary>
		private void Left(int attempt, IConnexion connexion) {
			string mirror;
			lock(sync) {
				if(attempt != generation || !mirrors.TryGetValue(connexion, out mirror))
					return;
				mirrors.Remove(connexion);
			}
			RemoveTransient(mirror);
		}

		/// <summary>
		/// Removes the entries whose ".transient" attribute, on them or on a path above them,
		/// holds the given Id, and those attributes.
		/// </summary>
		private void RemoveTransient(string owner) {
			List<SubscriptionEventArgs> events = new List<SubscriptionEventArgs>();
			lock(sync) {
				List<string> marks = new List<string>();
				foreach(KeyValuePair<string, object> attribute in attributes)
					if(attribute.Key.EndsWith(".transient") && owner.Equals(attribute.Value))
						marks.Add(attribute.Key.Substring(0, attribute.Key.Length - ".transient".Length));
				List<string> paths = new List<string>();
				foreach(string path in entries.Keys)
					foreach(string mark in marks)
						if(path == mark || path.StartsWith(mark.TrimEnd('/') + "/")) {
							paths.Add(path);
							break;
						}
				foreach(string mark in marks)
					paths.Add(mark + ".transient");
				foreach(string path in paths)
					events.AddRange(Apply(OperationKind.Remove, path, null, owner, null));
			}
			Notify(events);
		}
	}
}
