namespace MEdiaSpaceHome.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastIP {
            get {
                return ((string)(this["LastIP"]));
            }
            set {
                this["LastIP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string IPHistory {
            get {
                return ((string)(this["IPHistory"]));
            }
            set {
                this["IPHistory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Size HomeCaptureSize {
            get {
                return ((global::System.Drawing.Size)(this["HomeCaptureSize"]));
            }
            set {
                this["HomeCaptureSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public float HomeCaptureRate {
            get {
                return ((float)(this["HomeCaptureRate"]));
            }
            set {
                this["HomeCaptureRate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int HomeCompression {
            get {
                return ((int)(this["HomeCompression"]));
            }
            set {
                this["HomeCompression"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int HomeProtocol {
            get {
                return ((int)(this["HomeProtocol"]));
            }
            set {
                this["HomeProtocol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double HomeFrameRateSlow {
            get {
                return ((double)(this["HomeFrameRateSlow"]));
            }
            set {
                this["HomeFrameRateSlow"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double HomeFrameRateFast {
            get {
                return ((double)(this["HomeFrameRateFast"]));
            }
            set {
                this["HomeFrameRateFast"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HomeTimeoutImage {
            get {
                return ((string)(this["HomeTimeoutImage"]));
            }
            set {
                this["HomeTimeoutImage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool InterfaceKitFirst {
            get {
                return ((bool)(this["InterfaceKitFirst"]));
            }
            set {
                this["InterfaceKitFirst"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InterfaceKitSerial {
            get {
                return ((int)(this["InterfaceKitSerial"]));
            }
            set {
                this["InterfaceKitSerial"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PrivacyBlinds {
            get {
                return ((int)(this["PrivacyBlinds"]));
            }
            set {
                this["PrivacyBlinds"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ConnectOnStart {
            get {
                return ((bool)(this["ConnectOnStart"]));
            }
            set {
                this["ConnectOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageSound {
            get {
                return ((bool)(this["MessageSound"]));
            }
            set {
                this["MessageSound"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("message.wav")]
        public string MessageSoundFile {
            get {
                return ((string)(this["MessageSoundFile"]));
            }
            set {
                this["MessageSoundFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageFlash {
            get {
                return ((bool)(this["MessageFlash"]));
            }
            set {
                this["MessageFlash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MessageFlashCount {
            get {
                return ((int)(this["MessageFlashCount"]));
            }
            set {
                this["MessageFlashCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MessageFocus {
            get {
                return ((bool)(this["MessageFocus"]));
            }
            set {
                this["MessageFocus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MotionSensorFlash {
            get {
                return ((bool)(this["MotionSensorFlash"]));
            }
            set {
                this["MotionSensorFlash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MotionSensorFlashCount {
            get {
                return ((int)(this["MotionSensorFlashCount"]));
            }
            set {
                this["MotionSensorFlashCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MotionSensorFocus {
            get {
                return ((bool)(this["MotionSensorFocus"]));
            }
            set {
                this["MotionSensorFocus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MotionSensorSound {
            get {
                return ((bool)(this["MotionSensorSound"]));
            }
            set {
                this["MotionSensorSound"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MotionSensorSoundFile {
            get {
                return ((string)(this["MotionSensorSoundFile"]));
            }
            set {
                this["MotionSensorSoundFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MotionSensorPort {
            get {
                return ((int)(this["MotionSensorPort"]));
            }
            set {
                this["MotionSensorPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DoorbellSound {
            get {
                return ((bool)(this["DoorbellSound"]));
            }
            set {
                this["DoorbellSound"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DoorbellSoundFile {
            get {
                return ((string)(this["DoorbellSoundFile"]));
            }
            set {
                this["DoorbellSoundFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DoorbellFlash {
            get {
                return ((bool)(this["DoorbellFlash"]));
            }
            set {
                this["DoorbellFlash"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int DoorbellFlashCount {
            get {
                return ((int)(this["DoorbellFlashCount"]));
            }
            set {
                this["DoorbellFlashCount"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DoorbellFocus {
            get {
                return ((bool)(this["DoorbellFocus"]));
            }
            set {
                this["DoorbellFocus"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HomePresence {
            get {
                return ((bool)(this["HomePresence"]));
            }
            set {
                this["HomePresence"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int HomePresenceTimeout {
            get {
                return ((int)(this["HomePresenceTimeout"]));
            }
            set {
                this["HomePresenceTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HomeCloseBlinds {
            get {
                return ((bool)(this["HomeCloseBlinds"]));
            }
            set {
                this["HomeCloseBlinds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int HomeCloseBlindsPercent {
            get {
                return ((int)(this["HomeCloseBlindsPercent"]));
            }
            set {
                this["HomeCloseBlindsPercent"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int HomeMotionThreshold {
            get {
                return ((int)(this["HomeMotionThreshold"]));
            }
            set {
                this["HomeMotionThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Received Files")]
        public string FileTransferFolder {
            get {
                return ((string)(this["FileTransferFolder"]));
            }
            set {
                this["FileTransferFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ring.wav")]
        public string CallSoundFile {
            get {
                return ((string)(this["CallSoundFile"]));
            }
            set {
                this["CallSoundFile"] = value;
            }
        }
    }
}
