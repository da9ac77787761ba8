/*
 * Drives the Windows Forms UI as a user would: it builds the main window or the serial-settings
 * dialog and finds controls by name with Controls.Find(..., true), which also searches nested
 * containers. It then sets those controls or clicks them. The last test reads the form's private
 * serial-port field through reflection, so it can check that accepting the dialog changes the live
 * parameter set. A timer closes the dialog that the button opens.
 */
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using dynaROCK_MiniRemote.RS232;
using Xunit;

namespace dynaROCK_MiniRemote.Tests
{
    public class FormTests
    {
        [Fact]
        public void MainWindowStartsWithTitleAndSixParameterRows()
        {
            using (Form1 form = new Form1())
            {
                // Single() fails the test when the name matches no control or more than one, so a
                // renamed control shows up here.
                ListView parameters = (ListView)form.Controls.Find("listView_Dr2MeasurementParameter", true).Single();

                Assert.Equal("Dynamatic RL - Remote", form.Text);
                // The captions are compared in row order, using each item's first-column text
                // only.
                Assert.Equal(new[] { "PROBE TYPE", "MATERIAL", "SCALE", "IMPACT DIRECTION", "LOWER LIMIT", "UPPER LIMIT" },
                    parameters.Items.Cast<ListViewItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void SettingsDialogReturnsChangedAndKeptValues()
        {
            // These are non-default values for the fields the dialog is not asked to change, so
            // the later asserts can tell kept values from defaults.
            RS232Param param = new RS232Param();
            param.PortName = "COM1";
            param.Baudrate = VALDELIO_EnumBaudrate.VALDELIO_BD_115200;
            param.DataBits = 7;
            param.Parity = Parity.None;
            param.StopBits = StopBits.Two;
            param.Handshake = Handshake.RequestToSend;

            using (DlgSetRS232Param dialog = new DlgSetRS232Param(param))
            {
                ((ComboBox)dialog.Controls.Find("comboBoxPortName", true).Single()).Text = "/dev/ttyUSB1";
                ((ComboBox)dialog.Controls.Find("comboBoxBaudrate", true).Single()).SelectedItem = 9600;
                ((ComboBox)dialog.Controls.Find("comboBoxParity", true).Single()).SelectedItem = Parity.Even;

                // A fresh set is filled, so every field checked below must come from the dialog
                // and not from param.
                RS232Param result = new RS232Param();
                dialog.GetParameter(result);

                Assert.Equal("/dev/ttyUSB1", result.PortName);
                // Selecting the integer 9600 in the combo box must come back as the matching enum
                // member.
                Assert.Equal(VALDELIO_EnumBaudrate.VALDELIO_BD_9600, result.Baudrate);
                Assert.Equal(Parity.Even, result.Parity);
                Assert.Equal(7, result.DataBits);
                Assert.Equal(StopBits.Two, result.StopBits);
                Assert.Equal(Handshake.RequestToSend, result.Handshake);
            }
        }

        [Fact]
        public void SettingsOkChangesTheLiveParameters()
        {
            using (Form1 form = new Form1())
            {
                // GetField with NonPublic|Instance reaches the private field; if the field is
                // renamed, GetField returns null and GetValue throws.
                VALDELIO_RS232 port = (VALDELIO_RS232)typeof(Form1).GetField("m_rs232DynaRock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Starting from None means XOnXOff can only have come from the dialog.
                port.RS232Parameterset.Handshake = Handshake.None;
                // The click may show the dialog modally and not return until it closes. This
                // Windows Forms timer ticks on the UI thread, also inside a modal loop, and polls
                // OpenForms every 100 ms. Once the dialog exists, it stops itself so it acts only
                // once, picks a handshake and sets DialogResult to OK, which closes the dialog.
                Timer accept = new Timer { Interval = 100 };
                accept.Tick += (sender, e) =>
                {
                    DlgSetRS232Param dialog = Application.OpenForms.OfType<DlgSetRS232Param>().FirstOrDefault();
                    if (dialog != null)
                    {
                        accept.Stop();
                        ((ComboBox)dialog.Controls.Find("comboBoxHandshake", true).Single()).SelectedItem = Handshake.XOnXOff;
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                accept.Start();
                // PerformClick acts only on a button that can be selected, so the form is shown
                // first.
                form.Show();

                ((Button)form.Controls.Find("buttonRS232Settings", true).Single()).PerformClick();

                // This runs after PerformClick has returned, so the dialog's OK path has already
                // written into the port's set.
                Assert.Equal(Handshake.XOnXOff, port.RS232Parameterset.Handshake);
            }
        }
    }
}
