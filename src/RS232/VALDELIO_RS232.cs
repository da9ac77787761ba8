/*
 * Wraps a serial port that sends text lines and assembles incoming characters into
 * newline-terminated replies. The constructor takes the port parameters from stored application
 * settings. Connect builds and configures the SerialPort on first use, attaches the receive
 * handler and opens it. Disconnect closes and disposes the port, so the next Connect builds a
 * fresh one. SendString writes only while the port is open. The receive handler collects
 * characters and, on each newline, publishes the reply through LastAnswerReceived, AnswerAvailable
 * and evRS232_AnswerAvailable.
 */
using System;
using System.IO.Ports;
using dynaROCK_MiniRemote;

namespace dynaROCK_MiniRemote.RS232
{
	class VALDELIO_RS232
	{
		private RS232Param m_RS232Parameterset;
		private SerialPort m_RS232SerialPort;

		private bool m_IsOpen;
		/// <summary>
		/// Characters of the reply still arriving; emptied after each newline.
		/// </summary>
		private string m_Answer;
		private string m_LastAnswerReceived;
		/// <summary>
		/// Set true when a reply completes.
		/// </summary>
		private bool m_AnswerAvailable;

		public VALDELIO_RS232 ()
		{
			// Rereads the stored settings before they are copied below.
			Properties.Settings.Default.Reload();
			RS232Parameterset = new RS232Param ();
			RS232Parameterset.Baudrate = VALDELIO_EnumBaudrate.VALDELIO_BD_115200;
			RS232Parameterset.PortName = "COM1";
			RS232Parameterset.Parity = Parity.None;
			RS232Parameterset.StopBits = StopBits.One;
			RS232Parameterset.DataBits = 8;
			RS232Parameterset.Handshake = Handshake.None;
			// The stored settings override the values set above, which only survive if the stored
			// settings are never applied.
			RS232Parameterset.PortName = Properties.Settings.Default.Dr2ComPort;
			// Connect casts this enum back to int as the bit rate, so each enum value must equal
			// its rate, e.g. VALDELIO_BD_115200 must be 115200.
			RS232Parameterset.Baudrate = (VALDELIO_EnumBaudrate)Properties.Settings.Default.Dr2Baudrate;
			RS232Parameterset.Parity = Properties.Settings.Default.Dr2Parity;
			RS232Parameterset.StopBits = Properties.Settings.Default.Dr2StopBits;
			RS232Parameterset.DataBits = Properties.Settings.Default.Dr2DataBits;
			RS232Parameterset.Handshake = Properties.Settings.Default.DR2Handshake;
			m_IsOpen = false;

			m_Answer = "";
		}

		/// <summary>
		/// Closes a port still open when the object is finalized.
		/// </summary>
		~VALDELIO_RS232() {
			if (RS232SerialPort != null && RS232SerialPort.IsOpen == true) {
                RS232SerialPort.Close();
            }
		}

		public RS232Param RS232Parameterset {
			get	{ return m_RS232Parameterset; }
			set	{ m_RS232Parameterset = value; }
		}

		public SerialPort RS232SerialPort {
			get { return m_RS232SerialPort; }
			set { m_RS232SerialPort = value; }
		}

		public bool IsOpen {
			get { return m_IsOpen; } 
			// The setter ignores its value; only Connect and Disconnect change the state.
			set { } 
		}

		public string LastAnswerReceived {
			get { return m_LastAnswerReceived; }
			set { }
		}

		public bool AnswerAvailable {
			get { return m_AnswerAvailable;	}
			set { }
		}

