using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using NUnit.Framework;

namespace MeldaRel.Networking {
    /// <summary>
    /// Unit tests for the index access functionality of SharedDictionary
    /// </summary>
    /// <remarks>This needs to be a separate test than 
    /// <see cref="SharedDictionaryTests"/> as local tests
    /// don't have leave notification and re-arrange notification.</remarks>
    [TestFixture]
    public class AAIndexTests:SharedDictionaryTests {
        /// <summary>
        /// Dictionary under test, replaced by SetUp before every test method.
        /// </summary>
        private SharedDictionary SD;

        [SetUp]
        public void SetUp() {
            // A new instance per test keeps entries and subscriptions from one test out of the
            // next.
            SD=new SharedDictionary();
        }

        [TearDown]
        public void TearDown() {
            // Close is skipped when no dictionary was assigned.
            if(SD!=null)
                SD.Close();
        }

        /// <summary>
        /// Perform a shallow or deep copy on the given object
        /// </summary>
        /// <param name="o">object to copy</param>
        /// <returns>a shallow copy if the object is immutiable, or
        /// if the object is mutable, and serializable, a deep copy</returns>
        private static object DeepCopy(object o) {
            // A null input has nothing to copy.
            if(o==null)
                return null;

            // A Vector is rebuilt as a new Vector sized from v.Count, and each element reference
            // is copied into it. The elements themselves are not cloned, so the copy is only one
            // level deep.
            if(o is SharedDictionary.Vector) {
                SharedDictionary.Vector v=(SharedDictionary.Vector)o;
                SharedDictionary.Vector v2=new SharedDictionary.Vector(v.Count);

                for(int i=0;i<v.Count;i++)
                    v2[i]=v[i];

                return v2;
            }

            // A Map is rebuilt key by key in the same one-level way, so the snapshot keeps the
            // keys it had when copied.
            if(o is Map) {
                Map m=(Map)o;
                Map m2=new Map();

                foreach(string key in m.Keys)
                    m2[key]=m[key];

                return m2;
            }

            // Any other value is round-tripped through BinaryFormatter in memory, which gives an
            // independent copy of serializable mutable objects.
            try {
                MemoryStream stream=new MemoryStream();
                BinaryFormatter formatter=new BinaryFormatter();
                formatter.Serialize(stream,o);
                // The stream is rewound after writing; otherwise Deserialize would start reading
                // at the end of the data.
                stream.Position=0;
                return formatter.Deserialize(stream);
            }
            catch(SerializationException) {
                // object isn't serializable so it should be
                // immutable anyhow
                return o;
            }
        }

        /// <summary>
        /// Deep copy of a SubscriptionEventArgs
        /// </summary>
        private static SubscriptionEventArgs DeepCopy(SubscriptionEventArgs sea) {
            // The constructor overload is chosen by the flags, checked in order: attribute, then
            // index, then previous value, then plain. The attribute overload takes no Reason, so
            // the Reason is not passed in that case. Value and PreviousValue go through DeepCopy,
            // while Entry and Sender are passed as they are.
            if(sea.HasAttribute)
                return new SubscriptionEventArgs(sea.Entry,sea.AttributeName,
                    DeepCopy(sea.Value),sea.HasPreviousValue,
                    sea.HasPreviousValue?DeepCopy(sea.PreviousValue):null,
                    sea.Sender);

            // Indexed events keep their Index and Reason, and copy the previous value only when
            // one is flagged.
            if(sea.HasIndex)
                return new SubscriptionEventArgs(sea.Entry,sea.Index,
                    DeepCopy(sea.Value),sea.Reason,
                    sea.HasPreviousValue,
                    sea.HasPreviousValue?DeepCopy(sea.PreviousValue):null,
                    sea.Sender);

            // Whole-entry events with a previous value copy both the value and the previous value,
            // and keep the Reason.
            if(sea.HasPreviousValue)
                return new SubscriptionEventArgs(sea.Entry,DeepCopy(sea.Value),
                    sea.Reason,DeepCopy(sea.PreviousValue),sea.Sender);

            // The remaining case passes no Reason and no previous value.
            return new SubscriptionEventArgs(sea.Entry,DeepCopy(sea.Value),
                sea.Sender);
        }

