/*
 * Fills six combo boxes with the settings a serial link can take and preselects those of the
 * RS232Param passed in. GetParameter then reads them back with casts that must match the item
 * types added in the constructor.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace dynaROCK_MiniRemote.RS232
{
    /// <summary>
    /// Edits the serial settings of the RS232Param it is built from. The caller's object is left
    /// alone until GetParameter copies the dialog's values into it.
    /// </summary>
    public partial class DlgSetRS232Param : Form
    {
        public DlgSetRS232Param(RS232Param param)
        {
            InitializeComponent();

            // The port box uses DropDown style, so a name that is not in this list can still be
            // typed; it is read back from Text, not from SelectedItem.
            comboBoxPortName.Items.AddRange(SerialPort.GetPortNames());
            foreach (VALDELIO_EnumBaudrate baudrate in Enum.GetValues(typeof(VALDELIO_EnumBaudrate)))
            {
                comboBoxBaudrate.Items.Add((int)baudrate);
            }
            comboBoxDataBits.Items.AddRange(new object[] { 5, 6, 7, 8 });
            comboBoxParity.Items.AddRange(new object[] { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space });
            comboBoxStopBits.Items.AddRange(new object[] { StopBits.One, StopBits.OnePointFive, StopBits.Two });
            comboBoxHandshake.Items.AddRange(new object[] { Handshake.None, Handshake.XOnXOff, Handshake.RequestToSend, Handshake.RequestToSendXOnXOff });

            comboBoxPortName.Text = param.PortName;
            // Each value of param should match one of the items added above. If it does not, the
            // box is left without a selection, and the matching cast in GetParameter has null to
            // unbox.
            comboBoxBaudrate.SelectedItem = (int)param.Baudrate;
            comboBoxDataBits.SelectedItem = param.DataBits;
            comboBoxParity.SelectedItem = param.Parity;
            comboBoxStopBits.SelectedItem = param.StopBits;
            comboBoxHandshake.SelectedItem = param.Handshake;
        }

        /// <summary>
        /// Writes the values shown in the dialog into param.
        /// </summary>
        public void GetParameter(RS232Param param)
        {
            param.PortName = comboBoxPortName.Text;
            param.Baudrate = (VALDELIO_EnumBaudrate)comboBoxBaudrate.SelectedItem;
            param.DataBits = (int)comboBoxDataBits.SelectedItem;
            param.Parity = (Parity)comboBoxParity.SelectedItem;
            param.StopBits = (StopBits)comboBoxStopBits.SelectedItem;
            param.Handshake = (Handshake)comboBoxHandshake.SelectedItem;
        }
    }
}
