using System;

namespace Medina
{
    /// <summary>
    /// One entry of a big alert read response. The time is set from the entry and may be moved
    /// onto a later day by Rtu.AddAlerts.
    /// </summary>
    public class AlertBig
    {
        public DateTime alertTime;
        public UInt16 Series;
        public bool Alarm;
        public AlertState State;
        public UInt16 Point;
        public Int32 Value;
    }
}
