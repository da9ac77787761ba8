/*
 * Drives a remote device over an RS232 link with a text command-and-answer protocol. Each public
 * command method sets m_Dr2RemoteMode to the reply it expects, sends one command string and starts
 * a one-shot answer timer. HandleAnswerAvailableEvent receives every reply the port reports,
 * classifies it with AnalyseAnswer and, depending on the pending mode, updates state, raises an
 * event or sends the next command itself. That is how the multi-step reads run: group names, six
 * measurement parameters, and a group's header and data written to a CSV file. If no reply arrives
 * in time, dr2AnswerTimeoutTimer_Elapsed returns the mode to idle and raises the pending
 * operation's event with ERR_TIMEOUT_DR2ANSWER. One mode field and one timer are shared, so a new
 * command replaces whatever reply was pending.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using dynaROCK_MiniRemote.RS232;


namespace dynaROCK_MiniRemote
{
    /// <summary>
    /// Holds the protocol state for one port: the awaited reply, remote and measurement flags, the
    /// received group names and parameters, and the target file of a group read.
    /// </summary>
    class dr2Remote
    {
		/// <summary>
		/// Every command goes out through this port's SendString. Its evRS232_AnswerAvailable event
		/// is what feeds HandleAnswerAvailableEvent.
		/// </summary>
		private VALDELIO_RS232 m_RemotePort;
        /// <summary>
        /// Names the reply currently awaited. Command methods set it just before sending, and both
        /// the answer handler and the timeout handler branch on it. While it is AnswerPendingIdle,
        /// an incoming answer matches no branch in HandleAnswerAvailableEvent and is dropped.
        /// </summary>
        private VALDELIO_EnumDr2RemoteMode m_Dr2RemoteMode;

        /// <summary>
        /// Raw text of the latest answer, copied from the port at the start of
        /// HandleAnswerAvailableEvent; AnalyseAnswer classifies this field.
        /// </summary>
        private string m_Dr2Answer;
        /// <summary>
        /// Becomes true only on an OK reply to REMOTE=1. It is cleared by an OK reply to REMOTE=0,
        /// by a REMOTE=0 timeout, by a port error or by the public setter.
        /// </summary>
        private bool m_Dr2IsInRemoteMode;
		/// <summary>
		/// Group names in the order the device sent them, and the list ReadGroup indexes into.
		/// </summary>
		private StringCollection m_Dr2GroupNames;

        /// <summary>
        /// These six fields are filled by AnalyseMParam during a ReadActiveMParams cycle and are
        /// empty strings before the first cycle. Probe type, material and direction are stored as
        /// display names, the other three as received.
        /// </summary>
        private string m_MParam_Probetype;
        private string m_MParam_Material;
        private string m_MParam_Scale;
        private string m_MParam_UpperLimit;
        private string m_MParam_LowerLimit;
        private string m_MParam_Direction;

        /// <summary>
        /// Number of the parameter request now pending, 0 to 5. It is sent after
        /// GET_MEASUREMENT_PARAMETER= and selects which field AnalyseMParam fills; it holds -1
        /// until the first read.
        /// </summary>
        private int actParamIdx = -1;
        /// <summary>
        /// ReadActiveMParams resets this to ERR_OK, AnalyseMParam overwrites it on an OK or error
        /// reply, and dr2ReadMParamReady reports it when the cycle ends.
        /// </summary>
        private VALDELIO_EnumDr2Err m_MParamErrCode;
        /// <summary>
        /// Header fields of the group being read, parsed by AnalyseSeriesHeader and then written to
        /// the group file.
        /// </summary>
        private GroupHeader m_GroupHeader;
        /// <summary>
        /// ReadGroup sets these two fields. AnalyseSeriesHeader (overwrite) and AnalyseSeriesData
        /// (append) use them to reach the same file across several answers.
        /// </summary>
        private string m_FilePath;
        private string m_FileName;
        /// <summary>
        /// Each dr2Remote instance has its own answer timer, whose Elapsed handler the constructor
        /// adds.
        /// </summary>
        private System.Timers.Timer dr2AnswerTimeoutTimer = new System.Timers.Timer();

        /// <summary>
        /// Becomes true only on an OK reply to SINGLE=0, and is cleared by an OK reply to
        /// STOP_SINGLE, a timeout of either command or a port error. StartMeasurement sends only
        /// while it is false, and StopMeasurement only while it is true.
        /// </summary>
        private bool m_IsMeasurementOn = false;

        #region remotePort
        public VALDELIO_RS232 RemotePort
        {
            get
            {
                return m_RemotePort;
            }
            set
            {
                // The subscription moves from the old port to the new one, so each answer is
                // handled once, also when the same port is assigned again.
                m_RemotePort.evRS232_AnswerAvailable -= new EventHandler(HandleAnswerAvailableEvent);
                m_RemotePort = value;
                m_RemotePort.evRS232_AnswerAvailable += new EventHandler(HandleAnswerAvailableEvent);
            }
        }
        /// <summary>
        /// Passes the port's AnswerAvailable through; this class stores no value for it.
        /// </summary>
        public bool IsAnswerAvailable
        {
            get
            {
                return m_RemotePort.AnswerAvailable;
            }
            set
            {
            }
        }

        #endregion

        #region dr2IsInRemoteMode
        /// <summary>
        /// The setter changes only the local flag and sends nothing to the device.
        /// </summary>
        public bool Dr2IsInRemoteMode
        {
            get { return m_Dr2IsInRemoteMode; }
            set { m_Dr2IsInRemoteMode = value; }
        }
        #endregion

        #region dr2GroupNames
        /// <summary>
        /// Returns the collection itself rather than a copy, so a caller that changes it changes
        /// the list that ReadGroup's index refers to.
        /// </summary>
        public System.Collections.Specialized.StringCollection Dr2GroupNames
		{
			get { return m_Dr2GroupNames; }
			set { }
		}

        #endregion

        #region measurementParameters
        /// <summary>
        /// Each of these getters returns what the latest ReadActiveMParams cycle stored. A request
        /// answered by an OK or error reply leaves its field at the earlier value.
        /// </summary>
        public string MParam_Probetype
        {
            get { return m_MParam_Probetype; }
            set { }
        }
        public string MParam_Material
        {
            get { return m_MParam_Material; }
            set { }
        }
        public string MParam_Scale
        {
            get { return m_MParam_Scale; }
            set { }
        }
        public string MParam_UpperLimit
        {
            get { return m_MParam_UpperLimit; }
            set { }
        }
        public string MParam_LowerLimit
        {
            get { return m_MParam_LowerLimit; }
            set { }
        }
        public string MParam_Direction
        {
            get { return m_MParam_Direction; }
            set { }
        }
        #endregion

        #region IsMeasurementOn
        public bool IsMeasurementOn
        {
            get { return m_IsMeasurementOn; }
            set { }
        }
        #endregion

        #region events

        /// <summary>
        /// Each event carries a dr2EventArgs with a code and a resource text. An operation's event
        /// fires on its answer or, with ERR_TIMEOUT_DR2ANSWER, from the timer's Elapsed handler,
        /// which System.Timers.Timer runs on a thread-pool thread here because no
        /// SynchronizingObject is set. dr2AddGroupName fires once per name, and
        /// dr2MeasurementValueAvailable once per answer while measuring.
        /// </summary>
        public event dr2EventHandler dr2RemoteOn;
        public event dr2EventHandler dr2RemoteOff;
        public event dr2EventHandler dr2AllGroupName;
        public event dr2EventHandler dr2AddGroupName;
        public event dr2EventHandler dr2GroupTransferOk;
        public event dr2EventHandler dr2ReadMParamReady;
        public event dr2EventHandler dr2MeasurementStarted;
        public event dr2EventHandler dr2MeasurementStopped;
        public event dr2EventHandler dr2MeasurementValueAvailable;

        #endregion

        #region delegates
        public delegate void dr2EventHandler(object sender, dr2EventArgs dr2e);

        #endregion

        #region publicMethodes

        /// <summary>
        ///  creates the remote object that uses the given RS232 port for communication.
        /// </summary>
        public dr2Remote(VALDELIO_RS232 port)
		{
			actParamIdx = -1;
			// Empty strings mean the parameter getters return "" rather than null before the first
			// parameter read.
			m_MParam_Probetype = "";
			m_MParam_Material = "";
			m_MParam_Scale = "";
			m_MParam_UpperLimit = "";
			m_MParam_LowerLimit = "";
			m_MParam_Direction = "";

			// Subscribing here means every answer the port reports, from construction on, passes
			// through HandleAnswerAvailableEvent.
			m_RemotePort = port;
			m_RemotePort.evRS232_AnswerAvailable += new EventHandler(HandleAnswerAvailableEvent);

			m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
			m_Dr2IsInRemoteMode = false;
			m_Dr2GroupNames = new System.Collections.Specialized.StringCollection();
			// The Elapsed handler is attached only once; SendStringAndStartTimer just sets the
			// interval and restarts the same timer.
			dr2AnswerTimeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(dr2AnswerTimeoutTimer_Elapsed);
		}

		/// <summary>
		/// sets dyanROCK II in remote mode
		/// </summary>
		public void SetRemoteMode()
		{
            // On a closed port nothing is sent, the mode is unchanged and no event fires.
            if (m_RemotePort.IsOpen)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOn;

                // This command waits 4000 ms for its reply, while the other commands use the
                // default of 2000 ms.
                SendStringAndStartTimer("REMOTE=1", timeout: 4000);
            }
		}

        /// <summary>
        /// Runs when a command's reply did not arrive within its interval. It ends the pending
        /// operation by returning to idle and raising that operation's event with the timeout code,
        /// so subscribers see exactly one completion either way.
        /// </summary>
        private void dr2AnswerTimeoutTimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            dr2AnswerTimeoutTimer.Stop();
            VALDELIO_EnumDr2Err errCode = VALDELIO_EnumDr2Err.ERR_TIMEOUT_DR2ANSWER;
            dr2EventArgs args = new dr2EventArgs(dr2ErrCode: errCode, dr2ErrText: GetErrText(errCode));

            // Idle and AnswerPendingMeasurementValues have no branch here, so a timeout in either
            // of those modes raises nothing.
            if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOn)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                if (dr2RemoteOn != null)
                {
                    dr2RemoteOn(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOff)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                // An unanswered REMOTE=0 clears the remote flag, whereas an unanswered REMOTE=1
                // leaves the flag as it was.
                m_Dr2IsInRemoteMode = false;
                if (dr2RemoteOff != null)
                {
                    dr2RemoteOff(this, args);
                }

            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingAllGroupName)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                if (dr2AllGroupName != null)
                {
                    dr2AllGroupName(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingReadMParam)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                if (dr2ReadMParamReady != null)
                {
                    dr2ReadMParamReady(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupHeader)
            {
                // Both phases of a group transfer report a timeout through dr2GroupTransferOk, so
                // subscribers must check the code rather than rely on the event name. The file
                // keeps whatever was already written.
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle; //does abort
                if (dr2GroupTransferOk != null)
                {
                    dr2GroupTransferOk(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupNext)
            {
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle; //does abort
                if (dr2GroupTransferOk != null)
                {
                    dr2GroupTransferOk(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingStartMeasurement)
            {
                // A SINGLE=0 without a reply leaves the measurement flagged as off, so
                // StartMeasurement can be called again.
                m_IsMeasurementOn = false;
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

                if (dr2MeasurementStarted != null)
                {
                    dr2MeasurementStarted(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingStopMeasurement)
            {
                m_IsMeasurementOn = false;
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

                if (dr2MeasurementStopped != null)
                {
                    dr2MeasurementStopped(this, args);
                }
            }
        }
        /// <summary>
		/// puts dr2ROCK II into local mode
        /// </summary>
        public void UnsetRemoteMode() //throw (System.IO.IOException,System.UnauthorizedAccessException) 
        {
            try
            {
                // On a closed port nothing is sent and no dr2RemoteOff event fires.
                if (m_RemotePort.IsOpen)
                {
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOff;

                    SendStringAndStartTimer("REMOTE=0");

                }
            }
            catch (System.IO.IOException)
            {
                // Port errors reset the remote, measurement and mode state and are rethrown, so
                // the caller still sees the exception.
                ActionOnHDWPortError();
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                ActionOnHDWPortError();
                throw;
            }

        }

        /// <summary>
        /// reads all group names
        /// dr2Remote.dr2AllGroupNames event is risen, when all group names are sent from dynaROCK II
        /// </summary>
        public void ReadAllGroupNames() //throw (System.IO.IOException,System.UnauthorizedAccessException) 
        {
            try
            {
                if (m_RemotePort.IsOpen)
                {
                    // The mode is set before the send so that the device's first reply is routed
                    // to AnalyseAllGroupName.
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingAllGroupName;
                    // If the transfer times out or hits an error reply part way, the list holds
                    // only the names received so far.
                    m_Dr2GroupNames.Clear();

                    //send command to dr2
                    SendStringAndStartTimer("ALL_GROUPNAMES_START");
                }
            }
            catch (System.IO.IOException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (Exception)
            {
                // Any other failure stops the timer and returns to idle, so a stale mode does not
                // capture later answers; the exception is then rethrown.
                dr2AnswerTimeoutTimer.Stop();
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                throw;
            }
        }

        /// <summary>
        /// sends a measurement parameter request to dynaROCK II. Sends packed measurement parameter after the answer is available. 
        /// Event dr2ReadMParamReady is risen, when all measurement parameters are sent from dynaROCK II
        /// </summary>
        public void ReadActiveMParams() //throw (System.IO.IOException,System.UnauthorizedAccessException, Exception ) 
        {

            try
            {
                if (m_RemotePort.IsOpen)
                {
                    // Resetting the index and code before the first request makes every cycle
                    // start with the probe type and report only this cycle's replies.
                    actParamIdx = 0;
                    m_MParamErrCode = VALDELIO_EnumDr2Err.ERR_OK;
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingReadMParam;

                    //send command to dr2
                    SendStringAndStartTimer("GET_MEASUREMENT_PARAMETER=0");
                }
            }
            catch (System.IO.IOException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (Exception)
            {
                dr2AnswerTimeoutTimer.Stop();
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                throw;
            }
        }


        /// <summary>
        /// Is called, when new data from dynaROCK II is available. 
        /// This function handles all incoming data from dynaROCK II that is received via RS232 port.
        /// This function is not intended to be called by users! 
        /// </summary>
        private void HandleAnswerAvailableEvent(Object Sender, EventArgs e)
        {
            //get answer from dr2
            dr2AnswerTimeoutTimer.Stop();

            // The timer was stopped above for any reply whatever its content. From here the
            // operation either finishes, or a follow-up command restarts the timer.
            m_Dr2Answer = m_RemotePort.LastAnswerReceived;
            // An answer starting with "OK" gives ERR_OK, "err=n" gives the mapped code, and
            // anything else gives ERR_UNKNOWN_DR2ANSWERCODE, which the branches below treat as
            // payload data.
            VALDELIO_EnumDr2Err errCode = AnalyseAnswer(m_Dr2Answer);
            dr2EventArgs args = new dr2EventArgs(dr2ErrCode: errCode, dr2ErrText: GetErrText(errCode));


            //is somebody waiting for the answer
            if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOn)
            {
                // Only an OK reply sets the flag. An error reply still ends the operation and
                // raises dr2RemoteOn with its own code.
                if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    m_Dr2IsInRemoteMode = true;
                }
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                if (dr2RemoteOn != null)
                {
                    dr2RemoteOn(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingRemoteOff)
            {
                if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    m_Dr2IsInRemoteMode = false;
                }
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                if (dr2RemoteOff != null)
                {
                    dr2RemoteOff(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingAllGroupName)
            {
                // AnalyseAllGroupName either requests the next name, leaving the mode unchanged,
                // or sets idle on "END" or on an error reply.
                AnalyseAllGroupName(m_Dr2Answer);
                // Idle here means the list is complete or failed. "END" classifies as
                // ERR_UNKNOWN_DR2ANSWERCODE, so that code is turned into success below, while an
                // err= code is passed on as it is.
                if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle)
                {
                    if (errCode == VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE)  //change error code of ERR_UNKNOWN_DR2ANSWERCODE to OK
                    {
                        args.dr2ErrCode = VALDELIO_EnumDr2Err.ERR_OK;
                    }
                    if (dr2AllGroupName != null)
                    {
                        dr2AllGroupName(this, args);
                    }
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupHeader)
            {
                // The header answer is written to the file and the first data request is sent from
                // inside AnalyseSeriesHeader; no event is raised at this step.
                AnalyseSeriesHeader(m_Dr2Answer);
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupNext)
            {
                // AnalyseSeriesData appends the lines and keeps requesting until "GRP_END", and it
                // raises dr2GroupTransferOk itself.
                AnalyseSeriesData(m_Dr2Answer);
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingReadMParam)
            {
                AnalyseMParam(m_Dr2Answer);

                // Index 5 is the last of six requests. Replies to =0 through =4 lead to requests
                // =1 through =5, and the reply to =5 fills the upper limit and ends the cycle with
                // dr2ReadMParamReady.
                if (actParamIdx == 5)
                {
                    // Completion reports ERR_OK unless one of the six answers was an error reply;
                    // then it reports the code that AnalyseMParam noted.
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                    args = new dr2EventArgs(dr2ErrCode: m_MParamErrCode, dr2ErrText: GetErrText(m_MParamErrCode));

                    if (dr2ReadMParamReady != null)
                    {
                        dr2ReadMParamReady(this, args);
                    }
                }
                else
                {
                    try
                    {
                        // The index is incremented before the request text is built, so the number
                        // sent is the field its answer will fill. For example, after index 2 the
                        // request is GET_MEASUREMENT_PARAMETER=3.
                        actParamIdx++;
                        string sendStr = "GET_MEASUREMENT_PARAMETER=";
                        sendStr += actParamIdx.ToString();
                        SendStringAndStartTimer(sendStr);

                        // Setting the mode after the send restores it if AnalyseMParam set idle on
                        // an OK or error reply.
                        m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingReadMParam;
                    }
                    catch (System.IO.IOException)
                    {
                        ActionOnHDWPortError();
                        throw;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ActionOnHDWPortError();
                        throw;
                    }
                    catch (Exception dex)
                    {
                        // On another failure the cycle reports early. dr2ErrText carries the
                        // exception message, while dr2ErrCode stays the classification of the
                        // current answer.
                        args.dr2ErrText = dex.Message;
                        if (dr2ReadMParamReady != null)
                        {
                            dr2ReadMParamReady(this, args);
                        }
                    }
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingStartMeasurement)
            {
                dr2AnswerTimeoutTimer.Stop();
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

                // On OK the mode moves to AnswerPendingMeasurementValues, so the answers that
                // follow are read as measurement values. Any other reply leaves the mode idle and
                // the measurement off.
                if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    m_IsMeasurementOn = true;
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingMeasurementValues;
                }
                
                if (dr2MeasurementStarted != null)
                {
                    dr2MeasurementStarted(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingStopMeasurement)
            {
                dr2AnswerTimeoutTimer.Stop();

                // After an error reply to STOP_SINGLE the measurement stays flagged as on, so
                // StopMeasurement can be sent again.
                if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    m_IsMeasurementOn = false;
                }

                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

                if (dr2MeasurementStopped != null)
                {
                    dr2MeasurementStopped(this, args);
                }
            }
            else if (m_Dr2RemoteMode == VALDELIO_EnumDr2RemoteMode.AnswerPendingMeasurementValues)
            {
                // In this mode no timer runs and values arrive without a request, with each answer
                // raising one event; without a subscriber the answer is dropped. A value
                // classifies as unknown and is passed on as OK with its raw text, while OK and
                // err= replies keep their own code and resource text.
                if ((dr2MeasurementValueAvailable != null))
                {
                    if (errCode == VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE) //change error code of ERR_UNKNOWN_DR2ANSWERCODE to OK
                    {
                        args.dr2ErrCode = VALDELIO_EnumDr2Err.ERR_OK;
                        args.dr2ErrText = m_Dr2Answer;
                    }

                    dr2MeasurementValueAvailable(this, args);
                }
            }


            
        }//handleAnswerAvailableEvent

        /// <summary>
        /// Converts dynaROCK answer to Dr2Err enum
        /// </summary>
        /// returns Dr2Err type
        public VALDELIO_EnumDr2Err AnalyseAnswer(string answer)
        {
            Int32 tempErr;
            // This default is returned for any text that is neither OK-prefixed nor a mapped err=
            // number, and callers treat such text as data.
            VALDELIO_EnumDr2Err EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE;
            try
            {
                // Only the prefix is compared, so "OK\r12\r..." also counts as OK. The length
                // guard keeps Substring from throwing on a one-character answer.
                if ((m_Dr2Answer.Length >= 2) && (m_Dr2Answer.Substring(0, 2) == "OK"))
                {
                    EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_OK;
                };
                // The checks read m_Dr2Answer, which HandleAnswerAvailableEvent sets before it or
                // the Analyse methods call this. Example: "err=8" leaves the tail "8", which
                // parses to 8 and maps to ERR_MEASUREMENT_IS_ON.
                if ((EnumDr2ErrCode != VALDELIO_EnumDr2Err.ERR_OK) && (m_Dr2Answer.Length >= 4) && (m_Dr2Answer.Substring(0, 4) == "err="))
                {
                    string errCode_Str = m_Dr2Answer.Substring(4, (m_Dr2Answer.Length - 4));
                    // A tail that is not an integer, or is out of Int32 range, throws; the general
                    // catch below then shows a message box, and the unknown code is returned.
                    tempErr = System.Convert.ToInt32(errCode_Str);
                    // Numbers without a case, such as 3 or 10, leave ERR_UNKNOWN_DR2ANSWERCODE, so
                    // callers handle such a reply like data.
                    switch (tempErr)
                    {
                        case 1:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NOT_IN_REMOTEMODE;
                            break;
                        case 2:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_UNKNOWN_COMMAND;
                            break;
                        case 4:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_SUCH_SCALE;
                            break;
                        case 5:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_SUCH_MPARAMS;
                            break;
                        case 6:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_CANNOT_SAVE_MPARAMS;
                            break;
                        case 7:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_ERR_IN_SAVE_MPARAMS;
                            break;
                        case 8:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_MEASUREMENT_IS_ON;
                            break;
                        case 9:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_GROUP_SELECTED;
                            break;
                        case 14:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_CANNOT_SAVE_SERIES;
                            break;
                        case 15:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_DATALOGGER_OFF;
                            break;
                        case 16:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_SERIES_SELECTED;
                            break;
                        case 17:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_SUCH_SERIES;
                            break;
                        case 18:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_READ_SERIES_PARAM;
                            break;
                        case 21:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_OUT_OF_BOUNDS_FOR_REVALUATION;
                            break;
                        case 24:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_REMOTE_DISABLED;
                            break;
                        case 25:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_NAME_GIVEN_FOR_MPARAMS;
                            break;
                        case 26:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_NAME_GIVEN_FOR_SERIES;
                            break;
                        case 28:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_NO_PROBE_CONNECTED;
                            break;
                        case 29:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_PROBE_CHANGE_NOT_ALLOWED;
                            break;
                        case 60:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_PARAM_EXPECTED;
                            break;
                        case 61:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_INVALID_PARAMETER;
                            break;
                        case 62:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_UNKNOWN_ERR;
                            break;
                        case 63:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_BAD_ALLOC;
                            break;

                        //IMPACT
                        case 51:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_IMPACT_FAULTY_MEASUREMENT;
                            break;
                        case 52:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_IMPACT_READGROUP_NOT_STARTED;
                            break;

                        case 1005:
                            EnumDr2ErrCode = VALDELIO_EnumDr2Err.ERR_IMPACT_ERR_DELETE_GROUP;
                            break;
                    };
                }
            }
            catch (IOException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("AnalyseAnswer"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (UnauthorizedAccessException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("AnalyseAnswer"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

            }
            catch (ArgumentOutOfRangeException ex)
            {
                // The raw answer is appended to the message so that the box shows which reply
                // could not be cut.
                string err_str = ex.Message;
                err_str += " dynaROCK II:";
                err_str += m_Dr2Answer;
                MessageBox.Show(err_str, ResourceWrapper.Instance.GetResourceString("AnalyseAnswer"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("AnalyseAnswer"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            };
            // Every failure ends here with a message box and the unknown code; no exception leaves
            // this method.
            return EnumDr2ErrCode;

        }

        /// <summary>
        ///  reads a group
        /// </summary>
        public void ReadGroup(int grpIndex, string filePath) //throw (System.IO.IOException,System.UnauthorizedAccessException, Exception ) 
        {
            // A closed port, or an index at or beyond the number of stored names, does nothing and
            // raises no event.
            if (m_RemotePort.IsOpen && (grpIndex < m_Dr2GroupNames.Count))
            {
                try
                {
                    m_FilePath = filePath;
                    // The file name is the group name plus ".csv"; for example, "Batch7" becomes
                    // "Batch7.csv" in filePath.
                    m_FileName = m_Dr2GroupNames[grpIndex];
                    m_FileName += ".csv";

                    bool createNewFile = true;

                    string pathString = Path.Combine(m_FilePath, m_FileName);

                    // A name that resolves outside the folder is refused. For example, folder
                    // "C:\data" with name "..\x" gives "C:\x.csv", which does not start with
                    // "C:\data\".
                    if (!IsPathInsideFolder(m_FilePath, pathString))
                    {
                        throw new ArgumentException("Group name does not denote a file inside the target folder.", "grpIndex");
                    }

                    // If the file exists, the user is asked whether to overwrite it. Answering No
                    // sends nothing, leaves the mode unchanged and raises no event.
                    if (File.Exists(pathString))
                    {
                        string fileExists = String.Format(ResourceWrapper.Instance.GetResourceString("FileExistsAskOvwr"), m_FileName);
                        DialogResult askHowToContinueResult = MessageBox.Show(fileExists, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (askHowToContinueResult == DialogResult.No)
                        {
                            createNewFile = false;
                        }
                    }

                    if (createNewFile)
                    {
                        // Creating and closing at once leaves an empty file now and releases the
                        // handle, so AnalyseSeriesHeader's StreamWriter can open it later.
                        File.Create(pathString).Close();

                        string readGrpName = "READ_CR_GROUP=";
                        readGrpName += m_Dr2GroupNames[grpIndex];

                        // The mode is set before the send so the first answer reaches
                        // AnalyseSeriesHeader.
                        m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupHeader;
                        SendStringAndStartTimer(readGrpName);
                    }
                }
                catch (System.IO.IOException)
                {
                    ActionOnHDWPortError();
                    throw;
                }
                catch (UnauthorizedAccessException)
                {
                    ActionOnHDWPortError();
                    throw;
                }
                catch (Exception)
                {
                    // This also catches the ArgumentException from the folder check. The timer
                    // stops, the mode returns to idle, and the exception is rethrown.
                    dr2AnswerTimeoutTimer.Stop();
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                    throw;
                }
            }

        }

        /// <summary>
        /// sends measurement start command to dynaROCK II
        /// </summary>
        public void StartMeasurement()
        {
            try
            {
                // While a measurement is flagged as on, this call does nothing.
                if (m_RemotePort.IsOpen && !m_IsMeasurementOn)
                {
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingStartMeasurement;
                    SendStringAndStartTimer("SINGLE=0");
                }
            }
            catch (System.IO.IOException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (Exception)
            {
                dr2AnswerTimeoutTimer.Stop();
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                throw;
            }
        }

        /// <summary>
        /// sends measurement stop command to dynaROCK II
        /// </summary>
        public void StopMeasurement()
        {
            try
            {
                // While no measurement is flagged as on, this call does nothing.
                if (m_RemotePort.IsOpen && m_IsMeasurementOn)
                {
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingStopMeasurement;
                    SendStringAndStartTimer("STOP_SINGLE");
                }
            }
            catch (System.IO.IOException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                ActionOnHDWPortError();
                throw;
            }
            catch (Exception)
            {
                dr2AnswerTimeoutTimer.Stop();
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                throw;
            }
        }

        /// <summary>
        /// analyse series header
        /// </summary>
        public void AnalyseSeriesHeader(string answer)
        {
            // Expects lines ending in '\r': OK, data count, probe type, material, upper limit,
            // lower limit, norm and scale. On a closed port the whole answer is skipped.
            if (m_RemotePort.IsOpen)
            {
                try
                {
                    string seriesHeader = answer;

                    string temp = "";
                    int index;

                    //Remove 'OK\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }
                    // If the first line is not exactly "OK", nothing is written, no data request
                    // is sent and no event fires.
                    if (temp != "OK")
                    {
                        return;
                    }

                    //Remove 'datacount\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    // The count must fit Int16, -32768 to 32767; for example "25" gives 25. A
                    // non-numeric or larger value throws into the general catch, and no data
                    // request follows.
                    m_GroupHeader.DataCount = System.Convert.ToInt16(temp);

                    //Remove 'probetype systemname\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    // For example, "Probetype_Impact_D" is stored as "D".
                    m_GroupHeader.Probetype = SystemnameToFriendlyname_Probetype(temp);

                    //Remove 'material systemname\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    m_GroupHeader.Material = SystemnameToFriendlyname_Material(temp);

                    //Remove 'upperlimit\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    m_GroupHeader.UpperLimit = temp;

                    //Remove 'lowerlimit\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    m_GroupHeader.LowerLimit = temp;

                    //Remove 'norm\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    // The norm is kept in m_GroupHeader but is not among the lines written below.
                    m_GroupHeader.Norm = temp;

                    //Remove 'scale\r'
                    if ((index = seriesHeader.IndexOf("\r")) >= 0)
                    {
                        temp = seriesHeader.Substring(0, index);
                        seriesHeader = seriesHeader.Substring(index + 1);
                    }

                    m_GroupHeader.Scale = temp;

                    string pathString = Path.Combine(m_FilePath, m_FileName);

                    // Opening with append false overwrites the file with six CRLF-ended lines:
                    // count, probe type, material, upper limit, lower limit and scale.
                    StreamWriter sw = new StreamWriter(pathString, false);

                    sw.Write(m_GroupHeader.DataCount.ToString());
                    sw.Write("\r\n");
                    sw.Write(m_GroupHeader.Probetype);
                    sw.Write("\r\n");
                    sw.Write(m_GroupHeader.Material);
                    sw.Write("\r\n");
                    sw.Write(m_GroupHeader.UpperLimit);
                    sw.Write("\r\n");
                    sw.Write(m_GroupHeader.LowerLimit);
                    sw.Write("\r\n");
                    sw.Write(m_GroupHeader.Scale);
                    sw.Write("\r\n");

                    sw.Close();

                    // The mode is switched before the send, so the reply to READ_CR_GROUP_NEXTDATA
                    // is routed to AnalyseSeriesData.
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingGroupNext;
                    SendStringAndStartTimer("READ_CR_GROUP_NEXTDATA");

                }
                catch (System.IO.IOException ex)
                {
                    ActionOnHDWPortError();
                    MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (UnauthorizedAccessException ex)
                {
                    ActionOnHDWPortError();
                    MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    // Other failures stop the timer and show a message; no event is raised and no
                    // further request is sent.
                    dr2AnswerTimeoutTimer.Stop();
                    MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                }
            }
        }

        /// <summary>
        /// analyse series data
        /// </summary>
        public void AnalyseSeriesData(string answer)
        {
            try
            {
                // Data blocks classify as unknown. An "OK" reply only triggers the next request,
                // and an err= reply ends the transfer.
                VALDELIO_EnumDr2Err errCode = this.AnalyseAnswer(answer);

                if (errCode == VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE)
                {

                    bool noMoreData = false;
                    string seriesValue = answer;

                    string pathString = Path.Combine(m_FilePath, m_FileName);
                    // The file is opened in append mode, so each block adds lines after the header
                    // and after earlier blocks.
                    StreamWriter sw = new StreamWriter(pathString, true, System.Text.Encoding.ASCII);

                    while (!noMoreData)
                    {
                        int index;
                        string tempStr;

                        // Each '\r'-ended line becomes one CSV line. Text after the last '\r'
                        // stays in seriesValue and is checked for the end marker below.
                        if ((index = seriesValue.IndexOf("\r")) >= 0)
                        {
                            tempStr = seriesValue.Substring(0, index);
                            seriesValue = seriesValue.Substring(index + 1);

                            int tempCounter;
                            string csvLine = "";
                            tempCounter = 0;
                            string dataSeg;
                            int segIndex;

                            //Remove ' '
                            while ((segIndex = tempStr.IndexOf(" ")) >= 0)
                            {
                                dataSeg = tempStr.Substring(0, segIndex);

                                if (tempCounter == 0) //Hardness
                                {
                                    // Only the first field has its '.' replaced by the current
                                    // culture's decimal separator.
                                    csvLine += dataSeg.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                                }
                                else if (tempCounter == 1) //Impact Direction
                                {
                                    csvLine += SystemnameToFriendlyname_ImpactDirection(dataSeg);
                                }
                                else
                                {
                                    csvLine += dataSeg;
                                }

                                tempCounter++;
                                tempStr = tempStr.Substring(segIndex + 1);
                                csvLine += ";";
                            }

                            // The field after the last space is appended unchanged. A line with no
                            // space, such as "612.5", is therefore copied with its '.' kept.
                            csvLine += tempStr;
                            sw.Write(csvLine);
                            sw.Write("\r\n");
                        }
                        else
                        {
                            noMoreData = true;
                        }


                    }
                    sw.Close();
                    //no more data available!
                    if (seriesValue == "GRP_END")
                    {
                        m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                        if (dr2GroupTransferOk != null)
                        {
                            dr2EventArgs args = new dr2EventArgs(dr2ErrCode: VALDELIO_EnumDr2Err.ERR_OK, dr2ErrText: ResourceWrapper.Instance.GetResourceString("GroupLoadedOk"));
                            dr2GroupTransferOk(this, args);
                        }
                    }
                    else
                    {
                        SendStringAndStartTimer("READ_CR_GROUP_NEXTDATA");
                    }
                }
                else if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    SendStringAndStartTimer("READ_CR_GROUP_NEXTDATA");

                }
                else
                {
                    // On an error reply the mode goes idle and no event is raised; the lines
                    // written so far stay in the file.
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

                }
            }
            catch (IOException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (UnauthorizedAccessException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// reads all group names
        /// </summary>
        public void AnalyseAllGroupName(string answer)
        {
            try
            {
                // Group names classify as unknown, while "OK" and err= replies are told apart from
                // them here.
                VALDELIO_EnumDr2Err errCode = this.AnalyseAnswer(answer);
                if (errCode == VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE)
                {
                    // Only the exact text "END" ends the list; anything else unrecognised counts
                    // as a name.
                    if (answer == "END")
                    {
                        m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                    }
                    else
                    {
                        // Each name is passed in dr2ErrText with ERR_OK before it is stored and
                        // the next one is requested.
                        dr2EventArgs args = new dr2EventArgs(dr2ErrCode: VALDELIO_EnumDr2Err.ERR_OK, dr2ErrText: answer);
                        if (dr2AddGroupName != null)
                        {
                            dr2AddGroupName(this, args);
                        }
                        // Names are appended in the order the device sends them, and ReadGroup's
                        // grpIndex refers to this order. ReadAllGroupNames empties the list first.
                        m_Dr2GroupNames.Add(answer);
                        SendStringAndStartTimer("ALL_GROUPNAMES_NEXT");
                    }
                }
                else if (errCode == VALDELIO_EnumDr2Err.ERR_OK)
                {
                    // An OK reply, such as an acknowledgement of ALL_GROUPNAMES_START, asks for
                    // the next name without storing anything.
                    SendStringAndStartTimer("ALL_GROUPNAMES_NEXT");
                }
                else
                {
                    // After an error reply the mode goes idle, so HandleAnswerAvailableEvent
                    // raises dr2AllGroupName with this error code.
                    m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
                }
            }
            catch (System.IO.IOException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("ReadAllGroupNames"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// reads all measurement parameter
        /// </summary>
        public void AnalyseMParam(string answer)
        {
            try
            {
                VALDELIO_EnumDr2Err errCode = this.AnalyseAnswer(answer);
                if (errCode == VALDELIO_EnumDr2Err.ERR_UNKNOWN_DR2ANSWERCODE)
                {
                    // actParamIdx picks the field: 0 probe type, 1 material, 2 scale, 3 direction,
                    // 4 lower limit, 5 upper limit. For example, with index 1 "Grey cast iron" is
                    // stored as the GreyCastIron resource text.
                    switch (actParamIdx)
                    {
                        case 0:
                            m_MParam_Probetype = SystemnameToFriendlyname_Probetype(answer);
                            break;
                        case 1:
                            m_MParam_Material = SystemnameToFriendlyname_Material(answer);
                            break;
                        case 2:
                            m_MParam_Scale = answer;
                            break;
                        case 3:
                            m_MParam_Direction = SystemnameToFriendlyname_ImpactDirection(answer);
                            break;
                        case 4:
                            m_MParam_LowerLimit = answer;
                            break;
                        case 5:
                            m_MParam_UpperLimit = answer;
                            break;
                    };
                    // Returning here leaves the mode at AnswerPendingReadMParam, so the handler
                    // continues the cycle.
                    return;
                }

                // An "OK" or error reply stores nothing and returns the mode to idle. Its code is
                // noted for the completion event. HandleAnswerAvailableEvent still goes on with
                // the next index afterwards.
                m_MParamErrCode = errCode;
                m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;
            }
            catch (IOException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (UnauthorizedAccessException ex)
            {
                ActionOnHDWPortError();
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("LoadGroup"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceWrapper.Instance.GetResourceString("ReadMeasurementParameter"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// converts Impact systemname to probe type name
        /// </summary>
        private string SystemnameToFriendlyname_Probetype(string sysName)
        {
            // Matches are exact and ordinal. An unmatched name, such as "XYZ", is returned
            // unchanged.
            string ret = sysName;

            if (sysName.Equals("Probetype_Impact_D", System.StringComparison.Ordinal))
            {
                ret = "D";
            }
            else if (sysName.Equals("Probetype_Impact_DC", System.StringComparison.Ordinal))
            {
                ret = "DC";
            }
            else if (sysName.Equals("Probetype_Impact_DL", System.StringComparison.Ordinal))
            {
                ret = "DL";
            }
            else if (sysName.Equals("Probetype_Impact_D15", System.StringComparison.Ordinal))
            {
                ret = "D15";
            }
            else if (sysName.Equals("Probetype_Impact_C", System.StringComparison.Ordinal))
            {
                ret = "C";
            }
            else if (sysName.Equals("Probetype_Impact_G", System.StringComparison.Ordinal))
            {
                ret = "G";
            }

            return ret;
        }

        /// <summary>
        /// converts Impact systemname to measurement material name
        /// </summary>
        private string SystemnameToFriendlyname_Material(string sysName)
        {
            // Matches on a prefix, and the first listed prefix that fits wins because nameFound
            // blocks later checks. For example, "Grey cast iron GG" gives the GreyCastIron
            // resource text; an unmatched name is returned unchanged.
            string ret = sysName;
            bool nameFound = false;

            String strToCompare = "Steel and cast steel";

            // Comparing lengths first keeps Substring from throwing on a name shorter than the
            // prefix.
            if ((sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_SteelCastSteel");
                nameFound = true;
            }

            strToCompare = "Tempering steel, tempered";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_TemperingSteelTempered");
                nameFound = true;

            }

            strToCompare = "Tempering steel, annealed";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_TemperingSteelAnnealed");
                nameFound = true;

            }

            strToCompare = "Tempering steel, hardened";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_TemperingSteelHardended");
                nameFound = true;

            }

            strToCompare = "Cold work tool steel";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_ColdWorkToolSteel");
                nameFound = true;

            }

            strToCompare = "Stainless steel";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_StainlessSteel");
                nameFound = true;

            }

            strToCompare = "Grey cast iron";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_GreyCastIron");
                nameFound = true;

            }

            strToCompare = "Nodular cast iron";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_NodularCastIron");
                nameFound = true;

            }

            strToCompare = "Cast aluminium alloys";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_CastAluminumAlloys");
                nameFound = true;

            }

            strToCompare = "CuZn-Alloys";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_CuZnAlloys");
                nameFound = true;

            }

            strToCompare = "CuAl-Alloys";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_CuAlAlloys");
                nameFound = true;

            }

            strToCompare = "Wrought copper alloys";
            if ((!nameFound) && (sysName.Length >= strToCompare.Length) && sysName.Substring(0, strToCompare.Length).Equals(strToCompare, StringComparison.Ordinal))
            {
                ret = ResourceWrapper.Instance.GetResourceString("MATERIALNAME_WroughtCopperAlloys");
                nameFound = true;

            }
            return ret;
        }
        /// <summary>
        /// converts Impact systemname to impact direction name
        /// </summary>
        private string SystemnameToFriendlyname_ImpactDirection(string sysName)
        {
            // Each name is compared exactly and, on a match, replaced by its resource text; any
            // other name, such as a plain number, is returned unchanged.
            string ret = sysName;

            if (sysName.Equals("Impact_Direction_0_degree", System.StringComparison.Ordinal) == true)
            {
                ret = ResourceWrapper.Instance.GetResourceString("IMPACTDIRECTION_0_degree");
            }
            else if (sysName.Equals("Impact_Direction_45_degree", System.StringComparison.Ordinal) == true)
            {
                ret = ResourceWrapper.Instance.GetResourceString("IMPACTDIRECTION_45_degree");
            }
            else if (sysName.Equals("Impact_Direction_90_degree", System.StringComparison.Ordinal) == true)
            {
                ret = ResourceWrapper.Instance.GetResourceString("IMPACTDIRECTION_90_degree");
            }
            else if (sysName.Equals("Impact_Direction_135_degree", System.StringComparison.Ordinal) == true)
            {
                ret = ResourceWrapper.Instance.GetResourceString("IMPACTDIRECTION_135_degree");
            }
            else if (sysName.Equals("Impact_Direction_180_degree", System.StringComparison.Ordinal) == true)
            {
                ret = ResourceWrapper.Instance.GetResourceString("IMPACTDIRECTION_180_degree");
            }

            return ret;
        }

        public string GetErrText(VALDELIO_EnumDr2Err errCode)
        {
            // Codes without a case get the unknown-error resource text followed by the enum name.
            // For example, ERR_OK gives that text plus " ERR_OK", and ERR_UNKNOWN_ERR gives its
            // resource text alone.
            string errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_UNKNOWN_ERR") + " " + errCode.ToString();
            switch (errCode)
            {
                case VALDELIO_EnumDr2Err.ERR_UNKNOWN_COMMAND:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_UNKNOWN_COMMAND");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_SUCH_SCALE:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_SUCH_SCALE");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_SUCH_MPARAMS:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_SUCH_MPARAMS");
                    break;
                case VALDELIO_EnumDr2Err.ERR_CANNOT_SAVE_MPARAMS:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_CANNOT_SAVE_MPARAMS");
                    break;
                case VALDELIO_EnumDr2Err.ERR_ERR_IN_SAVE_MPARAMS:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_ERR_IN_SAVE_MPARAMS");
                    break;
                case VALDELIO_EnumDr2Err.ERR_MEASUREMENT_IS_ON:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_MEASUREMENT_IS_ON");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_GROUP_SELECTED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_GROUP_SELECTED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_CANNOT_SAVE_SERIES:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_CANNOT_SAVE_SERIES");
                    break;
                case VALDELIO_EnumDr2Err.ERR_DATALOGGER_OFF:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_DATALOGGER_OFF");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_SERIES_SELECTED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_SERIES_SELECTED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_SUCH_SERIES:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_SUCH_SERIES");
                    break;
                case VALDELIO_EnumDr2Err.ERR_READ_SERIES_PARAM:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_READ_SERIES_PARAM");
                    break;
                case VALDELIO_EnumDr2Err.ERR_OUT_OF_BOUNDS_FOR_REVALUATION:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_OUT_OF_BOUNDS_FOR_REVALUATION");
                    break;
                case VALDELIO_EnumDr2Err.ERR_REMOTE_DISABLED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_REMOTE_DISABLED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_NAME_GIVEN_FOR_MPARAMS:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_NAME_GIVEN_FOR_MPARAMS");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_NAME_GIVEN_FOR_SERIES:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_NAME_GIVEN_FOR_SERIES");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NO_PROBE_CONNECTED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NO_PROBE_CONNECTED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_PROBE_CHANGE_NOT_ALLOWED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_PROBE_CHANGE_NOT_ALLOWED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_PARAM_EXPECTED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_PARAM_EXPECTED");
                    break;
                case VALDELIO_EnumDr2Err.ERR_INVALID_PARAMETER:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_INVALID_PARAMETER");
                    break;
                case VALDELIO_EnumDr2Err.ERR_UNKNOWN_ERR:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_UNKNOWN_ERR");
                    break;
                case VALDELIO_EnumDr2Err.ERR_BAD_ALLOC:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_BAD_ALLOC");
                    break;

                //IMPACT
                case VALDELIO_EnumDr2Err.ERR_IMPACT_FAULTY_MEASUREMENT:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_IMPACT_FAULTY_MEASUREMENT");
                    break;
                case VALDELIO_EnumDr2Err.ERR_IMPACT_READGROUP_NOT_STARTED:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_IMPACT_READGROUP_NOT_STARTED");
                    break;

                case VALDELIO_EnumDr2Err.ERR_IMPACT_ERR_DELETE_GROUP:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_IMPACT_ERR_DELETE_GROUP");
                    break;
                case VALDELIO_EnumDr2Err.ERR_TIMEOUT_DR2ANSWER:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_TIMEOUT_DR2ANSWER");
                    break;
                case VALDELIO_EnumDr2Err.ERR_NOT_IN_REMOTEMODE:
                    errStr = ResourceWrapper.Instance.GetResourceString("RES_DR2_ERR_NOT_IN_REMOTEMODE");
                    break;
            }

            return errStr;
        }

        #endregion

        #region privateMethodes

        /// <summary>
        /// Arms the answer timer and sends one command. Every command method, and the handler for
        /// follow-up requests, sends through here so that each send has a timeout.
        /// </summary>
        void SendStringAndStartTimer(String s, int timeout = 2000)
        {
            dr2AnswerTimeoutTimer.Interval = timeout;
            // With AutoReset off the timer fires at most once per Start, which gives one timeout
            // per command.
            dr2AnswerTimeoutTimer.AutoReset = false;
            // The timer is started before the send, so an answer that arrives during SendString
            // stops it. Started afterwards, it could keep running after the answer and report a
            // false timeout.
            dr2AnswerTimeoutTimer.Start();
            try
            {
                m_RemotePort.SendString(s);
            }
            catch (System.IO.IOException)
            {
                // A command that was never sent must not time out later, so the timer stops before
                // the exception is rethrown.
                dr2AnswerTimeoutTimer.Stop();
                ActionOnHDWPortError();
                throw;
            }
            catch (System.UnauthorizedAccessException)
            {
                dr2AnswerTimeoutTimer.Stop();
                ActionOnHDWPortError();
                throw;
            }
            catch (System.Exception)
            {
                dr2AnswerTimeoutTimer.Stop();
                throw;
            }       
        }

        /// <summary>
        /// Tells whether path resolves inside folder. Both are made absolute first, so ".." parts
        /// and relative names are resolved before the comparison.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            // An empty or null folder stands for the current directory.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder from matching. For example, "C:\data\"
            // does not match "C:\database\x.csv", whereas a bare "C:\data" would.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case, so "C:\Data\x.csv" counts as inside "C:\data\".
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Resets timer, remote flag, measurement flag and mode after a port failure, so the next
        /// command starts from idle. Stored group names and parameters are kept.
        /// </summary>
        void ActionOnHDWPortError()
        {
            dr2AnswerTimeoutTimer.Stop();
            m_Dr2IsInRemoteMode = false;
            m_IsMeasurementOn = false;
            m_Dr2RemoteMode = VALDELIO_EnumDr2RemoteMode.AnswerPendingIdle;

        }



        #endregion

    }//end class
}//end namespace
