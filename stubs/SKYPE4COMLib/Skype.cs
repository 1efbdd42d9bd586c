// Stand-in for the Skype client's library (SKYPE4COMLib). Skype is a host program and is not
// rebuilt: this plain stand-in holds only the members MEdia Space calls. The current user's handle
// is the machine's user name; placing a call reports the call in progress, finishing it reports it
// finished; starting the client and attaching to it succeed. No audio is carried.
using System;

namespace SKYPE4COMLib
{
    public enum TUserStatus { cusOffline, cusOnline }
    public enum TCallStatus { clsRinging, clsInProgress, clsBusy, clsCancelled, clsFailed, clsFinished, clsMissed, clsRefused }
    public enum TAttachmentStatus { apiAttachUnknown, apiAttachSuccess }

    public delegate void CallStatusHandler(Call pCall, TCallStatus status);
    public delegate void UserStatusHandler(TUserStatus status);

    public interface Skype
    {
        event CallStatusHandler CallStatus;
        event UserStatusHandler UserStatus;
        string CurrentUserHandle { get; }
        TUserStatus CurrentUserStatus { get; }
        TAttachmentStatus AttachmentStatus { get; }
        Client Client { get; }
        void ChangeUserStatus(TUserStatus status);
        void Attach(int protocol, bool wait);
        User get_User(string handle);
        Call PlaceCall(string target, string target2, string target3, string target4);
    }

    public class SkypeClass : Skype
    {
        private TUserStatus userStatus = TUserStatus.cusOnline;
        private TAttachmentStatus attachmentStatus = TAttachmentStatus.apiAttachUnknown;
        private readonly Client client = new Client();

        public event CallStatusHandler CallStatus;
        public event UserStatusHandler UserStatus;

        public string CurrentUserHandle { get { return Environment.UserName; } }
        public TUserStatus CurrentUserStatus { get { return userStatus; } }
        public TAttachmentStatus AttachmentStatus { get { return attachmentStatus; } }
        public Client Client { get { return client; } }

        public void ChangeUserStatus(TUserStatus status)
        {
            userStatus = status;
            if (UserStatus != null)
                UserStatus(status);
        }

        /// <summary>
        /// Both arguments are ignored and the status becomes success at once; the real library
        /// waits for the Skype client to grant access.
        /// </summary>
        public void Attach(int protocol, bool wait)
        {
            attachmentStatus = TAttachmentStatus.apiAttachSuccess;
        }

        public User get_User(string handle)
        {
            return new User(handle);
        }

        /// <summary>
        /// All four targets are ignored and no one is called, while the real PlaceCall calls the
        /// handles it is given.
        /// </summary>
        public Call PlaceCall(string target, string target2, string target3, string target4)
        {
            Call call = new Call(this);
            call.SetStatus(TCallStatus.clsInProgress);
            return call;
        }

        internal void OnCallStatus(Call call, TCallStatus status)
        {
            if (CallStatus != null)
                CallStatus(call, status);
        }
    }

    public class Client
    {
        private bool running;

        public bool IsRunning { get { return running; } }

        /// <summary>
        /// Both flags are ignored and nothing is launched; only IsRunning changes.
        /// </summary>
        public void Start(bool minimized, bool nosplash)
        {
            running = true;
        }

        /// <summary>
        /// Empty body here, while the real Minimize minimizes the Skype window.
        /// </summary>
        public void Minimize() { }
    }

    public class User
    {
        private readonly string handle;

        public User(string handle) { this.handle = handle; }

        public string Handle { get { return handle; } }
    }

    public class Call
    {
        private readonly SkypeClass skype;
        private TCallStatus status = TCallStatus.clsRinging;

        internal Call(SkypeClass skype) { this.skype = skype; }

        public TCallStatus Status { get { return status; } }

        public void Answer()
        {
            SetStatus(TCallStatus.clsInProgress);
        }

        public void Finish()
        {
            SetStatus(TCallStatus.clsFinished);
        }

        internal void SetStatus(TCallStatus status)
        {
            this.status = status;
            skype.OnCallStatus(this, status);
        }
    }
}
