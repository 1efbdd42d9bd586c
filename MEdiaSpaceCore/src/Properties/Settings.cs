// The stored settings of MEdia Space, one user-scoped property per setting, saved between runs.
// Variables reads, writes and sends them by name, so each stays a plain property over this["name"].
namespace MEdiaSpaceCore.Properties
{
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gives every setting its own value once: Mono saves a setting still at its default as an
        /// empty value, which a string setting then reads back.
        /// </summary>
        public Settings()
        {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties)
                this[property.Name] = this[property.Name];
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int doorbellport
        {
            get { return ((int)(this["doorbellport"])); }
            set { this["doorbellport"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double doormotordelay
        {
            get { return ((double)(this["doormotordelay"])); }
            set { this["doormotordelay"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int doormotorport
        {
            get { return ((int)(this["doormotorport"])); }
            set { this["doormotorport"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int homecompression
        {
            get { return ((int)(this["homecompression"])); }
            set { this["homecompression"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homeconnectonstartup
        {
            get { return ((bool)(this["homeconnectonstartup"])); }
            set { this["homeconnectonstartup"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homedoorbellflash
        {
            get { return ((bool)(this["homedoorbellflash"])); }
            set { this["homedoorbellflash"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double homedoorbellflashdelay
        {
            get { return ((double)(this["homedoorbellflashdelay"])); }
            set { this["homedoorbellflashdelay"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homedoorbellfocus
        {
            get { return ((bool)(this["homedoorbellfocus"])); }
            set { this["homedoorbellfocus"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homedoorbellsound
        {
            get { return ((bool)(this["homedoorbellsound"])); }
            set { this["homedoorbellsound"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("buzzer.wav")]
        public string homedoorbellsoundfile
        {
            get { return ((string)(this["homedoorbellsoundfile"])); }
            set { this["homedoorbellsoundfile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public double homeframeratefast
        {
            get { return ((double)(this["homeframeratefast"])); }
            set { this["homeframeratefast"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.333")]
        public double homeframerateslow
        {
            get { return ((double)(this["homeframerateslow"])); }
            set { this["homeframerateslow"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homemotionsensorflash
        {
            get { return ((bool)(this["homemotionsensorflash"])); }
            set { this["homemotionsensorflash"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double homemotionsensorflashdelay
        {
            get { return ((double)(this["homemotionsensorflashdelay"])); }
            set { this["homemotionsensorflashdelay"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool homemotionsensorfocus
        {
            get { return ((bool)(this["homemotionsensorfocus"])); }
            set { this["homemotionsensorfocus"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool homemotionsensorsound
        {
            get { return ((bool)(this["homemotionsensorsound"])); }
            set { this["homemotionsensorsound"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bubble.wav")]
        public string homemotionsensorsoundfile
        {
            get { return ((string)(this["homemotionsensorsoundfile"])); }
            set { this["homemotionsensorsoundfile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int homeprotocol
        {
            get { return ((int)(this["homeprotocol"])); }
            set { this["homeprotocol"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool interfacekitfirst
        {
            get { return ((bool)(this["interfacekitfirst"])); }
            set { this["interfacekitfirst"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("31246")]
        public int interfacekitserial
        {
            get { return ((int)(this["interfacekitserial"])); }
            set { this["interfacekitserial"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int motionsensorport
        {
            get { return ((int)(this["motionsensorport"])); }
            set { this["motionsensorport"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int motionsensorsensitivity
        {
            get { return ((int)(this["motionsensorsensitivity"])); }
            set { this["motionsensorsensitivity"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int officecompression
        {
            get { return ((int)(this["officecompression"])); }
            set { this["officecompression"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public double officeframeratefast
        {
            get { return ((double)(this["officeframeratefast"])); }
            set { this["officeframeratefast"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.333")]
        public double officeframerateslow
        {
            get { return ((double)(this["officeframerateslow"])); }
            set { this["officeframerateslow"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int officeprotocol
        {
            get { return ((int)(this["officeprotocol"])); }
            set { this["officeprotocol"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("320, 240")]
        public global::System.Drawing.Size homecapturesize
        {
            get { return ((global::System.Drawing.Size)(this["homecapturesize"])); }
            set { this["homecapturesize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public float homecapturerate
        {
            get { return ((float)(this["homecapturerate"])); }
            set { this["homecapturerate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("320, 240")]
        public global::System.Drawing.Size officecapturesize
        {
            get { return ((global::System.Drawing.Size)(this["officecapturesize"])); }
            set { this["officecapturesize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public float officecapturerate
        {
            get { return ((float)(this["officecapturerate"])); }
            set { this["officecapturerate"] = value; }
        }
    }
}
