/*
 * Drives a serial-port instrument through m_dr2Remote. It opens a port and switches the device to
 * remote mode, then reads the group names and the active measurement parameters, downloads a
 * selected group into a folder, and collects live measurement values that can be saved as a
 * semicolon-separated file. Requests to m_dr2Remote are answered later through the events
 * registered in the constructor, and each handler starts the next request: SetRemoteMode, then
 * ReadAllGroupNames, then ReadActiveMParams, after which the wait form is hidden. Fields shared
 * across handlers hold the port list and index for the port search, shouldCloseForm for the
 * two-pass close, and the measurement list box, which also serves as the buffer of values to save.
 * Most control updates go through small wrappers that re-post themselves with BeginInvoke when
 * called off the control's thread. Two System.Timers timers bound to the form delay closing and
 * saving by 100 ms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using dynaROCK_MiniRemote.RS232;
using dynaROCK_MiniRemote.Properties;
using System.Reflection;

namespace dynaROCK_MiniRemote
{
    public partial class Form1 : Form
    {
            /// <summary>
            /// The attribute removes this method and every call to it from the build unless the
            /// SOLMEVIA symbol is defined, so the default icon and logo from the designer stay in
            /// place otherwise.
            /// </summary>
            [System.Diagnostics.Conditional("SOLMEVIA")]
            private void SetSolmeviaUI()
            {
	            // Both conditional methods set the same icon and differ only in the logo resource.
	            // They write to pictureBoxLogo, so they need InitializeComponent to have run
	            // first.
	            this.Icon = Properties.Resources.IconReboundmini;
                this.pictureBoxLogo.Image = Properties.Resources.Solmevia_Logo_F_2c;
            }

            /// <summary>
            /// The attribute removes this method and every call to it unless FENVEDEX is defined.
            /// If both symbols are defined, whichever method is called last sets the icon and logo.
            /// </summary>
            [System.Diagnostics.Conditional("FENVEDEX")]
            private void Set4labUI()
            {
                this.Icon = Properties.Resources.IconReboundmini;
                this.pictureBoxLogo.Image = Properties.Resources._velvitor_Logo_NEU;
            }
            /// <summary>
            /// Konstruktor
            /// 
            /// </summary>
        bool shouldCloseForm = false;
        public Form1()
        {
	        // shouldCloseForm is set to true only by the first FormClosing pass.
	        // HandleRemoteOffEvent reads it to choose between just disconnecting and closing the
	        // window after the REMOTE OFF reply.
	        shouldCloseForm = false;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // These calls must follow InitializeComponent because they replace the designer's icon
            // and logo. When both remain in the build, the later call decides the result.
            SetSolmeviaUI();
            Set4labUI();

            // The port object is created before m_dr2Remote because the m_dr2Remote constructor
            // takes it. The form and m_dr2Remote therefore share one port, and IsOpen checks here
            // reflect what m_dr2Remote sends through.
            m_rs232DynaRock = new VALDELIO_RS232();
            folderBrowserDialog1 = new FolderBrowserDialog();

            // These texts come from ResourceWrapper at run time and overwrite the strings that
            // InitializeComponent applied from the form's resource file.
            this.Text = ResourceWrapper.Instance.GetResourceString("MainformTitle");
            labelAppname.Text = ResourceWrapper.Instance.GetResourceString("LabelAppname");
            buttonConnectToDynarock.Text = ResourceWrapper.Instance.GetResourceString("Connect_RS232");
            labelSeriesListboxTitle.Text = ResourceWrapper.Instance.GetResourceString("SeriesListboxTitle");

            // m_dr2Remote must exist before the event subscriptions below. Its replies reach the
            // form only through those handlers.
            m_dr2Remote = new dr2Remote(m_rs232DynaRock);

            // register callbacks
            m_dr2Remote.dr2RemoteOn               += HandleRemoteOnEvent;
            m_dr2Remote.dr2RemoteOff              += HandleRemoteOffEvent;
            m_dr2Remote.dr2AllGroupName           += HandleAllGroupNameEvent;
            m_dr2Remote.dr2AddGroupName           += HandleAddGroupNameEvent;

            m_dr2Remote.dr2GroupTransferOk        += HandleGroupLoadedSuccess;

            m_dr2Remote.dr2ReadMParamReady    += HandleParamReadSuccess;

            // The started and stopped replies move the form into and out of measurement mode. The
            // handler for single values is attached only while a measurement runs, in
            // HandleMeasurementStarted.
            m_dr2Remote.dr2MeasurementStarted += HandleMeasurementStarted;
            m_dr2Remote.dr2MeasurementStopped += HandleMeasurementStopped;

            // Complete measurement parameter List
            // Default ProbeType
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_ProbeType"));
            // The rows are added in a fixed order: row 0 is probe type, then material, scale,
            // direction, lower limit and upper limit at row 5. HandleParamReadSuccess writes by
            // these indices. Each row gets one empty sub-item here, which creates the SubItems[1]
            // that ListviewMeasurementParam_SetSubItemText later overwrites.
            ListviewMeasurementParam_AddSubItem(0, "");
            // Default Material
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_Material"));
            ListviewMeasurementParam_AddSubItem(1, "");
            // Default Scale
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_Scale"));
            ListviewMeasurementParam_AddSubItem(2, "");
            // Default Direction
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_Direction"));
            ListviewMeasurementParam_AddSubItem(3, "");
            // Default Lowerlimit
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_LowerLimit"));
            ListviewMeasurementParam_AddSubItem(4, "");
            // Default Upperlimit
            ListviewMeasurementParam_AddItem(ResourceWrapper.Instance.GetResourceString("MPARAM_LABEL_UpperLimit"));
            ListviewMeasurementParam_AddSubItem(5, "");

            // Sizes the columns to the label texts before any parameter values are known.
            ListviewMeasurementParam_AutosizeColumns();
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~Form1()
        {
            // Runs on the finalizer thread if the port object is still referenced. Any exception
            // from Disconnect is swallowed, because an exception escaping a finalizer would end
            // the process.
            try
            {
                m_rs232DynaRock.Disconnect();   // close port if still open
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The closing sequence takes two passes. The first pass cancels the close and sends
            // REMOTE OFF. The acknowledgement closes the port and starts CloseFormTimer, and the timer
            // calls Close again. On that second pass the port is no longer open, so nothing is
            // cancelled.
            try
            {
                // The close is held back only while the port is open and the device is still in
                // remote mode. HandleRemoteOffEvent either closes the port or clears
                // Dr2IsInRemoteMode, so on the second pass this condition is false.
                if (m_rs232DynaRock.IsOpen && m_dr2Remote.Dr2IsInRemoteMode)
                {
                    // The cancel is set before the measurement check, so the window stays open in
                    // both branches below.
                    e.Cancel = true;

                    // stop possible measurement before closing the form
                    if (m_dr2Remote.IsMeasurementOn == true)
                    {
                        // A running measurement blocks closing. The user must stop it first, and
                        // shouldCloseForm stays false, so no REMOTE OFF is sent.
                        MessageBox.Show(ResourceWrapper.Instance.GetResourceString("MeasuremenetIsOnStopFirst"),
                            ResourceWrapper.Instance.GetResourceString("QuitDynarockRemote"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        // may we close the form?
                        shouldCloseForm = true;
                        // turn off remote mode
                        m_dr2Remote.UnsetRemoteMode();

                        // the port will be closed by RemoteOnEvent handler
                    }
                }
            }
            catch (Exception)
            {
                // ignore exceptions on closing
                try
                {
                    // If checking the state or sending REMOTE OFF throws, the form closes without
                    // the device handshake. Disconnect is attempted once here and again below, and
                    // its exceptions are ignored both times.
                    m_rs232DynaRock.Disconnect();   // close port if still open
                }
                catch (Exception)
                {
                }
                // This resets a cancel that may have been set before the exception, so the close
                // goes through.
                e.Cancel = false;   // close the form
            }

            // Reached on the second pass, when there was no open remote session, or after the
            // exception path. The port is closed just before the form goes away.
            if (e.Cancel == false)
            {
                try
                {
                    m_rs232DynaRock.Disconnect();   // close port if still open
                }
                catch (Exception)
                {
                    // ignore exceptions on closing
                }
            }
        }

        /// <summary>
        /// Serial Port connect and disconnect
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConnectToDynarock_Click(object sender, EventArgs e)
        {
            try
            {
                // While the port is open, the button acts as Disconnect; otherwise it starts the
                // port search.
                if (m_rs232DynaRock.IsOpen)   // port is open, means dynaROCK is connected
                {
                    // Remote mode is checked before the measurement state, so the measurement
                    // message below appears only when the device is not in remote mode.
                    if (m_dr2Remote.Dr2IsInRemoteMode)
                    {
                        m_dr2Remote.UnsetRemoteMode();
                        // port will be closed after response has been received
                    }
                    else if (m_dr2Remote.IsMeasurementOn == true)
                    {
                        // While a measurement runs, the connect button is normally disabled by
                        // HandleMeasurementStarted; this message covers the state where
                        // IsMeasurementOn is still set.
                        MessageBox.Show(ResourceWrapper.Instance.GetResourceString("MeasuremenetIsOnStopFirst"),
                            ResourceWrapper.Instance.GetResourceString("Connect_RS232"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else    // dynaROCK in remote mode off ==> close anyway
                    {
                        // Without remote mode, no REMOTE OFF reply would arrive, so the
                        // disconnected look is set up here directly. This is the same set of steps
                        // HandleRemoteOffEvent performs.
                        SetbuttonUploadSeriesEnabled(false);
                        SetbuttonRS232SettingsEnabled(true);
                        m_rs232DynaRock.Disconnect();
                        toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                        SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                        // The group list is cleared so that no stale names can be selected for
                        // upload after reconnecting.
                        ClearlistBox_Dr2GroupnamesItems();
                    }
                }
                else // try to connect
                {
                    // The port list is read again on each connect click, so adapters plugged in
                    // since the last attempt are included.
                    ports = SerialPort.GetPortNames();
                    // Starts at -1 because TryNextDynarockPort increments before indexing. Its
                    // first fallback is therefore ports[0].
                    activePortIdx = -1;
                    // The first attempt uses the port already in RS232Parameterset, not an entry
                    // of the list.
                    ConnectToDynaRock();   // first try
                }
            }
            catch (UnauthorizedAccessException)
            {
                // An UnauthorizedAccessException, for example a port held by another program,
                // resets the controls to the disconnected look without a message.
                SetbuttonUploadSeriesEnabled(false);
                SetbuttonRS232SettingsEnabled(true);
                toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                ClearlistBox_Dr2GroupnamesItems();
            }
            catch (Exception excp)
            {
                // The dialog title follows whether the port is open at the time of the error, so
                // it shows either the disconnect or the connect caption.
                string title = "";
                if (m_rs232DynaRock.IsOpen)
                {
                    title = ResourceWrapper.Instance.GetResourceString("Disconnect_RS232");
                }
                else
                {
                    title = ResourceWrapper.Instance.GetResourceString("Connect_RS232");
                }
                MessageBox.Show(excp.Message,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// connect to dynaROCK using default setting where possible
        /// </summary>
        private void ConnectToDynaRock()
        {
            try
            {
                // The wait form of an earlier search is only hidden, so it is released here.
                if (waitForm != null)
                {
                    // The wait form of an earlier search is disposed before a new one is created.
                    // HideWaitForm only hides it, so the old instance would otherwise stay alive.
                    waitForm.Dispose();
                }
                waitForm = new FormWaitForDynarockSearch();
                // The progress range is 0 to the number of ports. The attempt on the configured
                // port shows 0, and the fallback on ports[i] shows i. With 3 ports the bar runs
                // 0..3 and fills only to 2 at the last port.
                waitForm.SetMinMaxOfProgressbar(0, ports.Count()); // first step is 0
                // Centers the wait form over the main window: X = form left + (form width - wait
                // width) / 2, and the same for Y.
                waitForm.Location = new Point(this.Location.X + (this.Width - waitForm.Width) / 2, this.Location.Y + (this.Height - waitForm.Height) / 2);
                // The form is shown modeless, so the UI thread stays free to process the replies
                // that drive the search.
                waitForm.Show();

                // Connect here opens the port named in RS232Parameterset, which may have come from
                // the settings dialog or an earlier search.
                VALDELIO_EnumRS232Error err = m_rs232DynaRock.Connect();
                // Both the error code and IsOpen must agree before REMOTE ON is sent. Anything
                // else falls through to the port list.
                if ((err == VALDELIO_EnumRS232Error.ERR_SUCCESS) && m_rs232DynaRock.IsOpen)
                {
                    // The result arrives in HandleRemoteOnEvent. A successful open therefore does
                    // not yet mean the device was found.
                    m_dr2Remote.SetRemoteMode();                           // turn on remote and wait for callback
                }
                else
                {
                    // If the configured port cannot be opened, the search continues with the first
                    // entry of the port list.
                    TryNextDynarockPort();
                }
            }
            catch (Exception)
            {
                // An exception while creating the wait form or opening the port also moves on to
                // the port list rather than aborting.
                TryNextDynarockPort();
            }
        }

        /// <summary>
        /// try to connect dynaROCK using next serial port
        /// </summary>
        private void TryNextDynarockPort()
        {
            // The loop only moves forward through the ports. activePortIdx keeps its value between
            // calls, so each call resumes after the port tried last.
            VALDELIO_EnumRS232Error err = VALDELIO_EnumRS232Error.ERR_SUCCESS;
            try
            {
                // Closes the port of the failed attempt, so the next port can be opened on the
                // same object.
                err = m_rs232DynaRock.Disconnect();
            }
            catch (Exception)
            {
                // ignore error
            }

            // The loop runs until one port opens or the list is exhausted. A port that opens but
            // then answers REMOTE ON with an error re-enters this method through
            // HandleRemoteOnEvent. Example with ports COM1 and COM3: index 0 tries COM1, then
            // index 1 tries COM3, and index 2 equals the count, which ends the search with a
            // message.
            bool again = true;
            do  // try all available ports
            {
                // The index is incremented before the bounds check, so a call made after the last
                // port has failed lands in the else branch.
                activePortIdx++; // select next port
                if (activePortIdx < ports.Count()) // not the last one
                {
                    // Uses the port index as the progress value, matching the 0..ports.Count range
                    // set in ConnectToDynaRock.
                    waitForm.SetValueOfProgressbar(activePortIdx); // progress
                    activePortName = ports[activePortIdx];   // next possible port
                    // The port name is written into the shared parameter set, so a port that
                    // answers stays configured for later connects.
                    m_rs232DynaRock.RS232Parameterset.PortName = activePortName;
                    try
                    {
                        // An exception from Connect is ignored here. The loop then moves on unless
                        // the port reports as open.
                        err = m_rs232DynaRock.Connect();
                    }
                    catch (Exception)
                    {
                        // ignore error
                    }
                    // Opening the port only proves the port exists. The device check is the REMOTE
                    // ON reply handled in HandleRemoteOnEvent.
                    if ((err == VALDELIO_EnumRS232Error.ERR_SUCCESS) && m_rs232DynaRock.IsOpen)
                    {
	                    try
	                    {
                            // If sending REMOTE ON throws, the search stops here with the port
                            // open. No reply will then continue it.
                            m_dr2Remote.SetRemoteMode();                           // turn on remote and wait for callback
	                    }
	                    catch (Exception)
	                    {
                            // Ignore Error
	                    }

                        // The loop ends with the port open. The decision on this port is left to
                        // HandleRemoteOnEvent.
                        again = false;  // possibly found dynaROCK
                        break;  // end while loop
                    }
                }
                else
                {
                    // No ports remain. The wait form is hidden before the message box so the box
                    // is not covered.
                    again = false;
                    HideWaitForm();
                    // This message appears when no port both opened and answered REMOTE ON,
                    // including when no serial ports exist at all.
                    MessageBox.Show(ResourceWrapper.Instance.GetResourceString("RES_NO_ANSWER_REMOTE_ON"),
                        ResourceWrapper.Instance.GetResourceString("Connect_RS232"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            while (again == true);

            
        }

        /// <summary>
        /// Edits the serial settings through a copy. Cancelling the dialog leaves both
        /// RS232Parameterset and the saved settings untouched.
        /// </summary>
        private void buttonRS232Settings_Click(object sender, EventArgs e)
        {
            // The dialog works on this separate RS232Param, so its edits reach the live port
            // parameters only after OK.
            RS232Param param = new RS232Param();
            param.PortName = m_rs232DynaRock.RS232Parameterset.PortName;
            param.Baudrate = m_rs232DynaRock.RS232Parameterset.Baudrate;
            param.DataBits = m_rs232DynaRock.RS232Parameterset.DataBits;
            param.Handshake = m_rs232DynaRock.RS232Parameterset.Handshake;
            param.Parity = m_rs232DynaRock.RS232Parameterset.Parity;
            param.StopBits = m_rs232DynaRock.RS232Parameterset.StopBits;

            DlgSetRS232Param set_RS232_param = new DlgSetRS232Param(param);
            DialogResult dlg_result = set_RS232_param.ShowDialog(this);
            // The new values are not applied to an open port here. They take effect on the next
            // Connect, and the settings button is disabled while connected.
            if (dlg_result == DialogResult.OK)
            {
                // GetParameter fills the same param object that was passed to the dialog, and the
                // values are then copied field by field.
                set_RS232_param.GetParameter(param);
                m_rs232DynaRock.RS232Parameterset.PortName = param.PortName;
                m_rs232DynaRock.RS232Parameterset.Baudrate = param.Baudrate;
                m_rs232DynaRock.RS232Parameterset.DataBits = param.DataBits;
                m_rs232DynaRock.RS232Parameterset.Parity = param.Parity;
                m_rs232DynaRock.RS232Parameterset.StopBits = param.StopBits;
                m_rs232DynaRock.RS232Parameterset.Handshake = param.Handshake;

                // Each field is stored in the application settings. Baudrate is cast to int for
                // its setting.
                Properties.Settings.Default.Dr2ComPort   = param.PortName;
                Properties.Settings.Default.Dr2Baudrate   = (int)param.Baudrate;
                Properties.Settings.Default.Dr2DataBits   = param.DataBits;
                Properties.Settings.Default.Dr2StopBits   = param.StopBits;
                Properties.Settings.Default.Dr2Parity     = param.Parity;
                Properties.Settings.Default.DR2Handshake  = param.Handshake;
                // Save writes the settings to the user's configuration, so the values outlive the
                // session.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Eventhandler to receive dynaROCK responses of command "REMOTE ON"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleRemoteOnEvent(Object sender, dr2EventArgs e)
        {
            try
            {
                // ERR_OK means the device accepted remote mode. The chain continues with reading
                // the group names while the wait form stays visible.
                if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    // success: dynaROCK reacts on REMOTE ON -- read all groups
                    toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Connected");
                    SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Disconnect_RS232"));
                    // The serial settings are locked while connected because changes would not
                    // apply to the open port.
                    SetbuttonRS232SettingsEnabled(false);
                    // The wait form's caption shows which step of the connect chain is running.
                    waitForm.SetLabelText(ResourceWrapper.Instance.GetResourceString("ReadAllGroupNames"));

                    try
                    {
                        // Stores the port that answered in the settings before the group names are
                        // read.
                        Properties.Settings.Default.Dr2ComPort= m_rs232DynaRock.RS232Parameterset.PortName;
                        Properties.Settings.Default.Save();

                        // The reply arrives in HandleAllGroupNameEvent. The names themselves come
                        // through HandleAddGroupNameEvent.
                        m_dr2Remote.ReadAllGroupNames();
                    }
                    catch (Exception excp)
                    {
                        // If the read request fails, the wait form is hidden and the port stays
                        // open in remote mode.
                        HideWaitForm();
                        MessageBox.Show(excp.Message,
                            ResourceWrapper.Instance.GetResourceString("ReadAllGroupNames"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // ERR_REMOTE_DISABLED ends the search at this port. The device answered but
                    // refuses remote control, so trying other ports would not help.
                    if ((e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_REMOTE_DISABLED))
                    {
                        // The port is closed before the message, so the connect button still
                        // offers Connect afterwards.
                        m_rs232DynaRock.Disconnect();                   // close serial port
                        MessageBox.Show(ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_REMOTE_DISABLED"),
                            ResourceWrapper.Instance.GetResourceString("Connect_RS232"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        HideWaitForm();
                    }
                    else
                    {
                        // check next serial port
                        TryNextDynarockPort();
                    }
                }
            }
            catch (Exception excp)
            {
                // An exception anywhere in the handler is reported under the connect caption, and
                // the search does not continue.
                MessageBox.Show(excp.Message,
                    ResourceWrapper.Instance.GetResourceString("Connect_RS232"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reply to REMOTE OFF, sent either by the connect button or by the first FormClosing pass.
        /// Every path that has shouldCloseForm set starts CloseFormTimer, so the window closes
        /// whether the reply succeeds, fails or the disconnect throws.
        /// </summary>
        private void HandleRemoteOffEvent(Object sender, dr2EventArgs e)
        {
            // dynaROCK has acknoledged setting of remote mode

            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {
                try
                {
                    // Resets the controls to the disconnected look before the port is closed, the
                    // same as a disconnect without remote mode.
                    SetbuttonUploadSeriesEnabled(false);
                    SetbuttonRS232SettingsEnabled(true);
                    // After this Disconnect, IsOpen is false, which lets the second FormClosing
                    // pass through.
                    m_rs232DynaRock.Disconnect();	// close Port!!
                    toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                    SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                    ClearlistBox_Dr2GroupnamesItems();
	                // When the user only disconnected, shouldCloseForm is false and the form stays
	                // open.
	                if(shouldCloseForm)
	                {
		                // The interval is 100 ms and AutoReset is false, so Elapsed is raised
		                // once. SynchronizingObject set to the form makes the timer raise Elapsed
		                // on the form's thread, where Close may be called.
		                CloseFormTimer.Interval = 100;
		                CloseFormTimer.AutoReset = false;
		                CloseFormTimer.SynchronizingObject = this;
		                CloseFormTimer.Elapsed += new System.Timers.ElapsedEventHandler(CloseFormTimer_Elapsed);
		                // Close is not called inside this handler. The timer runs it after the
		                // handler has returned.
		                CloseFormTimer.Start();
	                }
                }
                catch (Exception exc)
                {
                    if(shouldCloseForm)
                    {
                        // The port may still be open at this point. Clearing Dr2IsInRemoteMode
                        // makes the FormClosing condition false on the second pass, so the close
                        // is not cancelled again.
                        m_dr2Remote.Dr2IsInRemoteMode = false;
                        CloseFormTimer.Interval = 100;
                        CloseFormTimer.AutoReset = false;
                        CloseFormTimer.SynchronizingObject = this;
                        CloseFormTimer.Elapsed += new System.Timers.ElapsedEventHandler(CloseFormTimer_Elapsed);
                        CloseFormTimer.Start();
                    }
                    else
                    {

                 		// The disconnect failed outside a close. The error is shown, and the
                 		// controls keep the disconnected look set above.
                 		MessageBox.Show(exc.Message,
             		        ResourceWrapper.Instance.GetResourceString("Disconnect_RS232"),
    		        		MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                if(shouldCloseForm)
                {
                    // The device refused REMOTE OFF, but the user is closing. Remote mode is
                    // marked off locally so the window can still close.
                    m_dr2Remote.Dr2IsInRemoteMode = false;
                    CloseFormTimer.Interval = 100;
                    CloseFormTimer.AutoReset = false;
                    CloseFormTimer.SynchronizingObject = this;
                    CloseFormTimer.Elapsed += new System.Timers.ElapsedEventHandler(CloseFormTimer_Elapsed);
                    CloseFormTimer.Start();
                    // Returns so that no error box appears while the window is closing.
                    return;
                }

                // When only disconnecting, a refused REMOTE OFF leaves the port open and the form
                // connected. The text the device supplied is shown.
                MessageBox.Show(e.dr2ErrText,
                    ResourceWrapper.Instance.GetResourceString("RES_DR2_REMOTE_OFF"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
	    void CloseFormTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
        { 
            // Second FormClosing pass. It runs on the form's thread because CloseFormTimer has the
            // form as its SynchronizingObject.
            this.Close();
        }
        /// <summary>
        /// respond on ReadAllGroupNames event. dynaROCK sends all available group numbers and group names 
        /// and we store them in list memory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleAllGroupNameEvent(Object sender, dr2EventArgs e)
        {

            // The list box is filled per name by HandleAddGroupNameEvent. This handler only
            // decides whether upload is possible and starts the parameter read.
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {
                try
                {
                    // With zero groups, the upload button stays in its current state, which is
                    // disabled after any disconnect.
                    if (m_dr2Remote.Dr2GroupNames.Count > 0)
                    {
                        SetbuttonUploadSeriesEnabled(true);
                    }

                    waitForm.SetLabelText(ResourceWrapper.Instance.GetResourceString("ReadMeasurementParameter"));
                    // The next step in the connect chain. Its reply in HandleParamReadSuccess
                    // hides the wait form.
                    m_dr2Remote.ReadActiveMParams();
                }
                catch(Exception excp)
                {
                    // If the parameter read cannot be sent, the chain stops here, and the start
                    // button stays in its current state.
                    HideWaitForm();
                    MessageBox.Show(excp.Message,
                        ResourceWrapper.Instance.GetResourceString("ReadMeasurementParameter"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else
            {
                // A failed group read ends the connect chain. The port stays open and remote mode
                // stays on.
                HideWaitForm();
                MessageBox.Show(e.dr2ErrText,
                    ResourceWrapper.Instance.GetResourceString("RES_DR2_ALL_GROUP_NAME"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds one list entry per event. The text travels in the dr2ErrText field of the event
        /// arguments.
        /// </summary>
        private void HandleAddGroupNameEvent(Object sender, dr2EventArgs e)
        {
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {
                // The index of an entry in the list box becomes the group index passed to
                // ReadGroup, so names must be added in the device's order.
                AddlistBox_Dr2GroupnamesItem(e.dr2ErrText);
            }
        }

        /// <summary>
        /// the group download has ended - shows its result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGroupLoadedSuccess(Object sender, dr2EventArgs e)
        {
            // Re-enables the connect button, which buttonUploadSeries_Click disabled for the
            // transfer. This happens on success and on failure.
            buttonConnectToDynarock_SetEnabled(true);
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {

				// On success, dr2ErrText holds the result message, which is shown as information.
				MessageBox.Show(e.dr2ErrText,
						ResourceWrapper.Instance.GetResourceString("LoadGroup"),
						MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else
            	MessageBox.Show(e.dr2ErrText,
						ResourceWrapper.Instance.GetResourceString("LoadGroup"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
        }



        /// <summary>
        /// param are on the dynaROCK
        /// update list with all measurement parameters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HandleParamReadSuccess(Object sender, dr2EventArgs e)
        {
            // enable start measurement button
            buttonStartMeasurement_SetEnabled(true);
            // This is the last step of the connect chain, so the wait form is hidden on success
            // and on failure.
            HideWaitForm();
            // On an error, the list keeps the values it held before.
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {

                // The indices match the row order set up in the constructor. Changing one order
                // without the other puts values under the wrong labels.
                ListviewMeasurementParam_SetSubItemText(0, m_dr2Remote.MParam_Probetype);
                ListviewMeasurementParam_SetSubItemText(1, m_dr2Remote.MParam_Material);
                ListviewMeasurementParam_SetSubItemText(2, m_dr2Remote.MParam_Scale);
                // A degree sign is appended for display only. The saved file writes the direction
                // without it.
                ListviewMeasurementParam_SetSubItemText(3, m_dr2Remote.MParam_Direction + "°");
                ListviewMeasurementParam_SetSubItemText(4, m_dr2Remote.MParam_LowerLimit);
                ListviewMeasurementParam_SetSubItemText(5, m_dr2Remote.MParam_UpperLimit);

                // Re-sizes the columns so that longer values are not cut off.
                ListviewMeasurementParam_AutosizeColumns();
            }
            else
            {

                MessageBox.Show(e.dr2ErrText,
                    ResourceWrapper.Instance.GetResourceString("ReadMeasurementParameter"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Upload Dyna Measurement Series Clicked to upload selected Group from Dynarock
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUploadSeries_Click(object sender, EventArgs e)
        {
            // Downloads the selected group into a folder chosen by the user. The reply comes later
            // through HandleGroupLoadedSuccess.
            String path = "";
            // Any failure before ReadGroup is sent leaves the connect button in its current state.
            try
            {
                // Requires a selected group. The listbox allows a single selection, so
                // SelectedIndices[0] is the chosen group.
                if (listBox_Dr2Groupnames.SelectedItems.Count > 0)
                {
                    // Starts the folder dialog in the last used folder when one has been stored.
                    if (Properties.Settings.Default.DefaultPath != null)
                    {
                        folderBrowserDialog1.SelectedPath = Properties.Settings.Default.DefaultPath;
                    }

                    // Cancelling the folder dialog does nothing, and the last folder stays stored.
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        path = folderBrowserDialog1.SelectedPath;
                        // The chosen folder is saved before the transfer starts, so it is kept
                        // even if the transfer fails.
                        Properties.Settings.Default.DefaultPath = path;
                        Properties.Settings.Default.Save();
                        // Disconnecting during a transfer is blocked until
                        // HandleGroupLoadedSuccess enables the button again.
                        buttonConnectToDynarock_SetEnabled(false);
                        // The request is sent with the listbox index of the group and the target
                        // folder.
                        m_dr2Remote.ReadGroup( listBox_Dr2Groupnames.SelectedIndices[0], path);
                    }
                }
                else
                {
                    MessageBox.Show(ResourceWrapper.Instance.GetResourceString("No_Group_Selected"),
                        ResourceWrapper.Instance.GetResourceString("LoadGroup"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (UnauthorizedAccessException excp)
            {
                // An UnauthorizedAccessException is treated as a lost connection: the controls
                // return to the disconnected look, and the connect button is enabled again.
                SetbuttonUploadSeriesEnabled(false);
                SetbuttonRS232SettingsEnabled(true);
                buttonConnectToDynarock_SetEnabled(true);
                toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                ClearlistBox_Dr2GroupnamesItems();

                MessageBox.Show(excp.Message,
                                        ResourceWrapper.Instance.GetResourceString("LoadGroup"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

            }            
            catch (Exception excp)
            {
                // Other errors are shown. The connect button stays disabled if the failure came
                // after it was disabled.
                MessageBox.Show(excp.Message,
                                        ResourceWrapper.Instance.GetResourceString("LoadGroup"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// hide the wait form before issuing a message box
        /// </summary>
        private void HideWaitForm()
        {
            // If waitForm is touched from a thread other than its creator, the call is re-posted
            // to that thread with BeginInvoke, where InvokeRequired is false and the else branch
            // runs. BeginInvoke returns at once, so the hide happens later than the caller's next
            // line.
            if (waitForm.InvokeRequired)
            {
                waitForm.BeginInvoke((MethodInvoker)
                delegate { this.HideWaitForm(); });
            }
            else
            {
                // Hide keeps the instance. ConnectToDynaRock disposes it before creating a new
                // one.
                waitForm.Hide();
            }
        }

        /// <summary>
        /// Clears the list of group numbers and names.
        /// </summary>
        private void ClearlistBox_Dr2GroupnamesItems()
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (listBox_Dr2Groupnames.InvokeRequired)
            {
                // Posts this same method to the list box's thread, where it runs again and takes
                // the clear branch.
                listBox_Dr2Groupnames.BeginInvoke((MethodInvoker)
                delegate { this.ClearlistBox_Dr2GroupnamesItems(); });
            }
            else
            {
                // After clearing, the list box has no selection, so buttonUploadSeries_Click
                // reports no group selected until names are read again.
                listBox_Dr2Groupnames.Items.Clear();
            }
        }

        private void AddlistBox_Dr2GroupnamesItem(string stringItem)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (listBox_Dr2Groupnames.InvokeRequired)
            {
                listBox_Dr2Groupnames.BeginInvoke((MethodInvoker)
                delegate { this.AddlistBox_Dr2GroupnamesItem(stringItem); });
            }
            else
            {
                listBox_Dr2Groupnames.Items.Add(stringItem);
            }
        }

        /// <summary>
        /// Numbers and names of all existing groups on dynaROCK have been retreived.
        /// ListBox is filled with this contents.
        /// </summary>
        private void SetlistBox_Dr2GroupnamesItems(System.Collections.Specialized.StringCollection stringItems)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (listBox_Dr2Groupnames.InvokeRequired)
            {
                // The collection is captured by the delegate and enumerated later on the UI
                // thread, so it must not change in between.
                listBox_Dr2Groupnames.BeginInvoke((MethodInvoker)
                delegate { this.SetlistBox_Dr2GroupnamesItems(stringItems); });
            }
            else
            {
                // Appends to any existing entries. It does not clear first.
                foreach (string item in stringItems)
                {
                    listBox_Dr2Groupnames.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Same pattern as the list box helpers: off the UI thread, the change is queued with
        /// BeginInvoke and applied on the thread that created the button.
        /// </summary>
        public void SetbuttonUploadSeriesEnabled(bool en)
        {
            if (buttonUploadSeries.InvokeRequired)
            {
                buttonUploadSeries.BeginInvoke((MethodInvoker)
                delegate { this.SetbuttonUploadSeriesEnabled(en); });
            }
            else
            {
                buttonUploadSeries.Enabled = en;
            }
        }

        /// <summary>
        /// Used to lock the serial settings while connected and to unlock them after a disconnect.
        /// </summary>
        public void SetbuttonRS232SettingsEnabled(bool en)
        {
            if (buttonRS232Settings.InvokeRequired)
            {
                buttonRS232Settings.BeginInvoke((MethodInvoker)
                delegate { this.SetbuttonRS232SettingsEnabled(en); });
            }
            else
            {
                buttonRS232Settings.Enabled = en;
            }
        }

        /// <summary>
        /// The button text also tells the user what the next click does, Connect or Disconnect,
        /// taken from ResourceWrapper.
        /// </summary>
        public void SetbuttonConnectToDynarockText(string txt)
        {
            if (buttonConnectToDynarock.InvokeRequired)
            {
                buttonConnectToDynarock.BeginInvoke((MethodInvoker)
                delegate { this.SetbuttonConnectToDynarockText(txt); });
            }
            else
            {
                buttonConnectToDynarock.Text = txt;
            }
        }

        /// <summary>
        /// Adds a row whose first column is the label text. Row indices follow the order of calls.
        /// </summary>
        public void ListviewMeasurementParam_AddItem(string text)
        {
            if (listView_Dr2MeasurementParameter.InvokeRequired)
            {
                listView_Dr2MeasurementParameter.BeginInvoke((MethodInvoker)delegate { this.ListviewMeasurementParam_AddItem(text); });
            }
            else
            {
                listView_Dr2MeasurementParameter.Items.Add(text);
            }
        }

        /// <summary>
        /// itemIdx must point to an existing row. In the constructor, both calls run on the UI
        /// thread, so each row exists before its sub-item is added.
        /// </summary>
        public void ListviewMeasurementParam_AddSubItem(int itemIdx, string text)
        {

            if (listView_Dr2MeasurementParameter.InvokeRequired)
            {
                listView_Dr2MeasurementParameter.BeginInvoke((MethodInvoker)delegate { this.ListviewMeasurementParam_AddSubItem(itemIdx, text); });
            }
            else
            {
                listView_Dr2MeasurementParameter.Items[itemIdx].SubItems.Add(text);
            }
            
        }

        /// <summary>
        /// Changes the first column, the label, of an existing row.
        /// </summary>
        public void ListviewMeasurementParam_SetItemText( int itemIdx, string text)
        {
            if (listView_Dr2MeasurementParameter.InvokeRequired)
            {
               listView_Dr2MeasurementParameter.BeginInvoke((MethodInvoker)delegate { this.ListviewMeasurementParam_SetItemText(itemIdx, text); });
            }
            else
            {
               listView_Dr2MeasurementParameter.Items[itemIdx].Text = text;
            }
        }

        /// <summary>
        /// Writes the value column of a row.
        /// </summary>
        public void ListviewMeasurementParam_SetSubItemText( int itemIdx , string text)
        {
            if (listView_Dr2MeasurementParameter.InvokeRequired)
            {
                listView_Dr2MeasurementParameter.BeginInvoke((MethodInvoker)delegate { this.ListviewMeasurementParam_SetSubItemText(itemIdx, text); });
            }
            else
            {
                // SubItems[0] is the row's own first-column text, so index 1 is the second column.
                // It exists because the constructor added one sub-item per row.
                listView_Dr2MeasurementParameter.Items[itemIdx].SubItems[1].Text = text;
            }
        }

        public void ListviewMeasurementParam_AutosizeColumns()
        {
            if (listView_Dr2MeasurementParameter.InvokeRequired)
            {
                listView_Dr2MeasurementParameter.BeginInvoke((MethodInvoker)delegate { this.ListviewMeasurementParam_AutosizeColumns(); });
            }
            else
            {
                // ColumnContent sizes each column to its widest cell.
                listView_Dr2MeasurementParameter.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        public void ToolStripStatusLabel_MeasurementIsOn_SetText(string text)
        {
            // A ToolStripStatusLabel is a ToolStripItem, not a Control, and has no InvokeRequired
            // of its own, so the text is set directly.
            toolStripStatusLabel_MeasurementIsOn.Text = text;
        }

        private void listBox_Dr2Measurements_AddItem(string stringItem)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (listBox_Dr2Measurements.InvokeRequired)
            {
                // Posts this same method to the list box's thread, where it runs again and takes
                // the add branch.
                listBox_Dr2Measurements.BeginInvoke((MethodInvoker)
                delegate { this.listBox_Dr2Measurements_AddItem(stringItem); });
            }
            else
            {
                // Entries keep arrival order, and ActionsOnStopMeasurement writes them in that
                // order.
                listBox_Dr2Measurements.Items.Add(stringItem);
            }
        }

        private void listBox_Dr2Measurements_Clear()
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (listBox_Dr2Measurements.InvokeRequired)
            {
                listBox_Dr2Measurements.BeginInvoke((MethodInvoker)
                delegate { this.listBox_Dr2Measurements_Clear(); });
            }
            else
            {
                // Empties the buffer of values. ActionsOnStopMeasurement calls this after saving
                // or declining.
                listBox_Dr2Measurements.Items.Clear();
            }
        }


        public void buttonStartMeasurement_SetText(string txt)
        {
            if (buttonStartMeasurement.InvokeRequired)
            {
                // Called with the start or stop caption by the measurement handlers, so the button
                // acts as a toggle.
                buttonStartMeasurement.BeginInvoke((MethodInvoker)
                delegate { this.buttonStartMeasurement_SetText(txt); });
            }
            else
            {
                buttonStartMeasurement.Text = txt;
            }
        }

        public void buttonStartMeasurement_SetEnabled(bool en)
        {
            if (buttonStartMeasurement.InvokeRequired )
            {
                // HandleParamReadSuccess enables the button, and the exception paths of
                // buttonStartMeasurement_Click disable it again.
                buttonStartMeasurement.BeginInvoke((MethodInvoker)
                delegate { this.buttonStartMeasurement_SetEnabled(en); });
            }
            else
            {
                buttonStartMeasurement.Enabled = en;
            }
        }

        public void buttonConnectToDynarock_SetEnabled(bool en)
        {
            if (buttonConnectToDynarock.InvokeRequired)
            {
                // Disabled during a group transfer and while a measurement runs. Enabled again by
                // HandleGroupLoadedSuccess and ActionsOnStopMeasurement.
                buttonConnectToDynarock.BeginInvoke((MethodInvoker)
                delegate { this.buttonConnectToDynarock_SetEnabled(en); });
            }
            else
            {
                buttonConnectToDynarock.Enabled = en;
            }
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            // This is a Windows Forms timer with an interval of 500 ms. Stopping it before Close
            // makes each Start produce a single close attempt.
            CloseTimer.Stop();
            this.Close();
        }

        private void buttonStartMeasurement_Click(object sender, EventArgs e)
        {
            try
            {
                // The same button sends start or stop, depending on IsMeasurementOn. The caption
                // is changed only when the device's reply arrives.
                if (m_dr2Remote.IsMeasurementOn == false)
                {
                    m_dr2Remote.StartMeasurement();
                }
                else
                {
                    m_dr2Remote.StopMeasurement();
                }
            }
            catch (UnauthorizedAccessException excp)
            {
                // An UnauthorizedAccessException is treated as a lost connection. The controls
                // return to the disconnected look, and the start button is disabled until
                // parameters are read again after a reconnect.
                SetbuttonUploadSeriesEnabled(false);
                SetbuttonRS232SettingsEnabled(true);
                toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                buttonStartMeasurement_SetEnabled(false);
                ClearlistBox_Dr2GroupnamesItems();

                MessageBox.Show(excp.Message,
                    ResourceWrapper.Instance.GetResourceString("StartMeasurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }  
            catch (IOException excp)
            {
                // An IOException from the port gets the same handling as an access error.
                SetbuttonUploadSeriesEnabled(false);
                SetbuttonRS232SettingsEnabled(true);
                toolStripStatusLbl_connected.Text = ResourceWrapper.Instance.GetResourceString("RS232_Not_Connected");
                SetbuttonConnectToDynarockText(ResourceWrapper.Instance.GetResourceString("Connect_RS232"));
                buttonStartMeasurement_SetEnabled(false);
                ClearlistBox_Dr2GroupnamesItems();

                MessageBox.Show(excp.Message,
                    ResourceWrapper.Instance.GetResourceString("StartMeasurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            } 
            catch (Exception excp)
            {
                // Other errors are only reported, and the controls keep their state.
                MessageBox.Show(excp.Message,
                    ResourceWrapper.Instance.GetResourceString("StartMeasurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Callback method for received dynaROCK StartMeasurement response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMeasurementStarted(Object sender, dr2EventArgs e)
        {
            // Only an accepted start switches the form into measurement mode. On an error, the
            // button keeps its start caption.
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {
                // callback method for received ME,34000...
                m_dr2Remote.dr2MeasurementValueAvailable += HandleMeasurementValueAvailable;

                // From now on the same button sends StopMeasurement, because IsMeasurementOn
                // decides the action in buttonStartMeasurement_Click.
                buttonStartMeasurement_SetText(ResourceWrapper.Instance.GetResourceString("StopMeasurement"));
                SetbuttonUploadSeriesEnabled(false);
                // Upload and connect are locked during the measurement and unlocked again in
                // ActionsOnStopMeasurement.
                buttonConnectToDynarock_SetEnabled(false);
                ToolStripStatusLabel_MeasurementIsOn_SetText(ResourceWrapper.Instance.GetResourceString("MeasurementmodeOn"));
            }
            else
            {
                MessageBox.Show(e.dr2ErrText,
                    ResourceWrapper.Instance.GetResourceString("StartMeasurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        ///  Callback method for received dynaROCK StopMeasurement response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMeasurementStopped(Object sender, dr2EventArgs e)
        {
            if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
            {
                // The interval is 100 ms and AutoReset is false, so ActionsOnStopMeasurement runs
                // once, on the form's thread, after this handler has returned. The save dialogs
                // therefore open outside the event callback.
                SaveMeasurementTimer.Interval = 100;
                SaveMeasurementTimer.AutoReset = false;
                SaveMeasurementTimer.SynchronizingObject = this;
                SaveMeasurementTimer.Elapsed += new System.Timers.ElapsedEventHandler(SaveMeasurementTimer_Elapsed);
                SaveMeasurementTimer.Start();
            }
            else
            {
                // On a refused stop, the form stays in measurement mode, and the value handler
                // stays attached.
                MessageBox.Show(e.dr2ErrText,
                    ResourceWrapper.Instance.GetResourceString("StopMeasurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Callback method to handle incoming measurements
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMeasurementValueAvailable(Object sender, dr2EventArgs e)
        {
            try
            {
                // On ERR_OK, dr2ErrText carries the measured value as text.
                if (e.dr2ErrCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    double measurement_double;
                    // Only text that parses as a double with the current culture is kept. For
                    // example, "45" is added and "abc" is dropped without a message.
                    if (double.TryParse(e.dr2ErrText, out measurement_double))
                    {
                        // The original text is stored, not the parsed number, so the file gets the
                        // value exactly as received.
                        listBox_Dr2Measurements_AddItem(e.dr2ErrText);
                    }
                }
                else
                {
                    // A value event with an error code opens a message box for each such event.
                    MessageBox.Show(e.dr2ErrText,
                        ResourceWrapper.Instance.GetResourceString("Measurement"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch(Exception excp)
            {
                MessageBox.Show(excp.Message,
                    ResourceWrapper.Instance.GetResourceString("Measurement"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// save data after the measurement has stopped depending measurement still are available
        /// </summary>
        private void ActionsOnStopMeasurement()
        {
            // With no values collected, no save prompt appears, and the method goes straight to
            // resetting the controls.
            if (listBox_Dr2Measurements.Items.Count > 0)
            {
                try
                {
                    // Answering No discards the values, because the list is cleared below in any
                    // case.
                    DialogResult res = MessageBox.Show(ResourceWrapper.Instance.GetResourceString("AskSaveMeasurement"),
                        ResourceWrapper.Instance.GetResourceString("StopMeasurement"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        DialogResult resSave = DialogResult.Cancel;
                        try
                        {
                            // DefaultFilenameMs holds a folder, written below with
                            // GetDirectoryName, and is used as the dialog's start folder.
                            if( Properties.Settings.Default.DefaultFilenameMs != null)
                            {
                                saveFileDialogDynarockData.InitialDirectory = Properties.Settings.Default.DefaultFilenameMs;
                            }
                            // If showing the dialog throws, resSave stays Cancel, and nothing is
                            // written.
                            resSave = saveFileDialogDynarockData.ShowDialog();
                        }
                        catch(Exception excp)
                        {
                            MessageBox.Show(excp.Message, ResourceWrapper.Instance.GetResourceString("SaveMeasurement"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // The designer sets the default extension to csv for this dialog, so a
                        // name typed without an extension gets .csv appended.
                        if (resSave == DialogResult.OK)
                        {
                            // save csv formatted data to selected file
                            // The folder is kept, since the next save opens the dialog there.
                            Properties.Settings.Default.DefaultFilenameMs = Path.GetDirectoryName(saveFileDialogDynarockData.FileName);
                            Properties.Settings.Default.Save();
                            // false overwrites an existing file. Encoding.Unicode writes UTF-16
                            // little-endian with a byte order mark.
                            StreamWriter sw = new StreamWriter(saveFileDialogDynarockData.FileName, false, Encoding.Unicode);

                            // write line with total number of measurements
                            sw.Write(listBox_Dr2Measurements.Items.Count);
                            // The file layout is: a line with the number of values, then five
                            // parameter lines in the order probe type, material, upper limit,
                            // lower limit, scale (upper before lower, unlike the list view), then
                            // one line per value. With 3 values, the file has 1 + 5 + 3 = 9 lines.
                            sw.Write("\r\n");

                            // write line with measurement parameters
                            sw.Write(m_dr2Remote.MParam_Probetype);
                            sw.Write("\r\n");
                            sw.Write(m_dr2Remote.MParam_Material);
                            sw.Write("\r\n");
                            // Upper limit is written before lower limit. A reader of the file must
                            // use this order.
                            sw.Write(m_dr2Remote.MParam_UpperLimit);
                            sw.Write("\r\n");
                            sw.Write(m_dr2Remote.MParam_LowerLimit);
                            sw.Write("\r\n");
                            sw.Write(m_dr2Remote.MParam_Scale);
                            sw.Write("\r\n");

                            // write each measurement
                            for (int i = 0; i < listBox_Dr2Measurements.Items.Count; i++)
                            {
                                // measurement value
                                sw.Write(listBox_Dr2Measurements.Items[i]);
                                // Fields are separated by semicolons. Each row is:
                                // value;direction;day;month;year;hour;minute, with the direction
                                // written without the degree sign.
                                sw.Write(";");
                                // measurement direction
                                sw.Write(m_dr2Remote.MParam_Direction);
                                sw.Write(";");
                                // current date
                                DateTime now = DateTime.Now;
                                // DateTime.Now is read anew for each row, so the timestamp is the
                                // time of saving, not the time the value arrived. Numbers are not
                                // zero-padded, so minute 5 is written as 5, and no seconds are
                                // written.
                                sw.Write(now.Day);
                                sw.Write(";");
                                sw.Write(now.Month);
                                sw.Write(";");
                                sw.Write(now.Year);
                                sw.Write(";");
                                // current system time
                                sw.Write(now.Hour);
                                sw.Write(";");
                                // The minute is the last field, so the row ends without a trailing
                                // semicolon.
                                sw.Write(now.Minute);
                                // newline
                                sw.Write("\r\n");
                            }

                            // Close flushes the buffered text to disk. Until this call, the file
                            // may be incomplete.
                            sw.Close();
                        }
                    }
                }
                catch (Exception excp)
                {
                    // A failure while asking, choosing or writing is reported, and the reset below
                    // still runs.
                    MessageBox.Show(excp.Message, ResourceWrapper.Instance.GetResourceString("SaveGroup"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // The list is cleared whether or not the values were saved, so the next measurement
            // starts with an empty buffer.
            listBox_Dr2Measurements_Clear();

            // Pairs with the subscription in HandleMeasurementStarted, so each started measurement
            // has one value handler attached.
            m_dr2Remote.dr2MeasurementValueAvailable -= HandleMeasurementValueAvailable;

            buttonStartMeasurement_SetText(ResourceWrapper.Instance.GetResourceString("StartMeasurement"));
            // Upload and connect are enabled again after being locked in HandleMeasurementStarted.
            SetbuttonUploadSeriesEnabled(true);
            buttonConnectToDynarock_SetEnabled(true);
            ToolStripStatusLabel_MeasurementIsOn_SetText(ResourceWrapper.Instance.GetResourceString("MeasurementmodeOff"));
        }

        private void SaveMeasurementTimer_Elapsed(object sender, EventArgs e)
        {
            // With AutoReset false, the timer has already stopped, so this Stop has no further
            // effect.
            SaveMeasurementTimer.Stop();
            // Runs on the form's thread because the timer's SynchronizingObject is the form, so
            // the dialogs and list updates happen on the UI thread.
            ActionsOnStopMeasurement();
        }
    }
}
