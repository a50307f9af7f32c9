using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace MelroNix
{
    /// <summary>
    /// Reads the MelroNix knock monitor over a serial port. The monitor sends one ASCII line per
    /// reading: twelve comma-separated numbers in the order of the getters below. Each whole
    /// reading replaces the last one and raises dataReceivedEvent on the reading thread.
    /// </summary>
    public class DAMReader
    {
        private volatile SerialPort port;
        private volatile double[] reading = new double[12];

        public event EventHandler dataReceivedEvent;

        public bool Connected
        {
            get
            {
                SerialPort p = port;
                return p != null && p.IsOpen;
            }
        }

        /// <summary>
        /// Closes an earlier connection, then opens portName and reads it on a background thread
        /// until nothing arrives for timeoutSeconds or the port fails. Never throws: a port that
        /// cannot be opened leaves Connected false.
        /// </summary>
        public void Connect(string portName, int timeoutSeconds)
        {
            port?.Close();
            port = null;
            try
            {
                SerialPort p = new SerialPort(portName);
                p.ReadTimeout = timeoutSeconds * 1000;
                p.Open();
                port = p;
                new Thread(() => Read(p)) { IsBackground = true }.Start();
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
            }
        }

        private void Read(SerialPort p)
        {
            StringBuilder line = new StringBuilder();
            try
            {
                // ReadByte gives -1 once the other end has hung up.
                for (int b = p.ReadByte(); b >= 0; b = p.ReadByte())
                {
                    if (b != '\n')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    Take(line.ToString().Split(','));
                    line.Clear();
                }
            }
            catch (Exception e) when (e is TimeoutException || e is IOException || e is InvalidOperationException)
            {
            }
            p.Close();
        }

        /// <summary>
        /// Keeps a line that is exactly twelve numbers as the latest reading; any other line is skipped.
        /// </summary>
        private void Take(string[] fields)
        {
            double[] next = new double[12];
            if (fields.Length != next.Length)
                return;
            for (int i = 0; i < next.Length; i++)
                if (!double.TryParse(fields[i], NumberStyles.Float, CultureInfo.InvariantCulture, out next[i]))
                    return;
            reading = next;
            dataReceivedEvent?.Invoke(this, EventArgs.Empty);
        }

        public double GetMAP() { return reading[0]; }
        public double GetRPM() { return reading[1]; }
        public double GetRaw() { return reading[2]; }
        public double GetSND() { return reading[3]; }
        public double GetSNDL() { return reading[4]; }
        public double GetSNDR() { return reading[5]; }
        public double GetDuty() { return reading[6]; }
        public double GetThresh() { return reading[7]; }
        public double GetOutLevel() { return reading[8]; }
        public double GetDistance() { return reading[9]; }
        public double GetKnockCountL() { return reading[10]; }
        public double GetKnockCountR() { return reading[11]; }
    }
}
