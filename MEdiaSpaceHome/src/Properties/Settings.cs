using System.Collections.Generic;
using System.ComponentModel;

namespace MEdiaSpaceHome.Properties {
  internal sealed partial class Settings {
    /// <summary>
    /// The home's settings that mean the same as a Core setting, with the Core name: they hold
    /// Core's value, which the settings dialog edits and Core's Variables keeps in step with the
    /// office, and a change of it is raised under the home's name.
    /// </summary>
    private readonly Dictionary<string, string> coreTwins = new Dictionary<string, string> {
      { "HomeFrameRateSlow", "homeframerateslow" }, { "HomeFrameRateFast", "homeframeratefast" },
      { "HomeCompression", "homecompression" }, { "HomeProtocol", "homeprotocol" },
      { "HomeCaptureSize", "homecapturesize" }, { "HomeCaptureRate", "homecapturerate" },
      { "ConnectOnStart", "homeconnectonstartup" },
      { "InterfaceKitFirst", "interfacekitfirst" }, { "InterfaceKitSerial", "interfacekitserial" },
      { "MotionSensorPort", "motionsensorport" },
      { "DoorbellSound", "homedoorbellsound" }, { "DoorbellSoundFile", "homedoorbellsoundfile" },
      { "DoorbellFlash", "homedoorbellflash" }, { "DoorbellFocus", "homedoorbellfocus" },
      { "MotionSensorSound", "homemotionsensorsound" }, { "MotionSensorSoundFile", "homemotionsensorsoundfile" },
      { "MotionSensorFlash", "homemotionsensorflash" }, { "MotionSensorFocus", "homemotionsensorfocus" }
    };

    /// <summary>
    /// Gives every setting its own value once: Mono saves a setting still at its default as an
    /// empty value, which a string setting then reads back.
    /// </summary>
    public Settings() {
      foreach (System.Configuration.SettingsProperty property in this.Properties) {
        this[property.Name] = this[property.Name];
      }
      MEdiaSpaceCore.Properties.Settings.Default.PropertyChanged += new PropertyChangedEventHandler(Core_PropertyChanged);
    }

    public override object this[string propertyName] {
      get {
        if (this.coreTwins.ContainsKey(propertyName))
          return MEdiaSpaceCore.Properties.Settings.Default[this.coreTwins[propertyName]];
        return base[propertyName];
      }
      set {
        if (this.coreTwins.ContainsKey(propertyName))
          MEdiaSpaceCore.Properties.Settings.Default[this.coreTwins[propertyName]] = value;
        else
          base[propertyName] = value;
      }
    }

    private void Core_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      foreach (KeyValuePair<string, string> twin in this.coreTwins) {
        if (twin.Value == e.PropertyName) OnPropertyChanged(this, new PropertyChangedEventArgs(twin.Key));
      }
    }
  }
}
