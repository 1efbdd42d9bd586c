/*
 * Wraps one Skype client to place, auto-answer and end one voice call at a time, reporting
 * progress to the UI through events. StartCall and an incoming ringing call set the shared current
 * call. The CallStatus handler raises the connected, available and attaching events as the call
 * starts or ends, and clears the call once it ends. Reconnect blocks, retrying each second, until
 * Skype runs and the API is attached. The Skype object is static, so every instance shares one
 * client and each constructor adds another pair of handlers to it.
 */
using System.Windows.Forms;
using System.Threading;
using SKYPE4COMLib;

namespace MEdiaSpaceCore
{
    public class AudioWrapper
    {
        private static Skype _skypeObject = new SkypeClass();
        private string _sinkUsername;
        /// <summary>
        /// The call being tracked, either placed by StartCall or answered on ringing; null when
        /// idle, which is what lets a ringing call be answered.
        /// </summary>
        private Call _skypeCall;

        public event CallConnectedHandler CallConnected;
        public event CallingAvailableHandler CallingAvailable;
        public event AudioStatusChangedHandler AudioStatusChanged;
        public event CallAttachingHandler CallAttaching;
        public event CallIncomingHandler CallIncoming;

        /// <summary>
        /// With no target set, StartCall returns at once until TargetHandle or SetSinkUsername
        /// supplies one.
        /// </summary>
        public AudioWrapper() : this(null) { }

        public AudioWrapper(string sinkUsername)
        {
            _sinkUsername = sinkUsername;
            _skypeObject.CallStatus += new CallStatusHandler(_skypeObject_CallStatus);
            _skypeObject.UserStatus += new UserStatusHandler(_skypeObject_UserStatus);
        }

        public string TargetHandle
        {
            get { return _sinkUsername; }
            set { _sinkUsername = value; }
        }

        public string CurrentHandle()
        {
            if (_skypeObject != null)
                return _skypeObject.CurrentUserHandle;
            else
                return null;
        }

        public void SetSinkUsername(string sinkUsername)
        {
            _sinkUsername = sinkUsername;
        }

        public void StartCall()
        {
            // Do nothing if there's no sink user name set
            if (_sinkUsername == null)
                return;

            // Reconnect to Skype if we've been disconnected
            Reconnect();

            // Make our status as online
            if (_skypeObject.CurrentUserStatus == TUserStatus.cusOffline)
                _skypeObject.ChangeUserStatus(TUserStatus.cusOnline);

            // Get the user we'll be calling
            var user = _skypeObject.get_User(_sinkUsername);
            // Without a user for the handle, only an error box is shown, and the UI events stay
            // untouched.
            if (user == null)
            {
                MessageBox.Show("Couldn't connect to the Skype user \"" + _sinkUsername + "\"", "Skype Wrapper Error");
                return;
            }

            // Inform the UI we are starting a call
            if (CallingAvailable != null)
                CallingAvailable(false);
            // Calling is marked unavailable and attaching begins before the call is placed; both
            // are reverted on a COM failure below, or by CallStatus once the call connects or
            // ends.
            if (CallAttaching != null)
                CallAttaching(true);

            // Call the user
            try
            {
                // The returned call is stored so StopCall can finish it and so its own ringing
                // status is not auto-answered.
                _skypeCall = _skypeObject.PlaceCall(user.Handle, null, null, null);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                MessageBox.Show("Couldn't connect to the Skype user \"" + _sinkUsername + "\"", "Skype Wrapper Error");
                if (CallingAvailable != null)
                    CallingAvailable(true);
                if (CallAttaching != null)
                    CallAttaching(false);
                // The UI state is restored and Skype re-attached so the next attempt can go
                // through; _skypeCall keeps its earlier value.
                Reconnect();
            }
        }

        public void StopCall()
        {
            if (_skypeCall != null)
            {
                try
                {
                    // Only asks Skype to end the call; the ending status that CallStatus then
                    // receives is what clears _skypeCall.
                    _skypeCall.Finish();
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    Reconnect();
                }
            }
        }

        private void _skypeObject_CallStatus(Call pCall, TCallStatus status)
        {
            // Minimize Skype UI after each action that happened with it
            _skypeObject.Client.Minimize();

            // Outgoing calls also ring but are skipped because StartCall already stored them, and
            // a second incoming call is ignored while one is held.
            if (status == TCallStatus.clsRinging && _skypeCall == null)
            {
                // Save a pointer to the incoming call...
                _skypeCall = pCall;
                if (CallIncoming != null)
                    CallIncoming();
                // ...and answer it immediately
                _skypeCall.Answer();
            }
            else if (status == TCallStatus.clsInProgress)
            {
                // Call us in the UI code
                if (CallConnected != null)
                    CallConnected(true);
                if (AudioStatusChanged != null)
                    AudioStatusChanged(true);

                // Change the state to show we are available
                if (CallingAvailable != null)
                    CallingAvailable(true);
                // Attaching ends once the call is in progress, whichever side started it.
                if (CallAttaching != null)
                    CallAttaching(false);
            }
            else if (status == TCallStatus.clsBusy || status == TCallStatus.clsCancelled || status == TCallStatus.clsFailed || status == TCallStatus.clsFinished || status == TCallStatus.clsMissed || status == TCallStatus.clsRefused)
            {
                // Call us in the UI code
                if (CallConnected != null)
                    CallConnected(false);
                if (AudioStatusChanged != null)
                    AudioStatusChanged(false);

                // Change the state to show we are available
                if (CallingAvailable != null)
                    CallingAvailable(true);
                if (CallAttaching != null)
                    CallAttaching(false);

                // Clearing makes IsTalking false and lets the next ringing call be answered.
                _skypeCall = null;
            }
        }

        // Handle connectivity problems with Skype
        private void _skypeObject_UserStatus(TUserStatus status)
        {
            // Reconnect blocks on the thread that raised this event until Skype is back.
            if (status == TUserStatus.cusOffline)
                Reconnect();
        }

        public bool IsTalking()
        {
            // True only while the user is online and the held call is in progress.
            if (_skypeObject == null || _skypeCall == null)
                return false;
            else
                return _skypeObject.CurrentUserStatus == TUserStatus.cusOnline && _skypeCall.Status == TCallStatus.clsInProgress;
        }

        private void Reconnect()
        {
            // Reconnect to Skype in case the program has been re-launched
            while (!_skypeObject.Client.IsRunning)
            {
                try
                {
                    // Retried each second until the client reports it is running.
                    _skypeObject.Client.Start(true, true);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    Thread.Sleep(1000);
                }
            }
            while (_skypeObject.AttachmentStatus != TAttachmentStatus.apiAttachSuccess)
            {
                try
                {
                    // Retried each second until the attachment status reports success.
                    _skypeObject.Attach(5, true);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// The bool tells whether talking, available or attaching is now in effect.
        /// </summary>
        public delegate void CallConnectedHandler(bool talking);
        public delegate void CallingAvailableHandler(bool available);
        public delegate void AudioStatusChangedHandler(bool talking);
        public delegate void CallAttachingHandler(bool attaching);
        public delegate void CallIncomingHandler();
    }
}
