/*
 * NUnit tests for SharedDictionary that cover URL parsing, lifecycle events and connection status,
 * path-based reads, writes and removals with wildcard patterns and dotted attribute keys,
 * subscription notifications, large byte-array values, and Map formatting. Each test stores the
 * dictionary it creates in the SD field so TearDown can close and dispose it even when an
 * assertion fails partway. Subscription tests follow a fixed order: BeginInit, then Dictionary,
 * Pattern and the Notified handler, then EndInit. Each check waits 300 ms first, because
 * notifications arrive asynchronously and are counted with Interlocked.Increment.
 */
using System;
using System.Collections;
using System.Threading;
using MeldaRel.Networking;
using NUnit.Framework;

namespace MeldaRel.Networking {
	[TestFixture]
	public class MMMBasicDictionaryTests : SharedDictionaryTests {
		/// <summary>
		/// Holds the dictionary built by the running test, for TearDown to release; it stays null
		/// until a test assigns it.
		/// </summary>
		protected SharedDictionary SD;
		
		[TearDown]
		public void TearDown() {
			// The null check covers the case where no test has assigned SD.
			if(SD != null) {
				// The dictionary is closed first and then disposed, the same order
				// TestLifecycleNotification checks.
				SD.Close();
				SD.Dispose();
			}
		}
		
		[Test]
		public void TestURLParsing() {
			// keep the connection closed since we're not testing connecting
			SD = new SharedDictionary();
			// A well-formed URL is set first, so each later assignment is tested against a
			// dictionary that already holds a valid one.
			SD.Url = "tcp://localhost:9986";

			try {
				// An unknown scheme fails with NotSupportedException, whereas malformed or
				// unresolvable addresses below fail with ArgumentException.
				SD.Url = "unknown://method";
				Assert.Fail("should throw exception on unsupported URL schema");
			} catch(NotSupportedException) {}

			try {
				SD.Url = "tcp:/invalid-format";
				Assert.Fail("should throw exception on invalid URL format");
			} catch(ArgumentException) {}

			try {
				SD.Url = "tcp://non-existant-host";
				Assert.Fail("should throw exception on unknown host name");
			} catch(ArgumentException) {}

			try {
				SD.Url = "tcp://non-existant-host:port";
				Assert.Fail("should throw exception on unknown host name");
			} catch(ArgumentException e) {
				// The ArgumentException must carry the underlying SocketException as its inner
				// exception.
				Assert.IsInstanceOfType(typeof(System.Net.Sockets.SocketException), e.InnerException);
			}
		}

		[Test]
		public void TestLifecycleNotification() {
			bool opened = false;
			bool closed = false;
			bool disposed = false;

			SD = new SharedDictionary();
			// The anonymous delegates capture the three local flags, so the asserts below can see
			// exactly which events have fired at each stage.
			SD.Opened += new EventHandler(delegate(object sender, EventArgs e) { opened = true; });
			SD.Closed += new EventHandler(delegate(object sender, EventArgs e) { closed = true; });
			SD.Disposed += new EventHandler(delegate(object sender, EventArgs e) { disposed = true; });

			// not yet
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			Assert.IsFalse(opened);
			Assert.IsFalse(closed);
			Assert.IsFalse(disposed);

			// Open must move the status to Opened over TCP and raise only Opened, not Closed or
			// Disposed.
			SD.Open();
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);
			Assert.AreEqual(ConnectionType.TCP, SD.ConnectionType);
			Assert.IsTrue(opened);
			Assert.IsFalse(closed);
			Assert.IsFalse(disposed);

			SD.Close();
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			Assert.IsTrue(closed);
			Assert.IsFalse(disposed);

			// Disposed is raised only by Dispose, not by the earlier Close.
			SD.Dispose();
			Assert.IsTrue(disposed);
		}

		[Test]
		public void TestSupportsReliable() {
			SD = new SharedDictionary();
			// SupportsUnreliable stays false before Open, while open and after Close.
			Assert.IsFalse(SD.SupportsUnreliable);
			
			SD.Open();
			Assert.IsFalse(SD.SupportsUnreliable);

			SD.Close();
			Assert.IsFalse(SD.SupportsUnreliable);
		}
		
		[Test]
		public void TestGTConnectionAvailable() {
			SD = new SharedDictionary();
			// No connection object exists until a URL is assigned.
			Assert.IsNull(SD.Connection);
			
			SD.Url = "tcp://localhost:test";
			// Assigning a URL creates a GTConnection right away, before Open is called.
			Assert.IsNotNull(SD.Connection);
			Assert.IsInstanceOfType(typeof(GTConnection), SD.Connection);

			SD.Open();			
			Assert.IsNotNull(SD.Connection);
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);

