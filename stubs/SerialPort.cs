// Stand-in for System.IO.Ports.SerialPort, which Mono cannot carry to a serial device or a
// pseudo-terminal here: its Open fails on setting DTR/RTS, ReceivedBytesThreshold is not
// implemented and DataReceived is never raised. This one opens the named device file, keeps the
// line settings without applying them (the pseudo-terminal that stands in for the cable has
// none), reads on a thread of its own and raises DataReceived there whenever bytes arrive.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mono.Unix.Native;

namespace dynaROCK_MiniRemote
{
    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort : IDisposable
    {
        private readonly string m_PortName;
        private readonly Queue<byte> m_Received = new Queue<byte>();
        private int m_Fd = -1;
        private volatile bool m_IsOpen;
        private Thread m_Reader;

        public SerialPort(string portName)
        {
            m_PortName = portName;
        }

        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int DataBits { get; set; }
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public int ReceivedBytesThreshold { get; set; }
        public int ReadBufferSize { get; set; }

        public bool IsOpen
        {
            get { return m_IsOpen; }
        }

        public int BytesToRead
        {
            get { lock (m_Received) { return m_Received.Count; } }
        }

        public event EventHandler<SerialDataReceivedEventArgs> DataReceived;

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        public void Open()
        {
            if (m_IsOpen)
            {
                throw new InvalidOperationException("The port is already open.");
            }
            m_Fd = Syscall.open(m_PortName, OpenFlags.O_RDWR | OpenFlags.O_NOCTTY | OpenFlags.O_NONBLOCK);
            if (m_Fd < 0)
            {
                Errno errno = Stdlib.GetLastError();
                if (errno == Errno.EACCES)
                {
                    throw new UnauthorizedAccessException("Access to the port '" + m_PortName + "' is denied.");
                }
                throw new IOException("The port '" + m_PortName + "' does not exist. " + Stdlib.strerror(errno));
            }
            m_IsOpen = true;
            m_Reader = new Thread(ReadLoop);
            m_Reader.IsBackground = true;
            m_Reader.Start(m_Fd);
        }

        /// <summary>
        /// Ends the reader thread, which closes the device file. Called from a DataReceived
        /// handler, the thread ends as soon as the handler returns.
        /// </summary>
        public void Close()
        {
            if (!m_IsOpen)
            {
                return;
            }
            m_IsOpen = false;
            if (Thread.CurrentThread != m_Reader)
            {
                m_Reader.Join();
            }
        }

        public void Dispose()
        {
            Close();
        }

        public void WriteLine(string text)
        {
            if (!m_IsOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\n");
            IntPtr line = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, line, bytes.Length);
            long written = Syscall.write(m_Fd, line, (ulong)bytes.Length);
            Marshal.FreeHGlobal(line);
            if (written < 0)
            {
                throw new IOException(Stdlib.strerror(Stdlib.GetLastError()));
            }
        }

        public int ReadChar()
        {
            lock (m_Received)
            {
                if (m_Received.Count == 0)
                {
                    throw new TimeoutException("No byte was received.");
                }
                return m_Received.Dequeue();
            }
        }

        private void ReadLoop(object fd)
        {
            Pollfd[] pollfds = { new Pollfd { fd = (int)fd, events = PollEvents.POLLIN } };
            IntPtr buffer = Marshal.AllocHGlobal(256);
            while (m_IsOpen)
            {
                if (Syscall.poll(pollfds, 100) <= 0)
                {
                    continue;
                }
                long count = Syscall.read((int)fd, buffer, 256);
                // A peer that has gone away reports hang-up at once: wait as for a silent line.
                if (count <= 0)
                {
                    Thread.Sleep(100);
                    continue;
                }
                lock (m_Received)
                {
                    for (int i = 0; i < count; i++)
                    {
                        m_Received.Enqueue(Marshal.ReadByte(buffer, i));
                    }
                }
                if (DataReceived != null)
                {
                    DataReceived(this, new SerialDataReceivedEventArgs());
                }
            }
            Syscall.close((int)fd);
            Marshal.FreeHGlobal(buffer);
        }
    }
}
