/*
 * A modal settings dialog that copies the application's stored settings into its controls when it
 * loads, lets the user edit them, and writes them back only when OK is pressed and every number
 * field parses. On load, each stored value is pushed into its control, and then the enable and
 * label handlers are run once by hand so that dependent controls match the loaded state. While the
 * user edits, check boxes and radio buttons enable or disable the fields they govern. Key filters
 * limit number fields to digits and, for decimal fields, to one separator. Cancel closes the form
 * with its designer-set Cancel result and leaves the stored settings untouched.
 */
using EasyImages;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MEdiaSpaceCore
{
    public partial class ControlPanel : Form
    {
        public ControlPanel()
        {
            // Builds every control and wires the event handlers; it has to run before
            // ControlPanel_Load touches any control.
            InitializeComponent();
        }

        private void ControlPanel_Load(object sender, EventArgs e)
        {
            Properties.Settings settings = Properties.Settings.Default;

            // A stored index must fit the list: 0 to 7 for each of the three port combos and 0 to
            // 2 for sensitivity. A ComboBox throws ArgumentOutOfRangeException for an index past
            // its last item.
            doorbellPortCombo.SelectedIndex = settings.doorbellport;
            doorMotorDelayField.Text = settings.doormotordelay.ToString();
            doorMotorPortCombo.SelectedIndex = settings.doormotorport;
            // Both compression sliders run from 0 to 100, and a TrackBar throws for a Value
            // outside that range.
            homeCompressionSlider.Value = settings.homecompression;
            homeConnectOnStartupButton.Checked = settings.homeconnectonstartup;
            homeDoorbellFlashButton.Checked = settings.homedoorbellflash;
            homeDoorbellFlashDelayField.Text = settings.homedoorbellflashdelay.ToString();
            homeDoorbellFocusButton.Checked = settings.homedoorbellfocus;
            homeDoorbellSoundButton.Checked = settings.homedoorbellsound;
            homeDoorbellSoundField.Text = settings.homedoorbellsoundfile;
            homeFrameRateFastField.Text = settings.homeframeratefast.ToString();
            homeFrameRateSlowField.Text = settings.homeframerateslow.ToString();
            homeMotionSensorFlashButton.Checked = settings.homemotionsensorflash;
            homeMotionSensorFlashDelayField.Text = settings.homemotionsensorflashdelay.ToString();
            homeMotionSensorFocusButton.Checked = settings.homemotionsensorfocus;
            homeMotionSensorSoundButton.Checked = settings.homemotionsensorsound;
            homeMotionSensorSoundField.Text = settings.homemotionsensorsoundfile;
            // Only the raw radio is set here. Checking it unchecks the JPEG radio in the same
            // group box, while any protocol other than 0 leaves the JPEG radio checked as the
            // designer set it.
            homeRawRadio.Checked = settings.homeprotocol == 0;
            interfaceKitFirstRadio.Checked = settings.interfacekitfirst;
            interfaceKitSpecificRadio.Checked = !settings.interfacekitfirst;
            interfaceKitSerialField.Text = settings.interfacekitserial.ToString();
            motionSensorPortCombo.SelectedIndex = settings.motionsensorport;
            motionSensorSensitivityCombo.SelectedIndex = settings.motionsensorsensitivity;
            officeCompressionSlider.Value = settings.officecompression;
            officeFrameRateFastField.Text = settings.officeframeratefast.ToString();
            officeFrameRateSlowField.Text = settings.officeframerateslow.ToString();
            officeRawRadio.Checked = settings.officeprotocol == 0;
            // Any stored size other than exactly 160x120 or 640x480, including an empty Size,
            // falls back to 320x240.
            if (settings.homecapturesize.Equals(new Size(160, 120)))
                homeCaptureSize160x120Radio.Checked = true;
            else if (settings.homecapturesize.Equals(new Size(640, 480)))
                homeCaptureSize640x480Radio.Checked = true;
            else
                homeCaptureSize320x240Radio.Checked = true;
            homeCaptureRateField.Text = settings.homecapturerate.ToString();
            if (settings.officecapturesize.Equals(new Size(160, 120)))
                officeCaptureSize160x120Radio.Checked = true;
            else if (settings.officecapturesize.Equals(new Size(640, 480)))
                officeCaptureSize640x480Radio.Checked = true;
            else
                officeCaptureSize320x240Radio.Checked = true;
            officeCaptureRateField.Text = settings.officecapturerate.ToString();
            // Setting Checked raises CheckedChanged only when the value actually changes, and
            // setting a TrackBar's Value raises no Scroll event, so each handler is called
            // directly to bring enabled states and percent labels in line with the loaded values.
            // The handlers ignore sender and e, so null is passed.
            homeMotionSensorFlashButton_CheckedChanged(null, null);
            homeMotionSensorSoundButton_CheckedChanged(null, null);
            homeDoorbellFlashButton_CheckedChanged(null, null);
            homeDoorbellSoundButton_CheckedChanged(null, null);
            interfaceKit_RadioChanged(null, null);
            homeEncoding_RadioChanged(null, null);
            homeCompression_Scroll(null, null);
            officeEncoding_RadioChanged(null, null);
            officeCompression_Scroll(null, null);
        }

        private void homeMotionSensorFlashButton_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the field keeps its text, and acceptButton_Click still validates and saves
            // the delay even when flashing is turned off.
            homeMotionSensorFlashDelayField.Enabled = homeMotionSensorFlashButton.Checked;
        }

        private void homeMotionSensorSoundButton_CheckedChanged(object sender, EventArgs e)
        {
            homeMotionSensorSoundField.Enabled = homeMotionSensorSoundButton.Checked;
            homeMotionSensorSoundSelectButton.Enabled = homeMotionSensorSoundButton.Checked;
        }

        private void homeMotionSensorSoundSelectButton_Click(object sender, EventArgs e)
        {
            // The dialog opens in the application's folder, and CheckFileExists makes it refuse
            // names of files that do not exist. The chosen full path replaces the field text;
            // cancelling the dialog leaves the text as it was.
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "Sound Files (*.wav)|*.WAV|All Files (*.*)|*.*";
            fd.CheckFileExists = true;
            fd.InitialDirectory = Application.StartupPath;
            if (fd.ShowDialog() == DialogResult.OK)
                homeMotionSensorSoundField.Text = fd.FileName;
        }

        private void homeDoorbellFlashButton_CheckedChanged(object sender, EventArgs e)
        {
            // As with the motion sensor, the delay is still validated and saved while the field is
            // disabled.
            homeDoorbellFlashDelayField.Enabled = homeDoorbellFlashButton.Checked;
        }

        private void homeDoorbellSoundButton_CheckedChanged(object sender, EventArgs e)
        {
            homeDoorbellSoundField.Enabled = homeDoorbellSoundButton.Checked;
            homeDoorbellSoundSelectButton.Enabled = homeDoorbellSoundButton.Checked;
        }

        private void homeDoorbellSoundSelectButton_Click(object sender, EventArgs e)
        {
            // Same behaviour as the motion sensor picker, but it writes to the doorbell sound
            // field.
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "Sound Files (*.wav)|*.WAV|All Files (*.*)|*.*";
            fd.CheckFileExists = true;
            fd.InitialDirectory = Application.StartupPath;
            if (fd.ShowDialog() == DialogResult.OK)
                homeDoorbellSoundField.Text = fd.FileName;
        }

        private void interfaceKit_RadioChanged(object sender, EventArgs e)
        {
            // The serial field is enabled only for the specific-kit choice. Its text is still
            // required to parse as an integer on OK, even when the first-found option is selected.
            interfaceKitSerialField.Enabled = interfaceKitSpecificRadio.Checked;
        }

        private void homeEncoding_RadioChanged(object sender, EventArgs e)
        {
            // The slider and percent label are greyed out for raw frames, but the slider value is
            // saved either way.
            homeCompressionSlider.Enabled = homeJPEGRadio.Checked;
            homeCompressionPercent.Enabled = homeJPEGRadio.Checked;
        }

        private void homeCompression_Scroll(object sender, EventArgs e)
        {
            // For example, a slider at 75 shows "75%".
            homeCompressionPercent.Text = homeCompressionSlider.Value + "%";
        }

        private void officeEncoding_RadioChanged(object sender, EventArgs e)
        {
            officeCompressionSlider.Enabled = officeJPEGRadio.Checked;
            officeCompressionPercent.Enabled = officeJPEGRadio.Checked;
        }

        private void officeCompression_Scroll(object sender, EventArgs e)
        {
            officeCompressionPercent.Text = officeCompressionSlider.Value + "%";
        }

        private void decimalField_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The separator comes from the current culture's currency decimal separator.
            // Convert.ToChar accepts only a one-character string.
            char separator = System.Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

            //  Don't accept unless its a number, a single decimal separator or a control character  
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                // Setting Handled swallows the key. For example, in a field holding "2.5", typing
                // the separator again is rejected because IndexOf finds one already; typing "a" is
                // rejected; Backspace passes because it is a control character.
                if (e.KeyChar != separator || ((TextBox)sender).Text.IndexOf(separator) != -1)
                    e.Handled = true;
            }
        }

        private void numericField_KeyPress(object sender, KeyPressEventArgs e)
        {
            //  Don't accept unless its a number or a control character  
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                // No sign or separator is allowed, so only non-negative digit strings can be
                // typed. A long run of digits still fails Int32.TryParse on OK.
                e.Handled = true;
            }
        }

        private void acceptButton_Click(object sender, EventArgs e)
        {
            bool validFields = false;

            acceptButton.Focus();
            validFields = true;

            // A field left empty, or given pasted text, holds no number: it is reported and
            // focused, and nothing is saved.
            foreach (TextBox field in new TextBox[] { doorMotorDelayField, homeDoorbellFlashDelayField, homeFrameRateFastField, homeFrameRateSlowField, homeMotionSensorFlashDelayField, interfaceKitSerialField, officeFrameRateFastField, officeFrameRateSlowField, homeCaptureRateField, officeCaptureRateField })
            {
                double number;
                int serial;
                // Because of the validFields test, only the first failing field is reported and
                // later ones are skipped. The serial field must parse as Int32, so "12.5" or
                // anything above 2147483647 fails there. The others use Double.TryParse under the
                // current culture, so "0.333" passes where "." is the separator.
                if (validFields && !(field == interfaceKitSerialField ? Int32.TryParse(field.Text, out serial) : Double.TryParse(field.Text, out number)))
                {
                    validFields = false;
                    // Every number field lies in a group box on one of the tabs
                    tabControl1.SelectedTab = (TabPage)field.Parent.Parent;
                    field.Focus();
                    field.SelectAll();
                    MessageBox.Show(this, "Please enter a number in this field.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            if (validFields)
            {
                // The Convert calls below parse under the same current culture that TryParse just
                // accepted, so they receive text already known to hold a number.
                Properties.Settings settings = Properties.Settings.Default;

                settings.doorbellport = doorbellPortCombo.SelectedIndex;
                settings.doormotordelay = System.Convert.ToDouble(doorMotorDelayField.Text);
                settings.doormotorport = doorMotorPortCombo.SelectedIndex;
                settings.homecompression = homeCompressionSlider.Value;
                settings.homeconnectonstartup = homeConnectOnStartupButton.Checked;
                settings.homedoorbellflash = homeDoorbellFlashButton.Checked;
                settings.homedoorbellflashdelay = System.Convert.ToDouble(homeDoorbellFlashDelayField.Text);
                settings.homedoorbellfocus = homeDoorbellFocusButton.Checked;
                settings.homedoorbellsound = homeDoorbellSoundButton.Checked;
                settings.homedoorbellsoundfile = homeDoorbellSoundField.Text;
                settings.homeframeratefast = System.Convert.ToDouble(homeFrameRateFastField.Text);
                settings.homeframerateslow = System.Convert.ToDouble(homeFrameRateSlowField.Text);
                settings.homemotionsensorflash = homeMotionSensorFlashButton.Checked;
                settings.homemotionsensorflashdelay = System.Convert.ToDouble(homeMotionSensorFlashDelayField.Text);
                settings.homemotionsensorfocus = homeMotionSensorFocusButton.Checked;
                settings.homemotionsensorsound = homeMotionSensorSoundButton.Checked;
                settings.homemotionsensorsoundfile = homeMotionSensorSoundField.Text;
                // Protocol 0 means raw frames; any JPEG choice is stored as 1, matching the check
                // in ControlPanel_Load.
                if (homeRawRadio.Checked)
                    settings.homeprotocol = 0;
                else
                    settings.homeprotocol = 1;
                settings.interfacekitfirst = interfaceKitFirstRadio.Checked;
                settings.interfacekitserial = System.Convert.ToInt32(interfaceKitSerialField.Text);
                settings.motionsensorport = motionSensorPortCombo.SelectedIndex;
                settings.motionsensorsensitivity = motionSensorSensitivityCombo.SelectedIndex;
                settings.officecompression = officeCompressionSlider.Value;
                settings.officeframeratefast = System.Convert.ToDouble(officeFrameRateFastField.Text);
                settings.officeframerateslow = System.Convert.ToDouble(officeFrameRateSlowField.Text);
                if (officeRawRadio.Checked)
                    settings.officeprotocol = 0;
                else
                    settings.officeprotocol = 1;
                // The size radios share one group box, so at most one is checked. If none is, the
                // stored size is left unchanged.
                if (homeCaptureSize160x120Radio.Checked)
                    settings.homecapturesize = new Size(160, 120);
                else if (homeCaptureSize320x240Radio.Checked)
                    settings.homecapturesize = new Size(320, 240);
                else if (homeCaptureSize640x480Radio.Checked)
                    settings.homecapturesize = new Size(640, 480);
                settings.homecapturerate = System.Convert.ToSingle(homeCaptureRateField.Text);
                if (officeCaptureSize160x120Radio.Checked)
                    settings.officecapturesize = new Size(160, 120);
                else if (officeCaptureSize320x240Radio.Checked)
                    settings.officecapturesize = new Size(320, 240);
                else if (officeCaptureSize640x480Radio.Checked)
                    settings.officecapturesize = new Size(640, 480);
                settings.officecapturerate = System.Convert.ToSingle(officeCaptureRateField.Text);

                // The assignments above change only the in-memory settings object; Save writes
                // them out.
                settings.Save();

                // On a modal form, setting DialogResult to OK closes it, and ShowDialog returns
                // OK. None keeps the dialog open so the user can correct the reported field.
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.None;
        }
    }
}
