using System;
using System.Text;

namespace Medina
{
    /// <summary>
    /// Medina real world transport time type to replace C# DateTime
    /// </summary>
    public class Time
    {
        private byte _medinaHour; //!< Time for Medina in MedinaHour
        private byte _minute; //!< Time for Medina in Minutes
        private byte _second; //!< Time for Medina in Seconds
        private DateTime _cached; //!< Time for Medina as C#

        public Time()
        {
            _medinaHour = 0;
            _minute = 0;
            _second = 0;
            // Midnight on the base date, matching an hour of the week of 0.
            _cached = new DateTime(1, 1, 1, 0, 0, 0);
        }

        public Time(DateTime t)
        {
            _medinaHour = GetMedinaHours(t);
            _minute = (byte)t.Minute;
            _second = (byte)t.Second;
            _cached = t;
        }

        public Time(byte hours, byte minutes, byte seconds)
        {
            this._medinaHour = hours;
            this._minute = minutes;
            this._second = seconds;
            // DateTime rejects hours above 23, so only the hour of the day is kept here. Hour 86
            // is stored as 14:00 on the base date, and its weekday is lost.
            this._cached = new DateTime(1, 1, 1, hours % 24, minutes, seconds);
        }

        private static string defaultFormat = "s";

        private static DateTime _base = new DateTime(1, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        public static DateTime MedinaBase
        {
            get { return _base; }
        }

        public byte MedinaHour
        {
            get { return this._medinaHour; }
        }

        public byte Minute
        {
            get { return this._minute; }
        }

        public byte Second
        {
            get { return this._second; }
        }

        public DayOfWeek WeekDay
        {
            // Integer division turns the hour of the week back into a day, so hour 86 gives 86 /
            // 24 = 3, Wednesday.
            get { return (DayOfWeek)(this._medinaHour / 24); }
        }

        public DateTime AsDateTime
        {
            get { return this._cached; }
        }

        /// <summary>
        /// Get the medina hour for system time t
        /// </summary>
        /// <param name="t">C# date</param>
        /// <returns>Medina Hour</returns>
        public static byte GetMedinaHours(DateTime t)
        {
            // Hour of the week, 0..167: DayOfWeek (Sunday = 0) times 24 plus the hour. Wednesday
            // 14:00 gives 3 * 24 + 14 = 86, which always fits in a byte.
            return (byte)((int)t.DayOfWeek * 24 + t.Hour);
        }

        /// <summary>
        /// days since base time
        /// </summary>
        /// <param name="t">DateTime to convert into Julian</param>
        /// <returns>days since base time</returns>
        public static ushort GetJPDate(DateTime t)
        {
            // Dates before the base are rejected because the elapsed span would be negative. The
            // check compares ticks only and ignores Kind.
            if (t < MedinaBase)
            {
                StringBuilder b = new StringBuilder();
                b.AppendFormat("invalid conversion to msdefs::medina::Time value passed-in = [{0}] unspecified = [{1}] base = [{2}]", t.ToString(Time.defaultFormat), t.Kind, MedinaBase.ToString(Time.defaultFormat));
                throw new ArgumentOutOfRangeException("t", b.ToString());
            }
            TimeSpan elapsedTime = t - MedinaBase;
            // Whole days since the base date, cut to 16 bits, so counts above 65535 wrap around.
            return (ushort)elapsedTime.Days;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Prints the weekday name, then the hour of the day, so hour 86 shows as
            // WednesdayT14:mm:ss.
            sb.AppendFormat("{0}T{1:00}:{2:00}:{3:00}", WeekDay, this._medinaHour % 24, this._minute, this._second);
            return sb.ToString();
        }

        public string ToStringWithMedinaHours()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}T{1:00}:{2:00}:{3:00}[{4:00}]", WeekDay, this._medinaHour % 24, this._minute, this._second, this._medinaHour);
            return sb.ToString();
        }
    }
}
