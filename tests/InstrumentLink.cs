/*
 * Builds a serial link for end-to-end tests. socat creates two joined pseudo-terminals, named by
 * links in a fresh temp folder; the program's port opens one end and a SerialPort playing the
 * instrument opens the other. Bytes the program writes reach Instrument_DataReceived, which splits
 * them at newlines into a queue that Expect and NothingSent take from with timeouts, while Send
 * writes replies back. Capture and Next turn the remote's events into a queue a test can wait on.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using dynaROCK_MiniRemote.RS232;
using Xunit;

namespace dynaROCK_MiniRemote.Tests
{
    /// <summary>
    /// A dr2Remote on a VALDELIO_RS232, joined as Form1 joins them, whose port is one end of a
    /// socat pseudo-terminal pair; the test plays the instrument on the other end.
    /// </summary>
    class InstrumentLink : IDisposable
    {
        /// <summary>
        /// The "N" format is 32 hex digits with no dashes, so each link gets its own folder and
        /// device names.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly VALDELIO_RS232 Port = new VALDELIO_RS232();
        public readonly dr2Remote Remote;
        private readonly Process m_Socat;
        private readonly SerialPort m_Instrument;
        /// <summary>
        /// This queue is filled on the serial port's event thread and drained by the test thread;
        /// BlockingCollection makes the hand-off thread-safe and lets takers wait.
        /// </summary>
        private readonly BlockingCollection<string> m_Commands = new BlockingCollection<string>();
        /// <summary>
        /// Holds a partial line between DataReceived calls, since one command can arrive in several
        /// chunks.
        /// </summary>
        private readonly StringBuilder m_Command = new StringBuilder();

        public InstrumentLink()
        {
            Directory.CreateDirectory(Folder);
            string program = Path.Combine(Folder, "program"), instrument = Path.Combine(Folder, "instrument");
            // The raw,echo=0 options keep the terminals from echoing or translating bytes, so each
            // side reads exactly what the other wrote.
            m_Socat = Process.Start("socat", "pty,raw,echo=0,link=" + program + " pty,raw,echo=0,link=" + instrument);
            // socat creates the links asynchronously, so this polls up to 50 times at 100 ms,
            // about 5 s. If the links never appear, the loop simply ends and opening the port
            // fails.
            for (int i = 0; i < 50 && !(File.Exists(program) && File.Exists(instrument)); i++)
            {
                Thread.Sleep(100);
            }
            m_Instrument = new SerialPort(instrument);
            // The handler is attached before Open, so no byte written after opening is missed.
            m_Instrument.DataReceived += Instrument_DataReceived;
            m_Instrument.Open();
            // Only the port name is set; the other program-side parameters keep their defaults.
            Port.RS232Parameterset.PortName = program;
            Port.Connect();
            Remote = new dr2Remote(Port);
        }

        /// <summary>
        /// Takes the next command the program sent and, unless answer is null, answers it.
        /// </summary>
        public void Expect(string command, string answer)
        {
            string received;
            // The 5000 ms limit turns a missing command into a failure naming the expected one
            // instead of a hang.
            Assert.True(m_Commands.TryTake(out received, 5000), "no command, expected " + command);
            Assert.Equal(command, received);
            if (answer != null)
            {
                Send(answer);
            }
        }

        public void Send(string line)
        {
            // WriteLine appends the port's NewLine, "\n" by default, which is what ends a line for
            // the program.
            m_Instrument.WriteLine(line);
        }

        public bool NothingSent()
        {
            string received;
            // Waits only 500 ms; a command taken here is discarded, and the result is true only if
            // none arrived.
            return !m_Commands.TryTake(out received, 500);
        }

        public static BlockingCollection<dr2EventArgs> Capture(Action<dr2Remote.dr2EventHandler> subscribe)
        {
            BlockingCollection<dr2EventArgs> raised = new BlockingCollection<dr2EventArgs>();
            // The handler runs on whatever thread raises the event; queuing the args lets the test
            // thread wait on them with Next.
            subscribe((sender, e) => raised.Add(e));
            return raised;
        }

        public static dr2EventArgs Next(BlockingCollection<dr2EventArgs> raised)
        {
            dr2EventArgs e;
            Assert.True(raised.TryTake(out e, 5000), "event not raised");
            return e;
        }

        private void Instrument_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            while (m_Instrument.BytesToRead > 0)
            {
                // Only '\n' ends a command, and '\r' stays in the text. For example, the bytes
                // "REMOTE=1\n" become the command "REMOTE=1".
                char c = (char)m_Instrument.ReadChar();
                if (c == '\n')
                {
                    m_Commands.Add(m_Command.ToString());
                    m_Command.Length = 0;
                }
                else
                {
                    m_Command.Append(c);
                }
            }
        }

        public void Dispose()
        {
            // The program's port is closed before socat is killed. The recursive delete also
            // removes the links and any CSV files the tests wrote.
            Port.Disconnect();
            m_Instrument.Close();
            m_Socat.Kill();
            m_Socat.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }
}