        [Test]
        public void AAATestVectorInsertionsAndReferences() {
            // Six distinct strings fill the vector, so positions can be checked against the array.
            string[] items={
                "this is a test of faith",
                "we should all maintain hope",
                "0123456789", "0xDEADBEEF",
                "0x0BADC0DE", "Hop on Pop"
            };

            // Writes to "/vector#0" through "/vector#5" with nothing stored at "/vector". The next
            // assertion expects the first indexed write to have created a Vector there.
            for(int i=0;i<items.Length;i++)
                SD["/vector#"+i]=items[i];

            Assert.IsTrue(SD["/vector"] is SharedDictionary.Vector);

            for(int i=0;i<items.Length;i++)
                Assert.AreEqual(items[i],SD["/vector#"+i]);

            // Negative indices count back from the end. With six items, i-6 runs from -6 to -1, so
            // "#-6" must read items[0] and "#-1" must read items[5].
            for(int i=0;i<items.Length;i++)
                Assert.AreEqual(items[i],SD["/vector#"+(i-items.Length)]);

            // "-0" appends: the count grows from 6 to 7 and "Foo" lands at index 6.
            SD["/vector#-0"]="Foo";
            Assert.AreEqual(items.Length+1,(SD["/vector"] as IIndexable).Count);
            Assert.AreEqual("Foo",SD["/vector#"+items.Length]);

            // Appending must leave every existing position unchanged.
            for(int i=0;i<items.Length;i++)
                Assert.AreEqual(items[i],SD["/vector#"+i]);
        }

        [Test]
        public void TestMap() {
            // The map is stored first, then filled through index paths.
            Map m=new Map();
            SD["/map"]=m;

            SD["/map#foo"]="bar";
            SD["/map#bar"]="baz";
            // On a map, "#0" is the string key "0", not a position, as the assertion on m["0"]
            // shows.
            SD["/map#0"]=":-)";

            Assert.AreEqual("bar",SD["/map#foo"]);
            Assert.AreEqual("baz",SD["/map#bar"]);
            Assert.AreEqual(":-)",SD["/map#0"]);

            // Reading the fields of the local m proves the dictionary stored and mutated the same
            // Map instance rather than a copy.
            Assert.AreEqual("bar",m["foo"]);
            Assert.AreEqual("baz",m["bar"]);
            Assert.AreEqual(":-)",m["0"]);
        }

