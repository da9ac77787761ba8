/*
 * Holds the settings for one serial connection (port name, baud rate, parity, stop bits, handshake
 * and data bits). Each is a plain get/set property over a private field with no checks. Parity,
 * StopBits and Handshake use the System.IO.Ports enums.
 */
using System.IO.Ports;
using System.Xml.Serialization;

namespace dynaROCK_MiniRemote.RS232
{
    public class RS232Param
    {
        private VALDELIO_EnumBaudrate m_Baudrate;
        private int m_DataBits;
        private Handshake m_Handshake;
        private Parity m_Parity;
        private string m_PortName;
        private StopBits m_StopBits;

        public string PortName
        {
            get { return m_PortName; }
            set { m_PortName = value; }
        }

        /// <summary>
        /// Baud rate is held as the VALDELIO_EnumBaudrate enum, not as a number.
        /// </summary>
        public VALDELIO_EnumBaudrate Baudrate
        {
            get { return m_Baudrate; }
            set { m_Baudrate = value; }
        }

        public Parity Parity
        {
            get { return m_Parity; }
            set { m_Parity = value; }
        }

        public StopBits StopBits
        {
            get { return m_StopBits; }
            set { m_StopBits = value; }
        }

        public Handshake Handshake
        {
            get { return m_Handshake; }
            set { m_Handshake = value; }
        }

        /// <summary>
        /// No range is enforced here, so any int is kept as given.
        /// </summary>
        public int DataBits
        {
            get { return m_DataBits; }
            set { m_DataBits = value; }
        }
    }
}