		public VALDELIO_EnumRS232Error Connect () {
			VALDELIO_EnumRS232Error ReturnValue = VALDELIO_EnumRS232Error.ERR_SUCCESS;

			// The port is built only when the field is null, which is the case on first use, after
			// Disconnect or after a failed Connect, so each rebuild uses the current
			// RS232Parameterset.
			if (RS232SerialPort == null) {
				try {
					SerialPortFixer.Execute(RS232Parameterset.PortName);
					RS232SerialPort = new SerialPort(RS232Parameterset.PortName);
					RS232SerialPort.BaudRate = (int)RS232Parameterset.Baudrate;
					RS232SerialPort.Parity = RS232Parameterset.Parity;
					RS232SerialPort.StopBits = RS232Parameterset.StopBits;
					RS232SerialPort.DataBits = RS232Parameterset.DataBits;
					RS232SerialPort.Handshake = RS232Parameterset.Handshake;
					RS232SerialPort.WriteTimeout = 1000;
					RS232SerialPort.ReadTimeout = 1000;
					// A threshold of 1 raises DataReceived as soon as any byte arrives.
					RS232SerialPort.ReceivedBytesThreshold = 1;
					RS232SerialPort.ReadBufferSize = 1000;
					RS232SerialPort.DataReceived += port_DataReceived;
				}catch (Exception) {
					m_IsOpen = false;
                    ReturnValue = VALDELIO_EnumRS232Error.ERR_CONNECT;
					if (m_RS232SerialPort != null) {
						m_RS232SerialPort.Dispose();
						RS232SerialPort = null;
                    }
					// The exception is rethrown, so callers see a failure as an exception and
					// never get ERR_CONNECT returned.
					throw;
                }
			}

			// An already open port is left as is.
			if (RS232SerialPort.IsOpen == false) {
				try {					
					RS232SerialPort.Open();
					m_IsOpen = true;
                } catch (Exception) {
					m_IsOpen = false;
					ReturnValue = VALDELIO_EnumRS232Error.ERR_CONNECT;
					if (m_RS232SerialPort != null) {
						m_RS232SerialPort.Dispose();
						RS232SerialPort = null;
					}
					throw;
				}
			}

			return ReturnValue;
		}

		public VALDELIO_EnumRS232Error Disconnect() {
            VALDELIO_EnumRS232Error ReturnValue = VALDELIO_EnumRS232Error.ERR_SUCCESS;

			try {
                if (RS232SerialPort != null) {
                    RS232SerialPort.Close();
                }
				m_IsOpen = false;
			} catch (System.IO.IOException) {
				m_IsOpen = false;
              	throw;
            } catch (UnauthorizedAccessException) {                
                m_IsOpen = false;
                throw;
            } catch (Exception) {
                m_IsOpen = false;
                throw;
            } finally {
                if (m_RS232SerialPort != null) {
                    m_RS232SerialPort.Dispose();
                    RS232SerialPort = null;
                }
            }

            return (ReturnValue);
        }

        public void SendString(string toSend) {
            try {
                if (RS232SerialPort != null && RS232SerialPort.IsOpen == true) {
                    // WriteLine appends the port's NewLine; when the port is closed nothing is
                    // sent and no error is raised.
                    RS232SerialPort.WriteLine(toSend);
                }
            } catch (Exception) {
                throw;
            }
        }

        void port_DataReceived(object sender, SerialDataReceivedEventArgs e) {
            if (RS232SerialPort == null) {
                return;
            }
            
            char singleChar;   

			// Reads every reply already buffered, so two replies that arrive in the same event are
			// each handled at once and in order. It stops when a handler has closed or replaced the
			// port, as Form1 does on REMOTE=0 or while it searches the ports.
			while (RS232SerialPort == sender && RS232SerialPort.BytesToRead > 0) {
				// einzelne Zeichen auslesen
				singleChar = (char)RS232SerialPort.ReadChar();
				// Only '\n' ends a reply: for "OK\r\n" the '\r' stays in the text, so
				// LastAnswerReceived becomes "OK\r".
				if (singleChar == '\n') { // ENDEKZEICHEN = \n gefunden
					m_LastAnswerReceived = m_Answer;
					m_AnswerAvailable = true;
					m_Answer = "";
					if (evRS232_AnswerAvailable != null) {
						// Handlers run synchronously inside the read loop, before the next reply
						// is read.
						evRS232_AnswerAvailable(this, e);		//Event werfen
					}
				} else {
					m_Answer = m_Answer + singleChar;
				}
			}
        }

		/// <summary>
		/// Raised once per completed reply; subscribers read LastAnswerReceived for its text.
		/// </summary>
		public event EventHandler evRS232_AnswerAvailable;
	}
}