			GTConnection gtc = (GTConnection)SD.Connection;
			// set to a different value
			gtc.PingInterval = TimeSpan.FromMinutes(1);
			Assert.AreEqual(TimeSpan.FromMinutes(1), gtc.PingInterval);
		}

		[Test]
		public void TestPrimitiveOperations() {
			SD = new SharedDictionary();

			// Values can be set and read without calling Open.
			SD["/a"] = "a";
			SD["/b"] = "b";
			SD["/c"] = "c";

			Assert.AreEqual("a", SD["/a"]);
			// Reading a wildcard path returns an enumerable of matching keys rather than a single
			// value.
			Assert.IsInstanceOfType(typeof(IEnumerable), SD["/*"]);	// this returns an IEnumerable of keys
			Assert.AreEqual(3, Count(SD, "/*"));	// counts the number of "/a", "/b", and "/c"

			SD.Remove("/a");
			Assert.IsNull(SD["/a"]);
			Assert.AreEqual(2, Count(SD, "/*"));	// counts the number of "/b", and "/c"

			Assert.IsNull(SD.GetEntry("/a"));	// is gone
			SharedDictionary.Entry entry = SD.GetEntry("/b");
			Assert.IsNotNull(entry);
			Assert.AreEqual("/b", entry.Path);
			Assert.AreEqual("b", entry.Value);
			Assert.IsFalse(entry.IsIndexable);

			// testing setting indexables
			// currently SD only has entries "/b" and "/c" (from the last test)
			SD["/*"] = "foo";
			Assert.AreEqual(2, Count(SD, "/*"));
			Assert.AreEqual("foo", SD["/b"]);
			Assert.AreEqual("foo", SD["/c"]);

			// Removing a wildcard path removes every entry it matches.
			SD.Remove("/*");
			Assert.AreEqual(0, Count(SD, "/*"));
		}
		
		[Test]
		public void TestMissingEntryIsNull() {
			SD = new SharedDictionary();
			Assert.IsNull(SD["/this/does/not/exist"]);
			// A pattern with no matches yields a count of 0 rather than an error.
			Assert.AreEqual(0, Count(SD, "/this/does/not/either+"));
		}

		[Test]
		public void TestAttributes() {
			SD = new SharedDictionary();
			SD.Open();
			SD["/a"] = new Object();
			SD["/b"] = new Object();
			SD["/c"] = new Object();
			SD["/a.unreliable"] = true;
			// The transient attribute is set to this dictionary's own Id, which reads back
			// unchanged.
			SD["/a.transient"] = SD.Id;

			Assert.AreEqual(3, Count(SD, "/*"));
			Assert.AreEqual(true, SD["/a.unreliable"]);
			Assert.AreEqual(SD.Id, SD["/a.transient"]);

			SD.Remove("/a.unreliable");
			Assert.IsNull(SD["/a.unreliable"]);
		}

		[Test]
		public void TestSubscriptions() {
			SD = new SharedDictionary();
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			
			SD.Open();
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);
			Assert.AreEqual(ConnectionType.TCP, SD.ConnectionType);
			
			int subscriptionNotified = 0;
			
			Subscription s = new Subscription();
			s.BeginInit();
			s.Dictionary = SD;
			// The pattern is the exact path /A.
			s.Pattern = "/A";   // case sensitive

			s.Notified += new SubscriptionEventHandler(delegate(object sender, SubscriptionEventArgs e) { System.Threading.Interlocked.Increment(ref subscriptionNotified); });
			Assert.AreEqual(0,subscriptionNotified);
			s.EndInit();
			
			// No write has happened yet, so after the wait the count must still be 0.
			Thread.Sleep(300);
			Assert.AreEqual(0,subscriptionNotified);
			
			// now it should change
			SD["/A"] = new Object();
			
			Thread.Sleep(300);
			// Only "at least one" is asserted here, so more than one notification for the single
			// write still passes.
			Assert.AreNotEqual(0, subscriptionNotified);
		}

		[Test]
		public void TestNoSubscriptionsForAttributes() {
			SD = new SharedDictionary();
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			
			SD.Open();
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);
			Assert.AreEqual(ConnectionType.TCP, SD.ConnectionType);
			
			int subscriptionNotified = 0;
			
			Subscription s = new Subscription();
			s.BeginInit();
			s.Dictionary = SD;
			s.Pattern = "/A";   // case sensitive
			// Attribute changes are excluded by default.
			Assert.IsFalse(s.IncludeAttributeChanges);
			
			s.Notified += new SubscriptionEventHandler(delegate(object sender, SubscriptionEventArgs e) { System.Threading.Interlocked.Increment(ref subscriptionNotified); });
			Assert.AreEqual(0,subscriptionNotified);
			s.EndInit();
			
			Thread.Sleep(300);
			Assert.AreEqual(0,subscriptionNotified);
			
			// now it should change
			SD["/A"] = new Object();
			
			Thread.Sleep(300);
			// Exactly one notification is expected for the single value write.
			Assert.AreEqual(1, subscriptionNotified);

			// now it should change
			SD["/A.transient"] = SD.Id;

			Thread.Sleep(300);
			
			// number of notifications should not have increased: /A.transient does not def /A
			Assert.AreEqual(1, subscriptionNotified, "should not have resulted in a notification");
		}

		[Test]
		public void TestSubscriptionsWithAttributes() {
			SD = new SharedDictionary();
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			
			SD.Open();
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);
			Assert.AreEqual(ConnectionType.TCP, SD.ConnectionType);
			
			int subscriptionNotified = 0;
			
			Subscription s = new Subscription();
			s.BeginInit();
			s.Dictionary = SD;
			s.Pattern = "/A";   // case sensitive
			// With this flag set, attribute writes on /A also notify.
			s.IncludeAttributeChanges = true;
			s.Notified += new SubscriptionEventHandler(delegate(object sender, SubscriptionEventArgs e) { System.Threading.Interlocked.Increment(ref subscriptionNotified); });
			Assert.AreEqual(0,subscriptionNotified);
			s.EndInit();
			
			Thread.Sleep(300);
			Assert.AreEqual(0,subscriptionNotified);
			
			// now it should change
			SD["/A"] = new Object();

			Thread.Sleep(300);
			Assert.AreEqual(1, subscriptionNotified);
			
			// now it should change
			SD["/A.transient"] = SD.Id;
			
			Thread.Sleep(300);
			// The attribute write is counted as the second notification.
			Assert.AreEqual(2, subscriptionNotified, "should not have resulted in a notification");
		}

		[Test]
		public void TestSubscriptionEnablement() {
			SD = new SharedDictionary();
			Assert.AreEqual(ConnectionStatus.Closed, SD.Status);
			
			SD.Open();
			Assert.AreEqual(ConnectionStatus.Opened, SD.Status);
			Assert.AreEqual(ConnectionType.TCP, SD.ConnectionType);

			// this is otherwise going to wait for the subscription notification below and then fail
			SD["/A"] = new Object();
			int subscriptionChanged = 0;
			
			Subscription s = new Subscription();
			s.BeginInit();
			s.Dictionary = SD;
			s.Pattern = "/A";   // case sensitive
			s.IncludeAttributeChanges = true;
			s.Notified += new SubscriptionEventHandler(delegate(object sender, SubscriptionEventArgs e) {
				// Only Value notifications are counted, so notifications raised for other reasons
				// leave the count unchanged.
				if(e.Reason == SubscriptionNotification.Value) {
					System.Threading.Interlocked.Increment(ref subscriptionChanged);
				}
			});

			Assert.AreEqual(0,subscriptionChanged);
			s.EndInit();
			
			Thread.Sleep(300);
			Assert.AreEqual(0,subscriptionChanged);
			
			// now it should change
			SD["/A"] = new Object();

			Thread.Sleep(300);
			Assert.AreEqual(1, subscriptionChanged);

			// disable the subscription
			Console.WriteLine("Disabling...");
			// While disabled, writes to /A must not notify.
			s.Enabled = false;
			Assert.IsFalse(s.Enabled);
			
			// now it should change
			SD["/A"] = new Object();
			Thread.Sleep(300);
			Assert.AreEqual(1, subscriptionChanged, "should not have resulted in a notification");

			Console.WriteLine("Enabling...");
			
			// now reenable it
			s.Enabled = true;
			Assert.IsTrue(s.Enabled);

			// now it should change
			SD["/A"] = new Object();
			Thread.Sleep(300);
			
			Assert.AreEqual(2, subscriptionChanged, "should have resulted in a notification");

			// now disable it by setting to null
			s.Dictionary = null;
			Assert.IsFalse(s.Enabled);
			
			// now it should change
			SD["/A"] = new Object();

			Thread.Sleep(300);
			Assert.AreEqual(2, subscriptionChanged, "should not have resulted in a notification");
			Assert.IsFalse(s.Enabled);
		}

		[Test]
		public void TestBBCSendLargeValues() {
			SD = new SharedDictionary();
			SD.Open();
			// Bandwidth Control should break up messages larger than 64K
			byte[] data = new byte[128000];
			// The cast wraps every 256 bytes; for example, i = 300 stores 44.
			for(int i=0; i < data.Length; ++i) { data[i] = (byte)i; }
			SD["/foo"] = data;	// set the data
			// NUnit compares arrays element by element, so all 128000 bytes must come back intact.
			Assert.AreEqual(data, SD["/foo"]);	// test the data
		}
		
		[Test]
		public void TestMapWithNulls() {
			Map errorMsg = new Map();
			errorMsg["key"] = null;
			// A null value is rendered as nothing after ":=".
			Assert.AreEqual("Map: key := ", errorMsg.ToString());
		}
		
	}
}
