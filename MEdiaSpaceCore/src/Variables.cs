/*
 * Keeps a set of named values in step between this process and a peer on the other end of a GT
 * object stream. Some values are transients, held as strings in memory only. The others are
 * persisted application settings, reached through reflection on Properties.Settings.Default. Local
 * changes go out as ValuePackets, and HandleIncomingMessage applies packets from the peer, then
 * raises the matching typed event through SendNotifications. Two ignore lists each swallow one
 * echo per entry, so a value does not bounce back and forth. Nothing is sent until SetStream has
 * supplied a stream; before that, setters change only local state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MEdiaSpaceCore {
  public class Variables {
    public static double maxFPS = Constants.MAX_FRAMERATE;

    /// <summary>
    /// Shared by the home and office events; SendNotifications passes all four current values
    /// whenever any one of the four related keys changes.
    /// </summary>
    public delegate void VideoConfigurationChangeHandler(Constants.VIDEO_PROTOCOLS protocol, int compression, double frameRateSlow, double frameRateFast);
    public event VideoConfigurationChangeHandler HomeVideoConfigurationChanged = null;
    public event VideoConfigurationChangeHandler OfficeVideoConfigurationChanged = null;
    public delegate void MessageChangeHandler(string message);
    public event MessageChangeHandler HomeMessageChanged = null;
    public event MessageChangeHandler OfficeMessageChanged = null;
    public delegate void NoteTextChangeHandler(string noteText);
    public event NoteTextChangeHandler HomeNoteTextChanged = null;
    public delegate void SkypeHandleChangeHandler(string skypeHandle);
    public event SkypeHandleChangeHandler HomeSkypeHandleChanged = null;
    public event SkypeHandleChangeHandler OfficeSkypeHandleChanged = null;
    public delegate void StatusChangeHandler(string status);
    public event StatusChangeHandler HomeStatusChanged = null;
    public delegate void DoorActuationHandler();
    public event DoorActuationHandler DoorActuated = null;
    public delegate void DoorActuationAvailableHandler(bool available);
    public event DoorActuationAvailableHandler DoorActuationAvailable = null;
    public delegate void DoorbellStatusChangeHandler(bool status);
    public event DoorbellStatusChangeHandler DoorbellStatusChanged = null;

    /// <summary>
    /// These strings are the keys carried in ValuePackets. Keys for persisted values must equal
    /// property names of Properties.Settings.Default, because reflection looks them up by name.
    /// </summary>
    private const string DOOR_ACTUATION_AVAILABLE_NAME = "dooractutationavailable";
    private const string DOORBELL_STATUS = "doorbellstatus";
    private const string HOME_COMPRESSION_NAME = "homecompression";
    private const string HOME_DOOR_ACTUATE_NAME = "homedooractuate";
    private const string HOME_FRAME_RATE_FAST_NAME = "homeframeratefast";
    private const string HOME_FRAME_RATE_SLOW_NAME = "homeframerateslow";
    private const string HOME_MESSAGE_NAME = "homemessage";
    private const string HOME_NOTE_TEXT_NAME = "homenotetext";
    private const string HOME_PROTOCOL_NAME = "homeprotocol";
    private const string HOME_SKYPE_HANDLE_NAME = "homeskypehandle";
    private const string HOME_STATUS_NAME = "homestatus.transient";
    private const string OFFICE_COMPRESSION_NAME = "officecompression";
    private const string OFFICE_FRAME_RATE_FAST_NAME = "officeframeratefast";
    private const string OFFICE_FRAME_RATE_SLOW_NAME = "officeframerateslow";
    private const string OFFICE_MESSAGE_NAME = "officemessage";
    private const string OFFICE_NETWORK_PORT_NAME = "officenetworkport";
    private const string OFFICE_PROTOCOL_NAME = "officeprotocol";
    private const string OFFICE_SKYPE_HANDLE_NAME = "officeskypehandles";
    /// <summary>
    /// Stays null until SetStream is called; every send checks for null first.
    /// </summary>
    private GT.Net.IObjectStream _objStream;

    /// <summary>
    /// Values are kept as strings. Booleans are stored with ToString ("True"/"False") and read back
    /// with Convert.ToBoolean. Any key present here is treated as transient by
    /// HandleIncomingMessage.
    /// </summary>
    private Dictionary<String, String> _transients;
    /// <summary>
    /// Names of settings that were just assigned from a peer packet. Default_PropertyChanged
    /// consumes one entry so that change is not sent back out.
    /// </summary>
    private List<String> _localsToIgnore;
    /// <summary>
    /// Names just sent to the peer; the next incoming packet with that key is dropped and one entry
    /// removed. Because this is a List, sending a name twice adds two entries and drops two later
    /// packets.
    /// </summary>
    private List<String> _remotesToIgnore;

    /// <summary>
    /// The keys seeded here fix the set of transients for the object's lifetime. The subscription
    /// is to the static settings instance, so settings changes made anywhere in the process reach
    /// this object.
    /// </summary>
    public Variables() {
      _transients = new Dictionary<string, string>();
      _transients[DOOR_ACTUATION_AVAILABLE_NAME] = false.ToString();
      _transients[DOORBELL_STATUS] = false.ToString();
      _transients[HOME_MESSAGE_NAME] = null;
      _transients[HOME_NOTE_TEXT_NAME] = null;
      _transients[HOME_SKYPE_HANDLE_NAME] = null;
      _transients[HOME_STATUS_NAME] = null;
      _transients[OFFICE_MESSAGE_NAME] = null;
      _transients[OFFICE_SKYPE_HANDLE_NAME] = null;
      _localsToIgnore = new List<String>();
      _remotesToIgnore = new List<String>();
      Properties.Settings.Default.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Default_PropertyChanged);
    }

    /// <summary>
    /// Sends True only. The receiving side's HandleIncomingMessage raises DoorActuated and answers
    /// False. Nothing is stored or raised locally, and nothing happens without a stream.
    /// </summary>
    public void ActuateDoor() {
      if(_objStream != null) {
        _objStream.Send(new ValuePacket(HOME_DOOR_ACTUATE_NAME, Boolean.TrueString));
      }
    }

    public void SetStream(GT.Net.IObjectStream objStream) {
      _objStream = objStream;
    }

    /// <summary>
    /// Pushes every transient and every setting to the peer. Each name is added to _remotesToIgnore
    /// first, so the matching incoming packet with that key is dropped once. Does nothing if no
    /// stream is set.
    /// </summary>
    public void Populate() {
      if(_objStream != null) {
        foreach(String name in _transients.Keys) {
          _remotesToIgnore.Add(name);
          _objStream.Send(new ValuePacket(name, _transients[name]));
        }
        foreach(System.Configuration.SettingsProperty p in Properties.Settings.Default.Properties) {
          String name = p.Name;
          // Reads the typed property of the same name. This requires each settings entry to have a
          // public property with that exact name.
          Object value = Properties.Settings.Default.GetType().GetProperty(name).GetValue(Properties.Settings.Default, null);
          _remotesToIgnore.Add(name);
          _objStream.Send(new ValuePacket(name, value));
        }
      }
    }

    /// <summary>
    /// The checks run in a fixed order. The door-actuate key is handled first, even if it is on the
    /// ignore list. Next come ignored echoes, and after that transients, then settings.
    /// </summary>
    public void HandleIncomingMessage(Object payload) {
      if(payload is ValuePacket) {
        ValuePacket vp = (ValuePacket)payload;
        // The payload is compared as text. For example, a boxed true becomes "True", which equals
        // Boolean.TrueString.
        String value = vp.value == null ? null : vp.value.ToString();
        if(vp.key.Equals(HOME_DOOR_ACTUATE_NAME)) {
          if((value != null) && value.Equals(Boolean.TrueString)) {
            if(_objStream != null) {
              // Answers with False. When the peer receives that answer, its value is not "True",
              // so it neither raises DoorActuated nor replies, and the exchange ends there.
              _objStream.Send(new ValuePacket(HOME_DOOR_ACTUATE_NAME, Boolean.FalseString));
            }
            if(DoorActuated != null) {
              DoorActuated();
            }
          }
        } else if(_remotesToIgnore.Contains(vp.key)) {
          _remotesToIgnore.Remove(vp.key);
        } else {
          if(_transients.ContainsKey(vp.key)) {
            // The value is stored as a string whatever type the packet carried.
            _transients[vp.key] = vp.value == null ? null : vp.value.ToString();
          } else {
            // Unknown names and values of the wrong type leave settings untouched, and no event is
            // raised for them.
            if(!IsAssignableSetting(vp.key, vp.value)) {
              return;
            }
            // This must be added before SetValue, because assigning the setting raises
            // PropertyChanged. Default_PropertyChanged then consumes this entry instead of
            // re-sending the value. Save writes the change to persistent storage.
            _localsToIgnore.Add(vp.key);
            Properties.Settings.Default.GetType().GetProperty(vp.key).SetValue(Properties.Settings.Default, vp.value, null);
            Properties.Settings.Default.Save();
          }
          // Both the transient path and the settings path end here, so subscribers hear about
          // changes that came from the peer.
          SendNotifications(vp.key);
        }
      }
    }

    /// <summary>
    /// Stores the value and sends it, but raises no local event. SendNotifications runs only for
    /// incoming packets and settings changes. The other transient setters below behave the same
    /// way.
    /// </summary>
    public bool doorActuationAvailable {
      get { return Convert.ToBoolean(_transients[DOOR_ACTUATION_AVAILABLE_NAME]); }
      set {
        _transients[DOOR_ACTUATION_AVAILABLE_NAME] = value.ToString();
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(DOOR_ACTUATION_AVAILABLE_NAME, value.ToString()));
        }
      }
    }

    /// <summary>
    /// The settings-backed properties are read-only here. Changing the underlying setting goes
    /// through Default_PropertyChanged, which sends the value and notifies.
    /// </summary>
    public int doorbellPort {
      get { return Properties.Settings.Default.doorbellport; }
    }

    public bool doorbellStatus {
      get { return Convert.ToBoolean(_transients[DOORBELL_STATUS]); }
      set {
        _transients[DOORBELL_STATUS] = value.ToString();
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(DOORBELL_STATUS, value.ToString()));
        }
      }
    }

    public double doorMotorDelay {
      get { return Properties.Settings.Default.doormotordelay; }
    }

    public int doorMotorPort {
      get { return Properties.Settings.Default.doormotorport; }
    }

    public int homeCompression {
      get { return Properties.Settings.Default.homecompression; }
    }

    public bool homeConnectOnStartup {
      get { return Properties.Settings.Default.homeconnectonstartup; }
    }

    public bool homeDoorbellFlash {
      get { return Properties.Settings.Default.homedoorbellflash; }
    }

    public double homeDoorbellFlashDelay {
      get { return Properties.Settings.Default.homedoorbellflashdelay; }
    }

    public bool homeDoorbellFocus {
      get { return Properties.Settings.Default.homedoorbellfocus; }
    }

    public bool homeDoorbellSound {
      get { return Properties.Settings.Default.homedoorbellsound; }
    }

    public string homeDoorbellSoundFile {
      get { return Properties.Settings.Default.homedoorbellsoundfile; }
    }

    public double homeFrameRateFast {
      get { return Properties.Settings.Default.homeframeratefast; }
    }

    public double homeFrameRateSlow {
      get { return Properties.Settings.Default.homeframerateslow; }
    }

    public String homeMessage {
      get { return _transients[HOME_MESSAGE_NAME]; }
      set {
        _transients[HOME_MESSAGE_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(HOME_MESSAGE_NAME, value));
        }
      }
    }

    public bool homeMotionSensorFlash {
      get { return Properties.Settings.Default.homemotionsensorflash; }
    }

    public double homeMotionSensorFlashDelay {
      get { return Properties.Settings.Default.homemotionsensorflashdelay; }
    }

    public bool homeMotionSensorFocus {
      get { return Properties.Settings.Default.homemotionsensorfocus; }
    }

    public bool homeMotionSensorSound {
      get { return Properties.Settings.Default.homemotionsensorsound; }
    }

    public string homeMotionSensorFile {
      get { return Properties.Settings.Default.homemotionsensorsoundfile; }
    }

    public String homeNoteText {
      get { return _transients[HOME_NOTE_TEXT_NAME]; }
      set {
        _transients[HOME_NOTE_TEXT_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(HOME_NOTE_TEXT_NAME, value));
        }
      }
    }

    /// <summary>
    /// The setting holds a number that is cast straight to the enum.
    /// </summary>
    public Constants.VIDEO_PROTOCOLS homeProtocol {
      get { return (Constants.VIDEO_PROTOCOLS)Properties.Settings.Default.homeprotocol; }
    }

    public String homeSkypeHandle {
      get { return _transients[HOME_SKYPE_HANDLE_NAME]; }
      set {
        _transients[HOME_SKYPE_HANDLE_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(HOME_SKYPE_HANDLE_NAME, value));
        }
      }
    }

    public string homeStatus {
      get { return _transients[HOME_STATUS_NAME]; }
      set {
        _transients[HOME_STATUS_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(HOME_STATUS_NAME, value));
        }
      }
    }

    public bool interfaceKitFirst { 
      get { return Properties.Settings.Default.interfacekitfirst; } 
    }

    public int interfaceKitSerial {
      get { return Properties.Settings.Default.interfacekitserial; }
    }

    public int motionSensorPort {
      get { return Properties.Settings.Default.motionsensorport; }
    }

    public int motionSensorSensitivity {
      get { return Properties.Settings.Default.motionsensorsensitivity; }
    }

    public int officeCompression {
      get { return Properties.Settings.Default.officecompression; }
    }

    public double officeFrameRateFast {
      get { return Properties.Settings.Default.officeframeratefast; }
    }

    public double officeFrameRateSlow {
      get { return Properties.Settings.Default.officeframerateslow; }
    }

    public String officeMessage {
      get { return _transients[OFFICE_MESSAGE_NAME]; }
      set {
        _transients[OFFICE_MESSAGE_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(OFFICE_MESSAGE_NAME, value));
        }
      }
    }

    public Constants.VIDEO_PROTOCOLS officeProtocol {
      get { return (Constants.VIDEO_PROTOCOLS)Properties.Settings.Default.officeprotocol; }
    }

    public String officeSkypeHandle {
      get { return _transients[OFFICE_SKYPE_HANDLE_NAME]; }
      set {
        _transients[OFFICE_SKYPE_HANDLE_NAME] = value;
        if(_objStream != null) {
          _objStream.Send(new ValuePacket(OFFICE_SKYPE_HANDLE_NAME, value));
        }
      }
    }

    /// <summary>
    /// A name on _localsToIgnore means the change came from the peer and was already notified in
    /// HandleIncomingMessage, so one entry is removed and nothing else happens. Otherwise the value
    /// is sent, marked as an expected echo, and local subscribers are notified. Without a stream,
    /// subscribers are still notified, but nothing is added to _remotesToIgnore.
    /// </summary>
    private void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      String name = e.PropertyName;
      // The value is read before the ignore check, so the property lookup happens even for changes
      // that are then skipped.
      Object value = Properties.Settings.Default.GetType().GetProperty(name).GetValue(Properties.Settings.Default, null);
      if(_localsToIgnore.Contains(name)) {
        _localsToIgnore.Remove(name);
      } else {
        if(_objStream != null) {
          _remotesToIgnore.Add(name);
          _objStream.Send(new ValuePacket(name, value));
        }
        SendNotifications(name);
      }
    }

    /// <summary>
    /// Returns false for a null name or a name with no settings entry. A null value passes only for
    /// reference-type settings. Anything else must be an instance of the setting's type: a boxed 5
    /// fits an int setting, but the string "5" does not.
    /// </summary>
    private static bool IsAssignableSetting(String name, Object value) {
      if(name == null) {
        return false;
      }
      System.Configuration.SettingsProperty setting = Properties.Settings.Default.Properties[name];
      if(setting == null || setting.PropertyType == null) {
        return false;
      }
      if(value == null) {
        return !setting.PropertyType.IsValueType;
      }
      return setting.PropertyType.IsInstanceOfType(value);
    }

    /// <summary>
    /// An else-if chain raises at most one event per call, and only when that event has
    /// subscribers. Any of the four video keys for a side raises that side's event with all current
    /// values. For example, a change to homeframeratefast passes homeProtocol, homeCompression,
    /// homeFrameRateSlow and homeFrameRateFast.
    /// </summary>
    private void SendNotifications(String name) {
      if((DoorActuationAvailable != null) && name.Equals(DOOR_ACTUATION_AVAILABLE_NAME)) {
        DoorActuationAvailable(doorActuationAvailable);
      } else if((DoorbellStatusChanged != null) && name.Equals(DOORBELL_STATUS)) {
        DoorbellStatusChanged(doorbellStatus);
      } else if((HomeVideoConfigurationChanged != null) && (name.Equals(HOME_COMPRESSION_NAME) || name.Equals(HOME_FRAME_RATE_FAST_NAME) || name.Equals(HOME_FRAME_RATE_SLOW_NAME) || name.Equals(HOME_PROTOCOL_NAME))) {
        HomeVideoConfigurationChanged(homeProtocol, homeCompression, homeFrameRateSlow, homeFrameRateFast);
      } else if((HomeMessageChanged != null) && name.Equals(HOME_MESSAGE_NAME)) {
        HomeMessageChanged(homeMessage);
      } else if((HomeNoteTextChanged != null) && name.Equals(HOME_NOTE_TEXT_NAME)) {
        HomeNoteTextChanged(homeNoteText);
      } else if((HomeSkypeHandleChanged != null) && name.Equals(HOME_SKYPE_HANDLE_NAME)) {
        HomeSkypeHandleChanged(homeSkypeHandle);
      } else if((HomeStatusChanged != null) && name.Equals(HOME_STATUS_NAME)) {
        HomeStatusChanged(homeStatus);
      } else if((OfficeVideoConfigurationChanged != null) && (name.Equals(OFFICE_COMPRESSION_NAME) || name.Equals(OFFICE_FRAME_RATE_FAST_NAME) || name.Equals(OFFICE_FRAME_RATE_SLOW_NAME) || name.Equals(OFFICE_PROTOCOL_NAME))) {
        OfficeVideoConfigurationChanged(officeProtocol, officeCompression, officeFrameRateSlow, officeFrameRateFast);
      } else if((OfficeMessageChanged != null) && name.Equals(OFFICE_MESSAGE_NAME)) {
        OfficeMessageChanged(officeMessage);
      } else if((OfficeSkypeHandleChanged != null) && name.Equals(OFFICE_SKYPE_HANDLE_NAME)) {
        OfficeSkypeHandleChanged(officeSkypeHandle);
      }
    }
  }
}
