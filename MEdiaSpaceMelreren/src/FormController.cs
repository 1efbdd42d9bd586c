/*
 * Coordinates three window sizes of one media-space client with video, audio, a shared dictionary
 * and a relay board. Initialize must run first: it builds the small and large forms around the
 * given medium form, resets their controls, starts the video and wires the board's events.
 * Connecting opens a shared dictionary at an address the user enters; when it opens, a handler
 * subscribes to the remote side's keys, creates the audio, opens a TCP link on the published port
 * and hands it to the video, and closing the dictionary undoes this. Button handlers and setters
 * fan each state change out to the forms, while image setters target only the form being shown.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Drawing;
using System.Drawing.Printing;

using MEdiaSpaceCore;

using MeldaRel.SharedPhidgets;
using MeldaRel.Networking;

namespace MEdiaSpaceMelreren
{
	/// <summary>
	/// All state is static, so there is one controller per process, and every member assumes
	/// Initialize has already set the forms.
	/// </summary>
	public class FormController
	{
		private static SmallForm _smallForm;
		private static MediumForm _mediumForm;
		private static LargeForm _largeForm;
		/// <summary>
		/// The visible form; the image setters and the form switchers compare against it by
		/// reference.
		/// </summary>
		private static Form _activeForm;
		
		/// <summary>
		/// Set true only after the TCP link succeeds in sd_Opened, and it decides whether
		/// OnConnectClicked opens or closes.
		/// </summary>
		private static bool _connected;
		/// <summary>
		/// Mirrors the audio wrapper's last reported status, and OnPhoneClicked uses it to choose
		/// between starting and stopping a call.
		/// </summary>
		private static bool _talking;
		
		private static VideoWrapper _videoWrapper;
		/// <summary>
		/// Exists only once the dictionary has opened, which the phone handler relies on.
		/// </summary>
		private static AudioWrapper _audioWrapper;
		
		// networking stuff
		private static SharedDictionary _sd;
		
		private static Subscription _networkPortSub;
		private static Subscription _obremexUserHandleSub;
		
		private static ConnectionManager _connectionManager;
		
		// phidgets stuff
		private static System.ComponentModel.IContainer _components;
		
		/// <summary>
		/// Output 0 drives the door, and attach and detach toggle the door button.
		/// </summary>
		private static InterfaceKit _interfaceKit;
		
		internal static void Initialize(MediumForm mainForm)
		{
			_smallForm = new SmallForm();
			_mediumForm = mainForm;
			_largeForm = new LargeForm();
			
			_activeForm = mainForm;
			
			_connected = false;
			_talking = false;
			
			_sd = null;
			
			// Every form starts disconnected before any device or network event can arrive.
			SetConnected(false);
			SetUIEnabled(false);
			setDoorEnabled(false);
			SetCallStatus(false);
			
			SetLocalImage(null);
			SetRemoteImage(null);
			
			// Idle limit of one frame every three seconds; SetCallStatus raises it to 15 during a
			// call and restores this value afterwards.
			Variables.maxFPS = 1.0 / 3.0;
			
			_videoWrapper = new VideoWrapper();
			
			// Each frame sent or received goes to the image setters, which draw it only on the
			// active form.
			_videoWrapper.ImageSent += new VideoWrapper.LocalImageSentHandler(SetLocalImage);
			_videoWrapper.ImageReceived += new VideoWrapper.RemoteImageSentHandler(SetRemoteImage);
			
			_videoWrapper.Start();
			
			// Phidget code to respond to physical interactions

			_connectionManager = new ConnectionManager();

			
			_components = new System.ComponentModel.Container();
			
			
			_interfaceKit = new MeldaRel.SharedPhidgets.InterfaceKit(_components);
			_interfaceKit.AutoAttach = true;
			_interfaceKit.ComponentDescriptionPrefix = null;
			// The filter restricts attachment to the listed serial, and AutoAttach lets that board
			// attach whenever it is plugged in.
			_interfaceKit.FilterSerialNumbers.Add("31246");
			_interfaceKit.GUID = "59aed5ca-3bc6-431e-97cb-690c4fe66327";
			_interfaceKit.Invisible = false;
			_interfaceKit.OverrideDesignTimeLock = false;
			
			// Phidget events - code to implement desired behavior after a phidget event.
			_interfaceKit.Attach += new EventHandler(interfaceKit_Attach);
			_interfaceKit.Detach += new EventHandler(interfaceKit_Detach);
			_interfaceKit.SensorChangeAsynchronous += new IndexSensorChangeEventHandler(interfaceKit_SensorChangeAsynchronous);
			
		}
		
		// this should be called during os shutdown
		public static void Shutdown()
		{
			_videoWrapper.Stop();
			
			_smallForm.Hide();
			_smallForm.Dispose();
			
			_largeForm.Hide();
			_largeForm.Dispose();
			
			_mediumForm.Hide();
			_mediumForm.Dispose();
		}
		
		public static Form ActiveForm()
		{
			return _activeForm;
		}
		
		//----------- AudioWrapper events ----------//
		private static void audioSource_AudioSourceStatusChanged(bool talking)
		{
			_talking = talking;
			
			SetCallStatus(_talking);
			
			// Any change in call status also clears the chat on the medium and large forms.
			ClearChatSpool();
		}
		
		//----------- MwComponent events ----------//
		private static void sd_Opened(object sender, EventArgs e)
		{
			// Both subscriptions are made before any read, binding these keys to _sd so the port
			// lookup below and OnPhoneClicked can read them.
			_networkPortSub = new Subscription();
			
			_networkPortSub.BeginInit();
			_networkPortSub.Pattern = "/obremex/port";
			_networkPortSub.Dictionary = _sd;
			_networkPortSub.EndInit();
			
			_obremexUserHandleSub = new Subscription();
			
			_obremexUserHandleSub.BeginInit();
			_obremexUserHandleSub.Pattern = "/obremex/skypehandle";
			_obremexUserHandleSub.Dictionary = _sd;
			_obremexUserHandleSub.EndInit();
			
			_audioWrapper = new AudioWrapper(null);
			
			// Publishes this side's own handle under its key, the counterpart of the remote key
			// subscribed above.
			_sd["/melreren/skypehandle"] = _audioWrapper.CurrentHandle();
			
			_audioWrapper.AudioStatusChanged += new AudioWrapper.AudioStatusChangedHandler(audioSource_AudioSourceStatusChanged);

			// While a call attaches, the audio wrapper drives the call button through
			// SetCallDisabled; the call below enables that button.
			_audioWrapper.CallAttaching += new AudioWrapper.CallAttachingHandler(SetCallDisabled);
			
			SetCallDisabled(false);
			
			// Convert.ToInt32 gives 0 for a missing null value and throws if the value is not
			// numeric.
			int port = Convert.ToInt32(_sd["/obremex/port"]);
			
			TcpClient client = new TcpClient();
			
			try
			{
				// Uses the same host as the dictionary, on the port the remote side published.
				client.Connect(_sd.Connection.Host, port);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				client.Close();
				// Without the video the dictionary is closed again, and the user is told why
				_sd.Close(false);
				_activeForm.BeginInvoke(new MethodInvoker(delegate { MessageBox.Show(_activeForm, "Could not connect to the office's video: " + ex.Message, "Connection Failed"); }));
				return;
			}
			
			// State flips to connected only after the video link succeeds, so a failure above
			// leaves the UI disabled.
			_connected = true;
			
			SetConnected(true);
			SetUIEnabled(true);
			SetCallStatus(false);
			
			SetRemoteImage(null);
			
			ClearChatSpool();
			
			// The open client goes to the video wrapper; sd_Closed later replaces it with null.
			_videoWrapper.SetClient(client);
		}
		
		private static void sd_Closed(object sender, System.EventArgs e)
		{
			// Runs on every close, including the one after a failed video connect, and returns
			// each form to the disconnected state with the call button disabled until the next
			// open.
			_connected = false;
			
			SetConnected(false);
			SetUIEnabled(false);
			SetCallDisabled(true);
			SetCallStatus(false);
			
			SetLocalImage(null);
			SetRemoteImage(null);
			
			ClearChatSpool();
			
			_videoWrapper.SetClient(null);
			
			// Clearing _sd lets the next connect build a fresh dictionary.
			_sd = null;
		}
		
		//----------- Phidgets events ----------//
		private static void interfaceKit_Attach(object sender, EventArgs e)
		{
			setDoorEnabled(true);
		}
		
		private static void interfaceKit_Detach(object sender, EventArgs e)
		{
			setDoorEnabled(false);
		}
		
		private static void interfaceKit_SensorChangeAsynchronous(Object sender, IndexSensorChangeEventArgs e)
		{
			
		}
		
		//---------- on screen button events ----------//
		public static void OnConnectClicked()
		{
			// When disconnected it prompts for an address, prefilled with the default below, and
			// opens a new dictionary whose events do the rest; when connected it closes the
			// dictionary, which fires sd_Closed.
			if (!_connected)
			{
				string addr = "tcp://203.0.113.10:MEdiaSpace";
				
				if (UrlPrompt.Show(ref addr) == DialogResult.OK)
				{
					_sd = new SharedDictionary();
					
					_sd.Url = addr;
					
					_sd.Opened += new System.EventHandler(sd_Opened);
					_sd.Closed += new System.EventHandler(sd_Closed);
					
					_sd.Open(false);
				}
				
				// set the connection manager's connection information
				_connectionManager.SharedDictionaryURL = "tcp://203.0.113.10:sp";
				// open the phidgets manager UI connection
				_connectionManager.OpenConnection();				
			}
			else
			{
				if (_sd != null)
				{
					_sd.Close(false);

					// close the phidgets manager UI connection
					_connectionManager.CloseConnection();					
				}
			}
		}
		
		/// <summary>
		/// Example: a click disables the button, switches output 0 on for 1000 ms, switches it off,
		/// then re-enables the button, so a second pulse cannot overlap the first.
		/// </summary>
		public static void OnDoorClicked() {
			// Button is clicked - make it disabled, open the door
			// tell the door to open
			setDoorEnabled(false);
			// the door runs for its second on its own thread, so the window stays live
			new Thread(delegate() {
				_interfaceKit.Outputs[0].State = true;
				System.Threading.Thread.Sleep(1000);
				// then close the door
				_interfaceKit.Outputs[0].State = false;
				// make sure the button is enabled
				setDoorEnabled(true);
			}).Start();

		}
		
		public static void OnDocumentClicked()
		{
		}
		
		public static void OnPhoneClicked()
		{
			// A call starts only when idle and the remote handle is known; otherwise, including
			// while talking, a click stops the call.
			if (!_talking && _sd.Contains("/obremex/skypehandle"))
			{
				_audioWrapper.SetSinkUsername((string)_sd["/obremex/skypehandle"]);
				
				// A background thread keeps the form responsive and does not hold the process open
				// on exit.
				Thread callThread = new Thread(new ThreadStart(_audioWrapper.StartCall));
				callThread.IsBackground = true;
				callThread.Start();
			}
			else
			{
				_audioWrapper.StopCall();
			}
		}
		
		public static void OnToolsClicked()
		{
		}
		
		public static void OnMessageEntered(String message)
		{
			// Messages are only shown locally, with a fixed prefix, on the medium and large forms.
			AddChatMessage("Message: ", message);
		}
		
		//---------- on screen button setters ----------//
		public static void SetConnected(bool connected)
		{
			_smallForm.SetConnected(connected);
			_mediumForm.SetConnected(connected);
			_largeForm.SetConnected(connected);
		}
		
		/// <summary>
		/// The small form has no door, UI, call-button or chat controls, so these setters reach
		/// only the medium and large forms.
		/// </summary>
		public static void setDoorEnabled(bool enabled)
		{
			_mediumForm.SetDoorEnabled(enabled);
			_largeForm.setDoorEnabled(enabled);
		}
		
		public static void SetUIEnabled(bool enabled)
		{
			_mediumForm.SetUIEnabled(enabled);
			_largeForm.SetUIEnabled(enabled);
		}
		
		public static void SetCallDisabled(bool disabled)
		{
			_mediumForm.SetCallDisabled(disabled);
			_largeForm.SetCallDisabled(disabled);
		}
		
		public static void SetCallStatus(bool talking)
		{
			_smallForm.SetCallStatus(talking);
			_mediumForm.SetCallStatus(talking);
			_largeForm.SetCallStatus(talking);
			
			if (talking)
			{
				Variables.maxFPS = 15;
			}
			else
			{
				Variables.maxFPS = 1.0 / 3.0;
			}
		}
		
		//-------------------- Phidgets setters -----------------------//
		public static void SetMotionDetection(int value, DateTime timestamp)
		{
			_smallForm.SetMotionDetection(value, timestamp);
			_mediumForm.SetMotionDetection(value, timestamp);
			_largeForm.SetMotionDetection(value, timestamp);
		}
		
		//---------- image setters ----------//
		public static void SetRemoteImage(Image image)
		{
			// Only the active form receives remote frames, and any form that is neither small nor
			// medium falls through to large.
			if (_activeForm == _smallForm)
			{
				_smallForm.SetRemoteImage(image);
			}
			else if (_activeForm == _mediumForm)
			{
				_mediumForm.SetRemoteImage(image);
			}
			else
			{
				_largeForm.SetRemoteImage(image);
			}
		}
		
		public static void SetLocalImage(Image image)
		{
			// The small form shows no local image, so local frames are dropped while it is active.
			if (_activeForm == _mediumForm)
			{
				_mediumForm.SetLocalImage(image);
			}
			else if (_activeForm == _largeForm)
			{
				_largeForm.SetLocalImage(image);
			}
		}
		
		//----------- chat functions ----------//
		public static void ClearChatSpool()
		{
			_mediumForm.ClearChatSpool();
			_largeForm.ClearChatSpool();
		}
		
		public static void AddChatMessage(String sender, String message)
		{
			_mediumForm.AddChatMessage(sender, message);
			_largeForm.AddChatMessage(sender, message);
		}
		
		//-------- form switch functions ------//
		public static void SwitchToSmall()
		{
			// Each switch does nothing when the target is already active; otherwise it hides the
			// current form, shows the target and records it so the image setters follow the
			// visible form.
			if (_activeForm == _smallForm)
				return;
			
			_activeForm.Hide();
			_smallForm.Show();
			
			_activeForm = _smallForm;
		}
		
		public static void SwitchToMedium()
		{
			if (_activeForm == _mediumForm)
				return;
			
			_activeForm.Hide();
			_mediumForm.Show();
			
			_activeForm = _mediumForm;
		}
		
		public static void SwitchToLarge()
		{
			if (_activeForm == _largeForm)
				return;
			
			_activeForm.Hide();
			_largeForm.Show();
			
			_activeForm = _largeForm;
		}
	}
}
