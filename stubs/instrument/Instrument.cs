// Instrument stand-in: plays the hand-held hardness tester on the far end of a socat
// pseudo-terminal pair, since there is neither serial hardware nor an instrument here. It answers
// the program's commands from a plain text data file (see sample.txt) and, while a measurement is
// on, sends each line typed on its standard input as a reading.
// Usage: mono Instrument.exe <device> <data file> [--remote-disabled]
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace dynaROCK_MiniRemote
{
    class Series
    {
        public string Name;
        public string[] Header = new string[0];
        public List<string> Readings = new List<string>();
    }

    class Instrument
    {
        private const int ReadingsPerChunk = 3;

        private readonly List<string> m_Parameters = new List<string>();
        private readonly List<Series> m_Series = new List<Series>();
        private readonly bool m_RemoteDisabled;
        private readonly SerialPort m_Port;
        private readonly StringBuilder m_Command = new StringBuilder();
        private bool m_Remote;
        private int m_NextGroupName;
        private Series m_ReadSeries;
        private int m_NextReading;
        private volatile bool m_Measuring;

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono Instrument.exe <device> <data file> [--remote-disabled]");
                return 2;
            }
            Instrument instrument = new Instrument(args[0], args[1], args.Length > 2 && args[2] == "--remote-disabled");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                instrument.SendReading(line.Trim());
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        Instrument(string device, string dataFile, bool remoteDisabled)
        {
            m_RemoteDisabled = remoteDisabled;
            foreach (string line in File.ReadAllLines(dataFile))
            {
                int space = line.IndexOf(' ');
                if (line.StartsWith("#") || space < 0)
                {
                    continue;
                }
                string value = line.Substring(space + 1);
                switch (line.Substring(0, space))
                {
                    case "parameter":
                        m_Parameters.Add(value);
                        break;
                    case "series":
                        m_Series.Add(new Series { Name = value });
                        break;
                    case "header":
                        m_Series[m_Series.Count - 1].Header = value.Split('|');
                        break;
                    case "reading":
                        m_Series[m_Series.Count - 1].Readings.Add(value);
                        break;
                }
            }
            m_Port = new SerialPort(device);
            m_Port.DataReceived += Port_DataReceived;
            m_Port.Open();
            Console.WriteLine("Instrument on " + device + ": " + m_Series.Count + " series. Type a reading while a measurement is on.");
        }

        void SendReading(string reading)
        {
            if (!m_Measuring)
            {
                Console.WriteLine("No measurement is on: press Start in the program first.");
            }
            else if (reading.Length > 0)
            {
                Send(reading);
            }
        }

        void Send(string answer)
        {
            Console.WriteLine("-> " + answer.Replace("\r", "\\r"));
            m_Port.WriteLine(answer);
        }

        void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            while (m_Port.BytesToRead > 0)
            {
                char c = (char)m_Port.ReadChar();
                if (c == '\n')
                {
                    string command = m_Command.ToString().TrimEnd('\r');
                    m_Command.Length = 0;
                    Console.WriteLine("<- " + command);
                    Send(Answer(command));
                }
                else
                {
                    m_Command.Append(c);
                }
            }
        }

        string Answer(string command)
        {
            if (command == "REMOTE=1")
            {
                m_Remote = !m_RemoteDisabled;
                return m_Remote ? "OK" : "err=24";
            }
            if (!m_Remote)
            {
                return "err=1";
            }
            if (command == "REMOTE=0")
            {
                m_Remote = false;
                return "OK";
            }
            if (command == "ALL_GROUPNAMES_START" || command == "ALL_GROUPNAMES_NEXT")
            {
                m_NextGroupName = command == "ALL_GROUPNAMES_START" ? 0 : m_NextGroupName + 1;
                return m_NextGroupName < m_Series.Count ? m_Series[m_NextGroupName].Name : "END";
            }
            if (command.StartsWith("GET_MEASUREMENT_PARAMETER="))
            {
                int index;
                bool known = int.TryParse(command.Substring("GET_MEASUREMENT_PARAMETER=".Length), out index) && index >= 0 && index < m_Parameters.Count;
                return known ? m_Parameters[index] : "err=61";
            }
            if (command.StartsWith("READ_CR_GROUP="))
            {
                m_ReadSeries = m_Series.Find(s => s.Name == command.Substring("READ_CR_GROUP=".Length));
                m_NextReading = 0;
                if (m_ReadSeries == null)
                {
                    return "err=17";
                }
                return "OK\r" + m_ReadSeries.Readings.Count + "\r" + string.Join("\r", m_ReadSeries.Header) + "\r";
            }
            if (command == "READ_CR_GROUP_NEXTDATA")
            {
                if (m_ReadSeries == null)
                {
                    return "err=52";
                }
                StringBuilder chunk = new StringBuilder();
                for (int i = 0; i < ReadingsPerChunk && m_NextReading < m_ReadSeries.Readings.Count; i++)
                {
                    chunk.Append(m_ReadSeries.Readings[m_NextReading++]).Append('\r');
                }
                if (m_NextReading == m_ReadSeries.Readings.Count)
                {
                    m_ReadSeries = null;
                    chunk.Append("GRP_END");
                }
                return chunk.ToString();
            }
            if (command == "SINGLE=0" || command == "STOP_SINGLE")
            {
                m_Measuring = command == "SINGLE=0";
                return "OK";
            }
            return "err=2";
        }
    }
}