        [Test]
        public void TestVectorRemovals() {
            SD["/vec"]=new SharedDictionary.Vector();
            SD["/vec#0"]="foo";
            SD["/vec#1"]="bar";

            Assert.AreEqual(2,((IIndexable)SD["/vec"]).Count);

            // Removing the last of two elements leaves the first one at index 0.
            SD.Remove("/vec#1");

            Assert.AreEqual(1,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("foo",SD["/vec#0"]);

            SD.Remove("/vec#0");

            Assert.AreEqual(0,((IIndexable)SD["/vec"]).Count);
        }

        [Test]
        public void TestVectorRemovals2() {
            // A Vector built from an array starts with those four elements in order.
            SD["/vec"]=new SharedDictionary.Vector(new object[] {
                "a", "b", "c", "d"
            });
            Assert.AreEqual(4,((IIndexable)SD["/vec"]).Count);

            // Removing a middle element shifts later ones down: "c" moves from index 2 to 1 and
            // "d" moves from 3 to 2.
            SD.Remove("/vec#1");
            Assert.AreEqual(3,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("a",SD["/vec#0"]);
            Assert.AreEqual("c",SD["/vec#1"]);
            Assert.AreEqual("d",SD["/vec#2"]);

            SD.Remove("/vec#0");
            Assert.AreEqual(2,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("c",SD["/vec#0"]);
            Assert.AreEqual("d",SD["/vec#1"]);

            // "-1" removes the last element. With ["c","d"] that removes "d" and leaves "c".
            SD.Remove("/vec#-1");
            Assert.AreEqual(1,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("c",SD["/vec#0"]);

            SD.Remove("/vec#-0"); // remove on -0 should do nothing
            Assert.AreEqual(1,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("c",SD["/vec#0"]);
        }

        [Test]
        public void TestMapRemovals() {
            SD["/map"]=new Map();
            SD["/map#key0"]="foo";
            SD["/map#key1"]="bar";

            Assert.AreEqual(2,((IIndexable)SD["/map"]).Count);

            // Removing a map key leaves the other key readable under its own name; nothing shifts.
            SD.Remove("/map#key0");

            Assert.AreEqual(1,((IIndexable)SD["/map"]).Count);
            Assert.AreEqual("bar",SD["/map#key1"]);

            SD.Remove("/map#key1");
            Assert.AreEqual(0,((IIndexable)SD["/map"]).Count);
        }

        [Test]
        public void TestVectorAdd() {;
            SD["/vec"]=new SharedDictionary.Vector(new object[] {
                "a", "c"
            });

            Assert.AreEqual(2,((IIndexable)SD["/vec"]).Count);

            // Add at an existing index inserts rather than replaces. With ["a","c"], adding "b" at
            // 1 pushes "c" to index 2.
            SD.Add("/vec#1","b");

            Assert.AreEqual(3,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("a",SD["/vec#0"]);
            Assert.AreEqual("b",SD["/vec#1"]);
            Assert.AreEqual("c",SD["/vec#2"]);

            // Add at "-0" appends after the last element, so "d" becomes index 3.
            SD.Add("/vec#-0","d");

            Assert.AreEqual(4,((IIndexable)SD["/vec"]).Count);
            Assert.AreEqual("a",SD["/vec#0"]);
            Assert.AreEqual("b",SD["/vec#1"]);
            Assert.AreEqual("c",SD["/vec#2"]);
            Assert.AreEqual("d",SD["/vec#3"]);
        }

        /// <summary>
        /// Test the removal of a IIndexable entry
        /// </summary>
        [Test]
        public void TestRemoveOfVector() {
            SD["/vec"]=new SharedDictionary.Vector(new object[] {
                "a", "b"
            });

            // Removing the container path removes the whole vector, so reading the path then gives
            // null.
            SD.Remove("/vec");

            Assert.IsNull(SD["/vec"]);

            SD["/vec"]=new SharedDictionary.Vector(new object[] {
                "a", "b"
            });

            // Assigning a plain value to a path that holds a vector replaces the vector with that
            // value.
            SD["/vec"]="c";

            Assert.AreEqual("c",SD["/vec"]);
        }

        [Test]
        public void TestRemoveOfMap() {
            SD["/map"]=new Map();
            // A Map can be removed as a whole entry, like a vector.
            SD.Remove("/map");
            Assert.IsNull(SD["/map"]);
        }

        [Test]
        public void TestVectorPromotion() {
            // Collects a snapshot of each notification, in arrival order.
            IList<SubscriptionEventArgs> seas=new List<SubscriptionEventArgs>();

            // The subscription is configured between BeginInit and EndInit: dictionary, pattern
            // and handler are all set before EndInit.
            Subscription s=new Subscription();
            s.BeginInit();
            s.Dictionary=SD;
            s.Pattern="/*";
            s.Notified+=delegate(object o,SubscriptionEventArgs e) {
                // Each event is deep-copied when it arrives. The container in the first event
                // later gains an element, but the recorded snapshot keeps Count 0, which the
                // assertion further down relies on.
                seas.Add(DeepCopy(e));
                Console.WriteLine("Notified: {0}",seas[seas.Count-1]);
            };
            s.EndInit();

            // don't expect any notifications from an empty vector
            Assert.IsNull(SD["/vec-set"]);
            SD["/vec-set#0"]="value";
            // Waits briefly so that notifications are delivered before they are counted.
            Thread.Sleep(100);
            Assert.IsInstanceOfType(typeof(SharedDictionary.Vector),
                SD["/vec-set"]);

            // A write to an index of a missing path yields exactly two events: the Add of the
            // empty container, then the indexed Add of the element.
            Assert.AreEqual(2,seas.Count);
            // first expect to see the creation of the linked container
            Assert.AreEqual(SubscriptionNotification.Add,seas[0].Reason);
            Assert.AreEqual("/vec-set",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsInstanceOfType(typeof(IIndexable),seas[0].Value);
            // This count of 0 holds only because the handler stored a copy taken before the
            // element was inserted.
            Assert.AreEqual(0,((IIndexable)seas[0].Value).Count);
            // second the actual notification of the insertion
            Assert.AreEqual(SubscriptionNotification.Add,seas[1].Reason);
            Assert.AreEqual("/vec-set",seas[1].Path);
            Assert.IsFalse(seas[1].HasPreviousValue);
            Assert.IsTrue(seas[1].HasIndex);
            Assert.IsFalse(seas[1].HasAttribute);
            Assert.AreEqual("0",seas[1].Index);
            Assert.AreEqual("value",seas[1].Value);

            // Clearing the list separates the set phase from the Add phase, so counts start from
            // zero again.
            seas.Clear();

            // don't expect any notifications from an empty vector
            Assert.IsNull(SD["/vec-add"]);
            // Add through an index path must produce the same two-event sequence as assignment.
            SD.Add("/vec-add#0","value");
            Thread.Sleep(100);
            Assert.IsInstanceOfType(typeof(SharedDictionary.Vector),
                SD["/vec-add"]);

            Assert.AreEqual(2,seas.Count);
            // first expect to see the creation of the linked container
            Assert.AreEqual(SubscriptionNotification.Add,seas[0].Reason);
            Assert.AreEqual("/vec-add",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsInstanceOfType(typeof(IIndexable),seas[0].Value);
            Assert.AreEqual(0,((IIndexable)seas[0].Value).Count);
            // second the actual notification of the insertion
            Assert.AreEqual(SubscriptionNotification.Add,seas[1].Reason);
            Assert.AreEqual("/vec-add",seas[1].Path);
            Assert.IsFalse(seas[1].HasPreviousValue);
            Assert.IsTrue(seas[1].HasIndex);
            Assert.IsFalse(seas[1].HasAttribute);
            Assert.AreEqual("0",seas[1].Index);
            Assert.AreEqual("value",seas[1].Value);

            seas.Clear();
        }

        [Test]
        public void TestMapPromotion() {
            IList<SubscriptionEventArgs> seas=new List<SubscriptionEventArgs>();

            Subscription s=new Subscription();
            s.BeginInit();
            s.Dictionary=SD;
            s.Pattern="/*";
            s.Notified+=delegate(object o,SubscriptionEventArgs e) {
                seas.Add(DeepCopy(e));
                Console.WriteLine("Notified: {0}",seas[seas.Count-1]);
            };
            s.EndInit();

            // don't expect any notifications from an empty map
            Assert.IsNull(SD["/map-set"]);
            // With the non-numeric index "key", the test expects a Map to be created. In the
            // vector test, "#0" produced a Vector.
            SD["/map-set#key"]="value";
            Thread.Sleep(100);
            Assert.IsInstanceOfType(typeof(Map),
                SD["/map-set"]);

            Assert.AreEqual(2,seas.Count);
            // first expect to see the creation of the linked container
            Assert.AreEqual(SubscriptionNotification.Add,seas[0].Reason);
            Assert.AreEqual("/map-set",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsInstanceOfType(typeof(IIndexable),seas[0].Value);
            Assert.AreEqual(0,((IIndexable)seas[0].Value).Count);
            // second the actual notification of the insertion
            Assert.AreEqual(SubscriptionNotification.Add,seas[1].Reason);
            Assert.AreEqual("/map-set",seas[1].Path);
            Assert.IsFalse(seas[1].HasPreviousValue);
            Assert.IsTrue(seas[1].HasIndex);
            Assert.IsFalse(seas[1].HasAttribute);
            Assert.AreEqual("key",seas[1].Index);
            Assert.AreEqual("value",seas[1].Value);

            seas.Clear();

            // don't expect any notifications from an empty map
            Assert.IsNull(SD["/map-add"]);
            // Add with a string key promotes to a Map in the same way, with the same two events.
            SD.Add("/map-add#key","value");
            Thread.Sleep(100);
            Assert.IsInstanceOfType(typeof(Map),
                SD["/map-add"]);

            Assert.AreEqual(2,seas.Count);
            // first expect to see the creation of the linked container
            Assert.AreEqual(SubscriptionNotification.Add,seas[0].Reason);
            Assert.AreEqual("/map-add",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsInstanceOfType(typeof(IIndexable),seas[0].Value);
            Assert.AreEqual(0,((IIndexable)seas[0].Value).Count);
            // second the actual notification of the insertion
            Assert.AreEqual(SubscriptionNotification.Add,seas[1].Reason);
            Assert.AreEqual("/map-add",seas[1].Path);
            Assert.IsFalse(seas[1].HasPreviousValue);
            Assert.IsTrue(seas[1].HasIndex);
            Assert.IsFalse(seas[1].HasAttribute);
            Assert.AreEqual("key",seas[1].Index);
            Assert.AreEqual("value",seas[1].Value);

            seas.Clear();
        }

        [Test]
        public void TestVectorNotifications() {
            IList<SubscriptionEventArgs> seas=new List<SubscriptionEventArgs>();

            Subscription s=new Subscription();
            s.BeginInit();
            s.Dictionary=SD;
            s.Pattern="/*";
            s.Notified+=delegate(object o,SubscriptionEventArgs e) {
                seas.Add(DeepCopy(e));
                Console.WriteLine("Notified: {0}",seas[seas.Count-1]);
            };
            s.EndInit();

            // Storing an empty vector directly gives a single whole-entry Add with no index.
            SD["/vec"]=new SharedDictionary.Vector();

            Thread.Sleep(100);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Add,
                seas[0].Reason);
            Assert.AreEqual("/vec",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            seas.Clear();

            // add an entry to the vector
            SD["/vec#0"]="a";

            // Writing a new position gives one indexed Add carrying index "0" and the value.
            Thread.Sleep(100);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Add,
                seas[0].Reason);
            Assert.AreEqual("/vec",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.AreEqual("0",seas[0].Index);
            Assert.AreEqual("a",seas[0].Value);
            seas.Clear();

            // add an entry to the vector through -0
            SD["/vec#-0"]="b";

            // A write through "-0" is reported with the resolved position "1", not "-0".
            Thread.Sleep(100);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Add,
                seas[0].Reason);
            Assert.AreEqual("/vec",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.AreEqual("1",seas[0].Index);
            Assert.AreEqual("b",seas[0].Value);
            seas.Clear();

            // reset the first entry
            SD["/vec#0"]="c";

            // Writing an occupied position is a Reset that carries the old value "a" as the
            // previous value and "c" as the new value.
            Thread.Sleep(100);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Reset,
                seas[0].Reason);
            Assert.AreEqual("/vec",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsTrue(seas[0].HasPreviousValue);
            Assert.AreEqual("0",seas[0].Index);
            Assert.AreEqual("a",seas[0].PreviousValue);
            Assert.AreEqual("c",seas[0].Value);
            seas.Clear();

            // remove an entry from the vector
            SD.Remove("/vec#0");

            // An indexed Remove reports the index and the removed value "c" as the previous value.
            Thread.Sleep(100);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Remove,
                seas[0].Reason);
            Assert.AreEqual("/vec",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsTrue(seas[0].HasPreviousValue);
            Assert.AreEqual("0",seas[0].Index);
            Assert.AreEqual("c",seas[0].PreviousValue);
            seas.Clear();
        }

        [Test]
        public void TestMapNotifications() {
            IList<SubscriptionEventArgs> seas=new List<SubscriptionEventArgs>();

            Subscription s=new Subscription();
            s.BeginInit();
            s.Dictionary=SD;
            s.Pattern="/*";
            s.Notified+=delegate(object o,SubscriptionEventArgs e) {
                seas.Add(DeepCopy(e));
                Console.WriteLine("Notified: {0}",seas[seas.Count-1]);
            };
            s.EndInit();

            SD["/map"]=new Map();

            // This test waits 10 ms between steps, where the vector test waits 100 ms.
            Thread.Sleep(10);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Add,
                seas[0].Reason);
            Assert.AreEqual("/map",seas[0].Path);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            seas.Clear();

            // add an entry to the map
            SD["/map#key"]="a";

            Thread.Sleep(10);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Add,
                seas[0].Reason);
            Assert.AreEqual("/map",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasPreviousValue);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.AreEqual("key",seas[0].Index);
            Assert.AreEqual("a",seas[0].Value);
            seas.Clear();

            // reset the entry
            SD["/map#key"]="c";

            // reset
            Thread.Sleep(10);
            // Overwriting an existing map key is reported as a Reset with the previous value "a".
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Reset,
                seas[0].Reason);
            Assert.AreEqual("/map",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsTrue(seas[0].HasPreviousValue);
            Assert.AreEqual("key",seas[0].Index);
            Assert.AreEqual("a",seas[0].PreviousValue);
            Assert.AreEqual("c",seas[0].Value);
            seas.Clear();

            // remove value
            SD.Remove("/map#key");

            // Removing the map key gives one indexed Remove with "c" as the previous value.
            Thread.Sleep(10);
            Assert.AreEqual(1,seas.Count);
            Assert.AreEqual(SubscriptionNotification.Remove,
                seas[0].Reason);
            Assert.AreEqual("/map",seas[0].Path);
            Assert.IsTrue(seas[0].HasIndex);
            Assert.IsFalse(seas[0].HasAttribute);
            Assert.IsTrue(seas[0].HasPreviousValue);
            Assert.AreEqual("key",seas[0].Index);
            Assert.AreEqual("c",seas[0].PreviousValue);
            seas.Clear();
        }

        [Test]
        public void TestIndexbleObject() {
            // The custom object is stored as a plain entry, and index writes then go to it.
            IndexTextObject object0=new IndexTextObject();
            SD["/object"]=object0;

            // should promote an object to an IIndexable object
            SD["/object#test"]=":-(";

            // The fields of object0 show that the index write reached the stored instance itself,
            // with key "test" and value ":-(".
            Assert.AreEqual("test",object0.key);
            Assert.AreEqual(":-(",object0.value);
            Assert.AreEqual(":-(",SD["/object#test"]);
            // The object holds only the key "test", so a lookup at "#-1" is expected to return
            // null.
            Assert.IsNull(SD["/object#-1"]);
        }

        /// <summary>
        /// Test indexable object for testing index access on objects that
        /// are IIndexable.
        /// </summary>
        private class IndexTextObject:IIndexable {
            /// <summary>
            /// A single key/value slot; Count and Keys depend only on whether key is set.
            /// </summary>
            public string key;
            public object value;

            /// <summary>
            /// Returns the stored value only when the requested key equals the stored key; any
            /// other key gives null.
            /// </summary>
            public object GetEntry(string key) {
                if(this.key==key)
                    return value;
                else
                    return null;
            }

            /// <summary>
            /// Always overwrites the slot. prevVal is the old value even when the keys differ, and
            /// added is true when the key changes. For the first call with "test", added is true
            /// and prevVal is null.
            /// </summary>
            public string SetEntry(string key,object value,out bool added,out object prevVal) {
                prevVal=this.value;
                added=this.key!=key;
                this.key=key;
                this.value=value;

                return key;
            }

            /// <summary>
            /// Overwrites the slot like SetEntry, but reports nothing about what was there before.
            /// </summary>
            public string AddEntry(string key,object value) {
                this.key=key;
                this.value=value;

                return key;
            }

            /// <summary>
            /// On a matching key, hands back the value, clears it and returns the key. The key
            /// field is left set, so Count and Keys still report it. A non-matching key returns
            /// null with removed set to false.
            /// </summary>
            public string RemoveEntry(string key,out bool removed,out object lastVal) {
                removed=this.key==key;
                lastVal=null;
                if(!removed)
                    return null;

                lastVal=value;
                value=null;

                return key;
            }

            /// <summary>
            /// 0 when no key has been set, otherwise 1.
            /// </summary>
            public int Count {
                get { return key==null?0:1; }
            }

            /// <summary>
            /// The iterator yields at most one key, and yields nothing while key is null.
            /// </summary>
            public IEnumerable<string> Keys {
                get {
                    if(key!=null)
                        yield return key;
                }
            }
        }
    }
}
