using System;
using System.Text;

namespace Medina
{
    /// <summary>
    /// One entry of an alert read response: its type, time, series number and, for point alerts,
    /// the point, its state and value.
    /// </summary>
    public class Alert
    {
        public AlertType Type;
        public DateTime Time;
        public UInt16 Series;
        public bool Alarm;
        public AlertState State;
        public UInt16 Point;
        public UInt16 Value;
        public string PstnNumber;

        /// <summary>
        /// A PSTN fail entry carries the 17 byte number that failed; unused bytes are zero.
        /// </summary>
        public void SetPstnNumber(byte[] buf, int index)
        {
            PstnNumber = Encoding.ASCII.GetString(buf, index, 17).TrimEnd('\0');
        }
    }
}
