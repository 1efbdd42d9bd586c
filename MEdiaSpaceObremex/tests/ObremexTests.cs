/*
 * Drives the office form through one session with the fixture acting as the home: setup shows the
 * form and answers its URL prompt, then opens a second SharedDictionary on that URL as the home's
 * side. Tests connect a VideoWrapper to the office's port 8001, write the home's handle, drop the
 * link and connect again, each relying on state the earlier letters left; G uses a form of its
 * own. Waits pump the message loop so the form's updates run.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

using MeldaRel.Networking;
using MEdiaSpaceCore;

namespace MEdiaSpaceObremex
{
    // One office session in order, with a dictionary mirror and a video client as the home
    [TestFixture]
    public class ObremexTests
    {
        private CombinedForm form;
        private SharedDictionary home;
        private VideoWrapper homeVideo;
        private int homeFrames;

        /// <summary>
        /// Always looks the field up on CombinedForm, whatever object is passed.
        /// </summary>
        private static T Get<T>(object form, string name)
        {
            return (T)typeof(CombinedForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.IsTrue(done());
        }

        // Shows the form and answers its URL prompt with the URL, or cancels it when null
        private static void ShowAnswering(Form shown, string url)
        {
            // The timer starts before Show so its ticks, run by whichever loop is pumping, find
            // the modal prompt; a null URL presses the cancel button and leaves the text boxes
            // untouched.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Tick += delegate
            {
                foreach (Form prompt in Application.OpenForms)
                    if (prompt.Modal)
                    {
                        timer.Stop();
                        foreach (Control c in prompt.Controls)
                            if (c is TextBox && url != null)
                                c.Text = url;
                        ((Button)(url != null ? prompt.AcceptButton : prompt.CancelButton)).PerformClick();
                        return;
                    }
            };
            timer.Start();
            shown.Show();
        }

        [TestFixtureSetUp]
        public void Start()
        {
            form = new CombinedForm();
            ShowAnswering(form, "tcp://localhost:MEdiaSpace");
            // The home side opens only after the form's own dictionary reports Opened.
            WaitFor(delegate { return Get<SharedDictionary>(form, "_sd").Status == ConnectionStatus.Opened; });
            home = new SharedDictionary();
            home.Url = "tcp://localhost:MEdiaSpace";
            home.Open(true);
        }

        [TestFixtureTearDown]
        public void Stop()
        {
            home.Close();
            form.Close();
        }

        [Test]
        public void A_PublishesHandleAndPortAndPreviews()
        {
            // The office publishes 8001 as its video port and Environment.UserName as its handle.
            WaitFor(delegate { return home.Contains("/obremex/port") && Get<PictureBox>(form, "outgoingPictureBox").Image != null; });
            Assert.AreEqual(8001, home["/obremex/port"]);
            Assert.AreEqual(Environment.UserName, home["/obremex/skypehandle"]);
        }

        [Test]
        public void B_HomeConnectsAndVideoGoesBothWays()
        {
            homeVideo = new VideoWrapper();
            homeVideo.ImageReceived += delegate { homeFrames++; };
            // The office accepts this connection on 8001; its connected status text and the
            // enabled tools button show it was taken.
            homeVideo.SetClient(new TcpClient("localhost", 8001));
            homeVideo.Start();
            WaitFor(delegate { return Get<Label>(form, "statusLabel").Text == "Robin's Home Office" && Get<Button>(form, "toolsButton").Enabled; });
            WaitFor(delegate { return homeFrames > 0 && Get<PictureBox>(form, "incomingPictureBox").Image != null; });
        }

        [Test]
        public void C_CallButtonFollowsTheHomeHandle()
        {
            // The phone stays off until the home's handle appears in the dictionary.
            Assert.IsFalse(Get<Button>(form, "phoneButton").Enabled);
            home["/melreren/skypehandle"] = "home";
            WaitFor(delegate { return Get<Button>(form, "phoneButton").Enabled; });
        }

        [Test]
        public void D_CallRaisesTheFrameRateAndHangUpLowersIt()
        {
            Button phone = Get<Button>(form, "phoneButton");
            phone.PerformClick();
            WaitFor(delegate { return Variables.maxFPS == 15 && Get<AudioWrapper>(form, "_audioWrapper").IsTalking() && phone.Enabled; });
            phone.PerformClick();
            WaitFor(delegate { return Variables.maxFPS == 1.0 / 3.0; });

            // a call's status comes on the thread that starts it: the form sets its button on its own
            Exception thrown = null;
            // With CheckForIllegalCrossThreadCalls set, touching a control from the worker thread
            // throws InvalidOperationException, so a null thrown means StartCall's status change
            // did not reach the button on that thread; the flag is cleared right after.
            Control.CheckForIllegalCrossThreadCalls = true;
            Thread call = new Thread(delegate() { try { Get<AudioWrapper>(form, "_audioWrapper").StartCall(); } catch (Exception e) { thrown = e; } });
            call.Start();
            call.Join();
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.IsNull(thrown);
            WaitFor(delegate { return Variables.maxFPS == 15; });
            phone.PerformClick();
            WaitFor(delegate { return Variables.maxFPS == 1.0 / 3.0; });
        }

        [Test]
        public void E_EnterAddsTheMessageToTheLog()
        {
            TextBox input = Get<TextBox>(form, "chatInputBox");
            input.Text = "hi";
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.AreEqual("Message:: hi" + Environment.NewLine, Get<TextBox>(form, "chatOutputBox").Text);
        }

        [Test]
        public void F_HomeLeavesAndTheOfficeListensAgain()
        {
            // Detaching the home's client ends the link: the office shows it is not connected and
            // the home's handle leaves the dictionary; a fresh TcpClient on 8001 then shows the
            // office listens again, and using closes it after the check.
            homeVideo.SetClient(null);
            WaitFor(delegate { return Get<Label>(form, "statusLabel").Text == "(not connected)" && !home.Contains("/melreren/skypehandle"); });
            using (TcpClient again = new TcpClient("localhost", 8001))
                WaitFor(delegate { return Get<Label>(form, "statusLabel").Text == "Robin's Home Office"; });
        }

        [Test]
        public void G_CancelAtThePromptLeavesTheFormDisabled()
        {
            CombinedForm cancelled = new CombinedForm();
            ShowAnswering(cancelled, null);
            // One pump lets queued work run after the cancel; the form keeps no dictionary and
            // both buttons stay off.
            Application.DoEvents();
            Assert.IsNull(Get<SharedDictionary>(cancelled, "_sd"));
            Assert.IsFalse(Get<Button>(cancelled, "phoneButton").Enabled || Get<Button>(cancelled, "toolsButton").Enabled);
            cancelled.Close();
        }

        [Test]
        public void H_ClosingTheFormStopsTheVideo()
        {
            // counted ahead of the form's own handler, which fails once the form is gone
            int frames = 0;
            FieldInfo sent = typeof(VideoWrapper).GetField("ImageSent", BindingFlags.NonPublic | BindingFlags.Instance);
            VideoWrapper video = Get<VideoWrapper>(form, "_videoWrapper");
            // Delegate.Combine places the counter before the existing handlers; one counted frame
            // shows sending has begun, and clearing the count after Close means only frames sent
            // in the next 300 ms fail the test.
            sent.SetValue(video, Delegate.Combine(new VideoWrapper.LocalImageSentHandler(delegate { frames++; }), (Delegate)sent.GetValue(video)));
            WaitFor(delegate { return frames > 0; });
            form.Close();
            frames = 0;
            Thread.Sleep(300);
            Assert.AreEqual(0, frames);
        }
    }
}
