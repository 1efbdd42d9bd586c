using System;
using System.Collections.Generic;
using System.Threading;
using GT.Net;
using MEdiaSpaceCore;
using NUnit.Framework;

namespace MEdiaSpaceOffice.Tests
{
    [TestFixture]
    public class RepeaterTests
    {
        private const int Port = 8087;
        private ClientRepeater _repeater;

        [SetUp]
        public void StartRepeater()
        {
            _repeater = new ClientRepeater(Port);
            _repeater.Start();
        }

        [TearDown]
        public void StopRepeater()
        {
            _repeater.Stop();
        }

        private static IObjectStream Join(Client client, byte channel)
        {
            client.Start();
            return client.GetObjectStream("127.0.0.1", Port.ToString(), channel, ChannelDeliveryRequirements.SessionLike);
        }

        private static object Next(IObjectStream stream)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            object message;
            while ((message = stream.DequeueMessage(0)) == null && DateTime.Now < end)
                Thread.Sleep(10);
            return message;
        }

        [Test]
        public void EveryMessageGoesToEveryClientOnItsChannel()
        {
            Client a = new Client(new MEdiaSpaceClientConfiguration()), b = new Client(new MEdiaSpaceClientConfiguration());
            IObjectStream a2 = Join(a, 2), b2 = Join(b, 2), b1 = b.GetObjectStream("127.0.0.1", Port.ToString(), 1, ChannelDeliveryRequirements.SessionLike);
            while (_repeater.Connexions.Count < 2)
                Thread.Sleep(10);
            a2.Send("hello");
            Assert.AreEqual("hello", Next(a2));
            Assert.AreEqual("hello", Next(b2));
            Assert.IsNull(b1.DequeueMessage(0));
            a.Stop();
            b.Stop();
        }

        [Test]
        public void JoiningAndLeavingAreToldToAllClients()
        {
            Client a = new Client(new MEdiaSpaceClientConfiguration()), b = new Client(new MEdiaSpaceClientConfiguration());
            IObjectStream a0 = Join(a, 0);
            Thread.Sleep(200);
            while (a0.DequeueMessage(0) != null) { }
            IObjectStream b0 = Join(b, 0);
            SessionMessage joined = (SessionMessage)Next(a0);
            Assert.AreEqual(SessionAction.Joined, joined.Action);
            Assert.AreEqual(b0.UniqueIdentity, joined.ClientId);
            b.Stop();
            SessionMessage left = (SessionMessage)Next(a0);
            Assert.AreEqual(SessionAction.Left, left.Action);
            Assert.AreEqual(b0.UniqueIdentity, left.ClientId);
            a.Stop();
        }
    }

    [TestFixture]
    public class VariablesTests
    {
        /// <summary>A value stream that keeps what is sent on it.</summary>
        class SentValues : IObjectStream
        {
            public readonly List<ValuePacket> Sent = new List<ValuePacket>();
            public int UniqueIdentity { get { return 1; } }
            public void Send(object message) { Sent.Add((ValuePacket)message); }
            public object DequeueMessage(int index) { return null; }
        }

        private SentValues _stream;
        private Variables _variables;
        private int _changes;

        [SetUp]
        public void CreateVariables()
        {
            MEdiaSpaceCore.Properties.Settings.Default.officecompression = 10;
            _stream = new SentValues();
            _variables = new Variables();
            _variables.SetStream(_stream);
            _changes = 0;
            _variables.OfficeVideoConfigurationChanged += delegate { _changes++; };
            _variables.HomeMessageChanged += delegate { _changes++; };
        }

        [TearDown]
        public void ForgetStream()
        {
            _variables.SetStream(null);
        }

        [Test]
        public void ARemoteSettingIsAppliedWithoutEchoingItBack()
        {
            _variables.HandleIncomingMessage(new ValuePacket("officecompression", 77));
            Assert.AreEqual(77, _variables.officeCompression);
            Assert.AreEqual(1, _changes);
            Assert.AreEqual(0, _stream.Sent.Count);
        }

        [Test]
        public void ItsOwnPopulatedValuesAreIgnoredWhenTheyComeBack()
        {
            _variables.Populate();
            Assert.Greater(_stream.Sent.Count, 0);
            foreach (ValuePacket packet in _stream.Sent.ToArray())
                _variables.HandleIncomingMessage(new ValuePacket(packet.key, packet.key == "officecompression" ? (object)55 : packet.value));
            Assert.AreEqual(10, _variables.officeCompression);
            Assert.AreEqual(0, _changes);
            _variables.HandleIncomingMessage(new ValuePacket("homemessage", "hi"));
            Assert.AreEqual("hi", _variables.homeMessage);
            Assert.AreEqual(1, _changes);
        }
    }
}
