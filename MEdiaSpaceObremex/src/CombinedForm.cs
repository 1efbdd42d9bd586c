/*
 * Runs one end of a video, audio and chat link in a window. On load it starts the video wrapper
 * and asks for a shared-dictionary URL. Once that dictionary opens, it publishes its own audio
 * handle and port 8001, watches for the remote handle and starts a TCP server on a background
 * thread. A connecting client is handed to the video wrapper, and when it closes the form resets
 * and the server starts again. Audio, video and server callbacks arrive off the UI thread, so
 * every UI change goes through helpers that post to the UI thread with BeginInvoke, and call
 * status switches the global Variables.maxFPS cap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using System.Net.Sockets;
using System.Drawing;

using MeldaRel.Networking;
using MEdiaSpaceCore;

namespace MEdiaSpaceObremex
{
    public partial class CombinedForm : Form
    {
        /// <summary>
        /// Delegate signatures matching the three marshalling helpers at the end, so each can pass
        /// itself to BeginInvoke.
        /// </summary>
        internal delegate void SetPictureBoxImage(PictureBox pbox, System.Drawing.Image image);
        internal delegate void SetControlText(Control control, string text);
        internal delegate void SetControlEnbabled(Control control, bool enabled);

        /// <summary>
        /// Last status reported by the audio wrapper; OnPhoneClicked uses it to choose between
        /// starting and stopping a call.
        /// </summary>
        private bool _talking;
        private VideoWrapper _videoWrapper;
        private AudioWrapper _audioWrapper;
        /// <summary>
        /// Stays null unless the user accepts the URL prompt; sd_Opened and the later handlers read
        /// it.
        /// </summary>
        private SharedDictionary _sd = null;
        private Subscription _melrerenUserHandleSub = null;
        /// <summary>
        /// Created in sd_Opened; ClientClosed runs its Start again on a new thread.
        /// </summary>
        private TcpServer _server;

        public CombinedForm()
        {
            InitializeComponent();
        }

        private void CombinedForm_Load(object sender, EventArgs e)
        {
            /* Setup */
            _talking = false;
            _server = null;
            // Begins disconnected: document and tools buttons off, phone off until a remote handle
            // appears, green phone image, empty pictures.
            SetUIEnabled(false);
            SetCallDisabled(true);
            SetCallStatus(false);
            SetLocalImage(null);
            SetRemoteImage(null);

            /* Force the app to send video frames at 0.3333 */
            Variables.maxFPS = 1.0 / 3.0;

            /* Setup video */
            _videoWrapper = new VideoWrapper();
            // Handlers are attached before Start so events raised once the wrapper runs reach this
            // form.
            _videoWrapper.ImageSent += new VideoWrapper.LocalImageSentHandler(SetLocalImage);
            _videoWrapper.ImageReceived += new VideoWrapper.RemoteImageSentHandler(SetRemoteImage);
            _videoWrapper.ClientClosed += new VideoWrapper.ClientClosedHandler(ClientClosed);
            _videoWrapper.Start();

            string networkPath = "tcp://203.0.113.10:MEdiaSpace";
            // The prompt may change networkPath through ref; on any result but OK no dictionary is
            // opened, so audio, the server and calls are never set up.
            DialogResult result = MeldaRel.Networking.UrlPrompt.Show(ref networkPath);
            if (result == DialogResult.OK)
            {
                _sd = new SharedDictionary();
                _sd.Url = networkPath;
                // Opened is attached before Open so that the rest of the setup in sd_Opened runs
                // when the dictionary is ready.
                _sd.Opened += new EventHandler(sd_Opened);
                _sd.Open(false);
            }
        }

        private void CombinedForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only the video wrapper is stopped here; the server and call threads are background
            // threads and do not keep the process alive.
            _videoWrapper.Stop();
        }

        private void chatInputBox_KeyUp(object sender, KeyEventArgs e)
        {
            // On Enter the whole line is sent and cleared; an empty line still adds an entry, e.g.
            // "Message:: " followed by a newline.
            if (e.KeyCode == Keys.Enter)
            {
                OnMessageEntered(chatInputBox.Text);
                chatInputBox.Text = "";
            }
        }

        private void documentButton_Click(object sender, EventArgs e)
        {
            OnDocumentClicked();
        }

        private void phoneButton_Click(object sender, EventArgs e)
        {
            OnPhoneClicked();
        }

        private void toolsButton_Click(object sender, EventArgs e)
        {
            OnToolsClicked();
        }

        /// <summary>
        /// Raised by the audio wrapper when a call starts or ends; each change also clears the chat
        /// box.
        /// </summary>
        private void audioSource_AudioSourceStatusChanged(bool talking)
        {
            _talking = talking;
            SetCallStatus(_talking);
            ClearChatSpool();
        }

        private void sd_Opened(object sender, EventArgs e)
        {
            _melrerenUserHandleSub = new Subscription();
            // Pattern, dictionary and the Notified handler are set between BeginInit and EndInit,
            // following the ISupportInitialize pattern.
            _melrerenUserHandleSub.BeginInit();
            _melrerenUserHandleSub.Pattern = "/melreren/skypehandle";
            _melrerenUserHandleSub.Dictionary = _sd;
            _melrerenUserHandleSub.Notified += new SubscriptionEventHandler(_melrerenUserHandleSub_Notified);
            _melrerenUserHandleSub.EndInit();

            _audioWrapper = new AudioWrapper();
            // Publishes this side's handle so the remote side can place a call to it.
            _sd["/obremex/skypehandle"] = _audioWrapper.CurrentHandle();
            _audioWrapper.AudioStatusChanged += new AudioWrapper.AudioStatusChangedHandler(audioSource_AudioSourceStatusChanged);
            _audioWrapper.CallAttaching += new AudioWrapper.CallAttachingHandler(SetCallDisabled);

            // The published port must match the port given to TcpServer on the next line.
            _sd["/obremex/port"] = 8001;
            _server = new TcpServer(8001);
            _server.ClientConnected += new TcpServer.ClientConnectedHandler(_server_ClientConnected);
            // Start runs on its own background thread so the form's thread is not tied up while it
            // runs.
            Thread th = new Thread(new ThreadStart(_server.Start));
            th.IsBackground = true;
            th.Start();
        }

        private void _melrerenUserHandleSub_Notified(object sender, SubscriptionEventArgs e)
        {
            // Every notification rechecks whether the key exists rather than reading the event
            // data, so the phone is enabled exactly while a remote handle is present.
            if (_sd.Contains("/melreren/skypehandle"))
            {
                SetCallDisabled(false);
            }
            else
            {
                SetCallDisabled(true);
            }
        }

        /// <summary>
        /// Raised from the server's side when a client connects; the form is reset to a fresh
        /// connected session before the client goes to the video wrapper.
        /// </summary>
        private void _server_ClientConnected(TcpClient client)
        {
            SetConnected(true);
            SetUIEnabled(true);
            SetCallStatus(false);
            SetRemoteImage(null);
            ClearChatSpool();
            _videoWrapper.SetClient(client);
        }

        private void OnDocumentClicked()
        {
        }

        private void OnPhoneClicked()
        {
            if (!_talking)
            {
                // With no remote handle in the dictionary the click does nothing.
                if (_sd.Contains("/melreren/skypehandle"))
                {
                    _audioWrapper.TargetHandle = (string)_sd["/melreren/skypehandle"];
                    // StartCall runs on a background thread; the call's status comes back later
                    // through AudioStatusChanged.
                    Thread th = new Thread(new ThreadStart(_audioWrapper.StartCall));
                    th.IsBackground = true;
                    th.Start();
                }
            }
            else
            {
                _audioWrapper.StopCall();
            }
        }

        private void OnToolsClicked()
        {
            
        }

        private void OnMessageEntered(string message)
        {
            AddChatMessage("Message:", message);
        }

        private void SetConnected(bool connected)
        {
            if (connected)
            {
                DisplayTextInControl(statusLabel, "Robin's Home Office");
            }
            else
            {
                DisplayTextInControl(statusLabel, "(not connected)");
            }
        }

        private void SetUIEnabled(bool enabled)
        {
            // The phone button is left out because SetCallDisabled controls it separately.
            EnableControl(documentButton, enabled);
            EnableControl(toolsButton, enabled);
        }

        private void SetCallDisabled(bool disabled)
        {
            // The flag is inverted: true disables the phone button.
            this.EnableControl(phoneButton, !disabled);
        }

        private void SetCallStatus(bool talking)
        {
            // Audio, client and video callbacks come on their own threads: the button is set on
            // the UI thread
            if (phoneButton.InvokeRequired)
            {
                // Posts itself to the UI thread without waiting and returns; the image and
                // frame-cap changes happen in that second call.
                this.BeginInvoke(new Action<bool>(SetCallStatus), talking);
                return;
            }

            /* Do other UI stuff based on call status */
            if (talking)
            {
                phoneButton.Image = Properties.Resources.redphone_large;
                // During a call frames are capped at 15 per second; otherwise one frame every
                // three seconds.
                Variables.maxFPS = 15;
            }
            else
            {
                phoneButton.Image = Properties.Resources.greenphone_large;
                Variables.maxFPS = 1.0 / 3.0;
            }
        }

        private void SetRemoteImage(System.Drawing.Image image)
        {
            DisplayImageInPictureBox(incomingPictureBox, image);
        }

        private void SetLocalImage(System.Drawing.Image image)
        {
            if (image != null)
            {
                // RotateFlip mirrors this Image object itself for the local preview; null is
                // skipped so the box can still be cleared.
                image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            DisplayImageInPictureBox(outgoingPictureBox, image);
        }

        private void ClearChatSpool()
        {
            DisplayTextInControl(chatOutputBox, "");
        }

        private void AddChatMessage(string sender, string message)
        {
            // Reads the current text and appends a "sender: message" line, so the box grows with
            // each entry until ClearChatSpool empties it.
            DisplayTextInControl(chatOutputBox, chatOutputBox.Text + sender + ": " + message + System.Environment.NewLine);
        }

        private void ClientClosed()
        {
            /* Callback triggered after client is closed */
            /* Return app back to "Waiting for client" state */
            SetConnected(false);
            SetUIEnabled(false);
            SetCallStatus(false);
            SetLocalImage(null);
            SetRemoteImage(null);
            ClearChatSpool();
            // Dropping the remote handle means a phone click finds no key and does nothing until
            // the remote side publishes it again.
            _sd.Remove("/melreren/skypehandle");

            /* Now start new tcp server */
            Thread th = new Thread(new ThreadStart(_server.Start));
            th.IsBackground = true;
            th.Start();
        }

        internal void DisplayImageInPictureBox(PictureBox pbox, System.Drawing.Image image)
        {
            // Called from a non-UI thread, the method queues itself on the form's thread with the
            // same arguments; on the UI thread it sets the image directly.
            if (pbox.InvokeRequired)
            {
                SetPictureBoxImage d = new SetPictureBoxImage(DisplayImageInPictureBox);
                // BeginInvoke does not wait, so the caller goes on before the image is shown.
                this.BeginInvoke(d, new object[] { pbox, image });
            }
            else
            {
                pbox.Image = image;
            }
        }

        internal void DisplayTextInControl(Control control, string text)
        {
            if (control.InvokeRequired)
            {
                SetControlText d = new SetControlText(DisplayTextInControl);
                this.BeginInvoke(d, new object[] { control, text });
            }
            else
            {
                control.Text = text;
            }
        }

        internal void EnableControl(Control control, bool enabled)
        {
            if (control.InvokeRequired)
            {
                SetControlEnbabled d = new SetControlEnbabled(EnableControl);
                this.BeginInvoke(d, new object[] { control, enabled });
            }
            else
            {
                control.Enabled = enabled;
            }
        }

        private void outgoingPictureBox_Click(object sender, EventArgs e)
        {

        }
    }
}
