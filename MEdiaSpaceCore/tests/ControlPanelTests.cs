using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace MEdiaSpaceCore
{
    [TestFixture]
    public class ControlPanelTests
    {
        private Properties.Settings settings = Properties.Settings.Default;
        private ControlPanel panel;

        [SetUp]
        public void SetUp()
        {
            // Settings are saved on disk between runs, so every test starts from the defaults
            settings.Reset();
        }

        [TearDown]
        public void TearDown()
        {
            if (panel != null)
                panel.Dispose();
            settings.Reset();
        }

        private ControlPanel Open()
        {
            panel = new ControlPanel();
            panel.Show();
            Application.DoEvents();
            return panel;
        }

        private T Find<T>(string name) where T : Control
        {
            return (T)panel.Controls.Find(name, true)[0];
        }

        private bool Type(string field, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<TextBox>(field), new object[] { e });
            return !e.Handled;
        }

        [Test]
        public void LoadShowsStoredValuesAndDependentFieldsFollow()
        {
            settings.doorbellport = 3;
            settings.homeprotocol = 0;
            settings.interfacekitfirst = false;
            settings.homedoorbellflash = false;
            settings.homecapturesize = new Size(160, 120);
            Open();

            Assert.AreEqual(3, Find<ComboBox>("doorbellPortCombo").SelectedIndex);
            Assert.IsTrue(Find<RadioButton>("homeCaptureSize160x120Radio").Checked);
            Assert.IsFalse(Find<TrackBar>("homeCompressionSlider").Enabled);
            Assert.IsTrue(Find<TextBox>("interfaceKitSerialField").Enabled);
            Assert.IsFalse(Find<TextBox>("homeDoorbellFlashDelayField").Enabled);

            Find<RadioButton>("homeJPEGRadio").Checked = true;
            Find<CheckBox>("homeDoorbellFlashButton").Checked = true;
            Assert.IsTrue(Find<TrackBar>("homeCompressionSlider").Enabled);
            Assert.IsTrue(Find<TextBox>("homeDoorbellFlashDelayField").Enabled);
        }

        [Test]
        public void NumberFieldsRefuseLetters()
        {
            Open();
            char separator = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];
            Find<TextBox>("doorMotorDelayField").Text = "1";
            Assert.IsTrue(Type("doorMotorDelayField", '5'));
            Assert.IsTrue(Type("doorMotorDelayField", '\b'));
            Assert.IsFalse(Type("doorMotorDelayField", 'a'));
            Assert.IsTrue(Type("doorMotorDelayField", separator));
            Find<TextBox>("doorMotorDelayField").Text = "1" + separator + "5";
            Assert.IsFalse(Type("doorMotorDelayField", separator));
            Assert.IsTrue(Type("interfaceKitSerialField", '7'));
            Assert.IsFalse(Type("interfaceKitSerialField", separator));
        }

        [Test]
        public void AcceptSavesRadiosAsProtocolAndSize()
        {
            Open();
            Find<TextBox>("doorMotorDelayField").Text = 2.5.ToString();
            Find<RadioButton>("officeRawRadio").Checked = true;
            Find<RadioButton>("homeCaptureSize640x480Radio").Checked = true;
            Find<Button>("acceptButton").PerformClick();
            Assert.AreEqual(DialogResult.OK, panel.DialogResult);

            settings.Reload();
            Assert.AreEqual(2.5, settings.doormotordelay);
            Assert.AreEqual(0, settings.officeprotocol);
            Assert.AreEqual(1, settings.homeprotocol);
            Assert.AreEqual(new Size(640, 480), settings.homecapturesize);
            Assert.AreEqual(new Size(320, 240), settings.officecapturesize);

            panel.Dispose();
            Open();
            Assert.IsTrue(Find<RadioButton>("homeCaptureSize640x480Radio").Checked);
            Assert.IsTrue(Find<RadioButton>("officeRawRadio").Checked);
        }

        [Test]
        public void AcceptReportsAFieldWithNoNumberAndSavesNothing()
        {
            Open();
            double delay = settings.doormotordelay;
            Find<TextBox>("doorMotorDelayField").Text = (delay + 1).ToString();
            Find<TextBox>("homeFrameRateSlowField").Text = "";
            string shown = null;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
            answer.Interval = 50;
            answer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form != panel)
                    {
                        answer.Stop();
                        shown = form.Text;
                        form.Close();
                        return;
                    }
            };
            answer.Start();
            Find<Button>("acceptButton").PerformClick();
            answer.Stop();
            Assert.AreEqual(panel.Text, shown);
            Assert.AreEqual(DialogResult.None, panel.DialogResult);
            Assert.AreSame(Find<TextBox>("homeFrameRateSlowField"), panel.ActiveControl);
            settings.Reload();
            Assert.AreEqual(delay, settings.doormotordelay);
        }
    }
}
