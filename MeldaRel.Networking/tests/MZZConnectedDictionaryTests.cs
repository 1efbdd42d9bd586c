/*
 * Integration tests for two SharedDictionary instances opened on the same localhost URL. The first
 * to open reports CentralizedBackup and the second reports CentralizedMirror. The tests check that
 * writes and subscriptions travel between them, that reliable and unreliable transports are both
 * used, and that a disconnected mirror keeps its data but refuses writes. They also cover
 * transient subtrees, wildcard writes, cancelling an asynchronous open and unserializable values.
 * Each test fills the SD and CD fields, polls with SleepWhile or short sleeps before asserting,
 * and TearDown closes whatever was created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using GT.Utils;
using GT.Net;
using NUnit.Framework;

namespace MeldaRel.Networking {
  /// <summary>
  /// a series of tests for shared dictionaries (connected and non-connected)
  /// </summary>
  [TestFixture]
  public class MZZConnectedDictionaryTests : SharedDictionaryTests {  
    /// <summary>
    /// SD is always opened first and CD second on the same URL; the tests rely on this order for
    /// the backup and mirror roles.
    /// </summary>
    protected SharedDictionary SD, CD;
    /// <summary>
    /// Set only by ConnectCD2SD and bound to CD; tests reopen it with BeginInit/EndInit to attach
    /// their own Notified handlers.
    /// </summary>
    protected Subscription subscription;

    /// <summary>
    /// SD must open before CD, or the role assertions fail. The subscription is created only after
    /// both dictionaries report Connected.
    /// </summary>
    private void ConnectCD2SD(string pattern) {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9999";   
      SD.Open();
      Assert.AreEqual(ConnectionType.CentralizedBackup,SD.ConnectionType); 

      CD = new SharedDictionary(); 
      CD.Url = "tcp://localhost:9999";   
      CD.Open();
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 

      Assert.AreEqual(ConnectionStatus.Connected,SD.Status);
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);

      subscription = new Subscription();
      subscription.BeginInit();
      subscription.Dictionary = CD;
      subscription.Pattern = pattern;
      subscription.EndInit();
    } 

    /// <summary>
    /// Each dictionary that was created is closed and then disposed; the null checks cover tests
    /// that never created CD.
    /// </summary>
    [TearDown] public void TearDown() {
      if (SD != null) { SD.Close(); SD.Dispose(); }
      if (CD != null) { CD.Close(); CD.Dispose(); }
    }
      
    [Test] public void TestOpenLocal() {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9999";   
      SD.Open();
      // A lone dictionary has no peers, so its ConnectedDictionaries list is empty.
      Assert.IsTrue(SD.ConnectedDictionaries.Count == 0);
    }
    
    [Test] public void TestFirstOpenIsServerSecondIsClient() {
      bool subscriptionNotified = false;
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9999";   
      SD.Open();
      SD["/foo"] = "bar";
      SD["/bar"] = "foo";
      Assert.AreEqual(ConnectionType.CentralizedBackup,SD.ConnectionType); 
      Assert.IsTrue(SD.ConnectedDictionaries.Count == 0);

      subscriptionNotified = false;
      // The subscription watches SD, so its notification proves that CD's later write to "/A"
      // reached SD. The assertion before EndInit shows that nothing fires while the subscription
      // is still being set up.
      Subscription ss = new Subscription();
      ss.BeginInit();
      ss.Dictionary = SD;
      ss.Pattern = "/A";
      ss.Notified += delegate (object sender, SubscriptionEventArgs e) { subscriptionNotified = true;};
      Assert.IsFalse(subscriptionNotified);
      ss.EndInit();
    
      CD = new SharedDictionary();  
      CD.Url = "tcp://localhost:9999";   
      CD.Open();
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 

      Assert.IsTrue(SD.ConnectedDictionaries.Count == 1);
      Assert.IsTrue(CD.ConnectedDictionaries.Count == 0);

      // SD tracks each mirror by its Id, while the mirror itself lists no connected dictionaries.
      Assert.IsTrue(SD.ConnectedDictionaries.Contains(CD.Id));

      CD["/A"] = 1;
      CD["/foo1"] = "bar";
      CD["/bar2"] = "foo";

      // This is a fixed wait, not a poll, so a slow link can make the assertion fail.
      Thread.Sleep(200);      
      Assert.IsTrue(subscriptionNotified);
    }
    
    [Test] public void TestBBCSendLargeValues() {
      ConnectCD2SD("/foo");
      // send something closeish to the MTU
      byte[] src = new byte[1024*125]; for (int i=0;i<src.Length;i++) src[i]=(byte)i;
      SD["/foo"] = src; 
      // The test polls for up to 20 seconds until the value shows up in CD, then compares the
      // whole array.
      SleepWhile(TimeSpan.FromSeconds(20), delegate (TimeSpan d) { return !CD.Contains("/foo"); } );
      Assert.AreEqual(src,CD["/foo"]);   
    }


    [Test] public void TestSupportsUnreliable() {
      ConnectCD2SD("/*");
      Assert.IsTrue(SD.ConnectedDictionaries.Count == 1);
      Assert.IsTrue(CD.ConnectedDictionaries.Count == 0);
      Assert.IsTrue(SD.ConnectedDictionaries.Contains(CD.Id));
      Assert.IsTrue(SD.SupportsUnreliable);
      Assert.IsTrue(CD.SupportsUnreliable);

      // Every transport of every connexion on SD's communicator gets a PacketSent handler that
      // counts packets by their Reliability. Each connexion must already offer an unreliable
      // transport.
      GTConnection c = SD.Connection as GTConnection;
      Bag<Reliability> counts = new Bag<Reliability>();
      foreach (IConnexion cx in c.Communicator.Connexions) {
        Assert.IsTrue(Includes(cx.Transports,t => t.Reliability == Reliability.Unreliable));
        foreach (ITransport ct in cx.Transports) {
          ct.PacketSent += delegate(TransportPacket packet, ITransport transport) {
            counts.Add(transport.Reliability);
          };
        }
      }

      // The test writes the ".unreliable" attribute and then a value. It expects at least one
      // packet of each reliability to have been sent once CD holds data.
      SD["/foo.unreliable"] = true;
      SD["/foo"] = "a";
      
      SleepWhile(TimeSpan.FromSeconds(5), delegate (TimeSpan elapsed) { return Count(CD,"/*")==0; } );

      Assert.IsTrue(counts.Occurrences(Reliability.Reliable)>0);
      Assert.IsTrue(counts.Occurrences(Reliability.Unreliable)>0);
    }

    [Test] public void TestABADisconnectedClientsReadonly() {
      bool subscriptionNotified = false;

      ConnectCD2SD("/*"); 

      Assert.IsTrue(SD.ConnectedDictionaries.Count == 1);
      Assert.IsTrue(CD.ConnectedDictionaries.Count == 0);
      Assert.IsTrue(SD.ConnectedDictionaries.Contains(CD.Id));

      subscriptionNotified = false;
      subscription.BeginInit();
      subscription.Notified += delegate (object d, SubscriptionEventArgs e) {
        subscriptionNotified = true;
      };      
      subscription.EndInit();
      Assert.IsFalse(subscriptionNotified);

      SD["/foo"] = "bar";   SD["/bar"] = "foo"; 
      SleepWhile(TimeSpan.FromSeconds(10), delegate (TimeSpan d) { return Count(CD,"/*") != 2; } );
      Assert.AreEqual(2,Count(CD,"/*"));
      Assert.IsTrue(subscriptionNotified);

      // After SD closes, CD stays a CentralizedMirror but leaves Connected. It still holds both
      // values, and they equal what the closed SD returns.
      SD.Close();
      SleepWhile(TimeSpan.FromSeconds(20), delegate (TimeSpan d) { return CD.Status == ConnectionStatus.Connected; } );
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 
      Assert.AreNotEqual(ConnectionStatus.Connected,CD.Status);
      Assert.AreEqual(2,Count(CD,"/*"));
      Assert.AreEqual(SD["/bar"],CD["/bar"]);
      Assert.AreEqual(SD["/foo"],CD["/foo"]);

      // shouldn't be able to modify CD now
      try {        
        // A write to a disconnected mirror must throw InvalidOperationException; any other outcome
        // fails the test.
        CD["/blah"] = new object();
        Assert.Fail("Disconnected clients should be readonly");
      } catch (InvalidOperationException ) { }

      // SD is reopened before CD so that it takes the backup role again, after which CD accepts
      // writes.
      SD.Open();
      Assert.AreEqual(ConnectionStatus.Connected,SD.Status);
      CD.Open(); 
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);
      CD["/blah"] = new object();
    }

    
    [Test] public void TestBBBSubscription() {
      ConnectCD2SD("/A"); 
      // The counter is changed with Interlocked because the handler may run on another thread.
      int subscriptionNotified = 0;
      subscription.BeginInit();
      subscription.Notified += delegate (object d, SubscriptionEventArgs e) {
        Interlocked.Increment(ref subscriptionNotified);
      };      
      subscription.EndInit();
      Assert.AreEqual(0,subscriptionNotified);

      // The pause checks that no notification arrives before anything is written to "/A".
      Thread.Sleep(300);
      Assert.AreEqual(0,subscriptionNotified);
      SD["/A"] = new object();  
    
      SleepWhile(TimeSpan.FromSeconds(20), d => subscriptionNotified == 0 );
      Assert.AreNotEqual(0,subscriptionNotified);
    }
    
    /// <summary>
    /// SD writes and CD reads here; TestBBBTransient2 swaps the roles, so transience is checked in
    /// both directions.
    /// </summary>
    [Test] public void TestBBBTransient1() {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9986";   
      SD.Open();

      CD = new SharedDictionary();  
      CD.Url = "tcp://localhost:9986";   
      // A dictionary with only a Url set reports Disconnected until Open is called.
      Assert.AreEqual(ConnectionStatus.Disconnected,CD.Status);

      CD.Open();
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 

      VerifyTransience(SD,CD);
    }

    [Test] public void TestBBBTransient2() {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9986";   
      SD.Open();

      CD = new SharedDictionary();  
      CD.Url = "tcp://localhost:9986";   
      Assert.AreEqual(ConnectionStatus.Disconnected,CD.Status);

      CD.Open();
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType);
      
      VerifyTransience(CD,SD);
    }

    /// <summary>
    /// The reader subscribes to "/subtree+" with attribute changes included. Each event is recorded
    /// under its path plus any attribute name, so the attribute write on "/subtree" is expected
    /// under the key "/subtree.transient".
    /// </summary>
    protected void VerifyTransience(SharedDictionary writer, SharedDictionary reader) {
      int subscriptionNotified = 0;
      Dictionary<string,string>    notifiedPaths = new Dictionary<string,string>();
      Stopwatch sw = Stopwatch.StartNew();
      Subscription s = new Subscription();
      s.BeginInit();
      s.Dictionary = reader;
      s.Pattern = "/subtree+";
      s.IncludeAttributeChanges = true;
      s.Notified += delegate (object sender, SubscriptionEventArgs e) {
        Interlocked.Increment(ref subscriptionNotified);
        Console.WriteLine(""+sw.Elapsed+" SubscriptionEvent["+subscriptionNotified+"]: "+e);
        string path = e.Path + (e.HasAttribute ? e.AttributeName : "");
        notifiedPaths[path] = path;
      };      

      s.EndInit();
      Assert.AreEqual(0,subscriptionNotified);

      writer["/subtree/a"] = "a";
      writer["/subtree/b"] = "b";
      writer["/subtree/c"] = "c";

      // Each of the three child writes must reach the reader within 5 seconds before the transient
      // marker is set.
      SleepWhile(TimeSpan.FromSeconds(5),d=>notifiedPaths.Count < 3);
      Assert.IsTrue(notifiedPaths.ContainsKey("/subtree/a"));
      Assert.IsTrue(notifiedPaths.ContainsKey("/subtree/b"));
      Assert.IsTrue(notifiedPaths.ContainsKey("/subtree/c"));
      Assert.AreEqual(3,Count(writer,"/subtree/*")); 
      Assert.AreEqual(3,Count(reader,"/subtree/*"));

      // The subtree is marked transient with the writer's Id as its value; the test waits until
      // the reader has seen that change.
      writer["/subtree.transient"] = writer.Id;
      SleepWhile(TimeSpan.FromSeconds(5),d=>!notifiedPaths.ContainsKey("/subtree.transient"));      
      Assert.IsTrue(notifiedPaths.ContainsKey("/subtree.transient"));      

      // Closing the writer should clear the transient subtree on the reader, while the writer
      // keeps its own 3 entries.
      writer.Close();

      SleepWhile(TimeSpan.FromSeconds(20),d=>Count(reader,"/subtree/*")!=0);  // hopefully we got some disconnect notification!
      Assert.AreEqual(3,Count(writer,"/subtree/*")); 
      Assert.AreEqual(0,Count(reader,"/subtree/*"));
    }

    [Test] public void TestWildcardChange() {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9986";   
      SD.Open();

      CD = new SharedDictionary();  
      CD.Url = "tcp://localhost:9986";   
      Assert.AreEqual(ConnectionStatus.Disconnected,CD.Status);

      CD.Open();
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);
      Assert.AreEqual(ConnectionType.CentralizedMirror,CD.ConnectionType); 

      SD["/subtree/a"] = "a";
      SD["/subtree/b"] = "b";
      SD["/subtree/c"] = "c";

      SleepWhile(TimeSpan.FromSeconds(5),d=>Count(CD,"/*")<3);
      Assert.AreEqual(3,Count(SD,"/subtree/*")); 
      Assert.AreEqual(3,Count(CD,"/subtree/*"));
      Assert.AreEqual("a",CD["/subtree/a"]);
      Assert.AreEqual("b",CD["/subtree/b"]);
      Assert.AreEqual("c",CD["/subtree/c"]);

      SD["/subtree/*"] = "foo";

      SleepWhile(TimeSpan.FromSeconds(5),d=>!CD["/subtree/a"].Equals("foo"));
      Assert.AreEqual("foo",CD["/subtree/a"]);      
      Assert.AreEqual("foo",CD["/subtree/b"]);  
      Assert.AreEqual("foo",CD["/subtree/c"]);      
    }

    /// <summary>
    /// A class with no serialization support, used to make a send fail.
    /// </summary>
    protected internal class NonSerializableObject {      
      int x;
    }

    [Test] public void TestAsyncOpenFailure() {
      SD = new SharedDictionary();  
      SD.Url = "tcp://localhost:9986";   
      SD.Open();

      CD = new SharedDictionary();  
      CD.Url = "tcp://localhost:9986";   
      // Open(false) returns at once, still in Connecting, so Close runs while the connection is
      // pending.
      CD.Open(false);   // async open!
       
      Assert.AreEqual(ConnectionStatus.Connecting,CD.Status);
      CD.Close();

      // The test polls at most 5 times 50 ms, about 250 ms, for SD to drop the peer and CD to
      // report Disconnected.
      for (int tries=0;tries<5;tries++) {
        if (SD.ConnectedDictionaries.Count==0 && CD.Status==ConnectionStatus.Disconnected) break;
        Thread.Sleep(50);
      }

      Assert.IsTrue(SD.ConnectedDictionaries.Count == 0);
      Assert.AreEqual(ConnectionStatus.Disconnected,CD.Status);
    }
    
    [Test] public void TestUnserializableError() {      
      ConnectCD2SD("/A");

      Assert.AreEqual(ConnectionStatus.Connected,SD.Status);
      Assert.AreEqual(ConnectionStatus.Connected,CD.Status);

      Assert.IsTrue(SD.ConnectedDictionaries.Count > 0);
      // The handler goes on CD's communicator because CD sends the unserializable value.
      Communicator c = (CD.Connection as GTConnection).Communicator;      
      Assert.IsNotNull(c);

      bool errorSeen = false;
      c.ErrorEvent += delegate(ErrorSummary es) { 
        if (es.ErrorCode == SummaryErrorCode.MessagesCannotBeSent) errorSeen = true;
      };
      Assert.IsFalse(errorSeen);

      CD["/A"] = new NonSerializableObject();
      
      // The test waits at most 5 times 20 ms for a MessagesCannotBeSent error; the loop stops
      // early once it is seen.
      for (int i=0;i<5&&!errorSeen;i++) Thread.Sleep(20); 

      Assert.IsTrue(errorSeen);
    }

  }    
}
