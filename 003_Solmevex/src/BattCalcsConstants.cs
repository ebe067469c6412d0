/*
 * Supplies fixed constants for battery-life calculations: counts of time units, plus a battery
 * capacity and current draws that the constructor picks from a colour string and a modem type. The
 * capacity multiples and efficiency-scaled capacities are recomputed on every property read from
 * NominalInternal and the 94 percent efficiency, so they depend entirely on the constructor's
 * choice. Every field is readonly, so nothing changes after construction.
 */
using PointCommon;

namespace Solmevex
{
    public class BattCalcsConstants
    {
        /// <summary>
        /// Held as a whole percent, so every capacity that uses it multiplies first and then
        /// divides by 100.
        /// </summary>
        private readonly int _batteryEfficiency;
        private readonly int _secondsInMinute = 60;
        private readonly int _secondsInHour = 3600;
        private readonly int _secondsInDay = 86400;
        private readonly int _minutesInDay = 1440;
        private readonly int _hoursInDay = 24;
        private readonly int _daysInWeek = 7;
        /// <summary>
        /// This is not a whole number: 52.18 weeks times 7 days gives 365.26 days, so any yearly
        /// figure built from it is a double.
        /// </summary>
        private readonly double _weeksInYear = 52.18;
        private readonly int _nominalInternal;
        private readonly double _currentDrawSleep;
        private readonly double _currentDraw2gCall;
        private readonly double _currentDraw3gCall;
        private readonly double _currentDrawLoopSupply20Ma;
        private readonly double _sensorSupplyGain;
        private readonly double _cpuIdleCurrent;

        /// <summary>
        /// Only the exact, case-sensitive strings Solmevex+Yellow and Solmevex+Blue set the
        /// capacity and current fields, and only when the modem is not Quectelm95. Any other
        /// colour, a null colour, or a Quectelm95 modem leaves them all at 0, so NominalInternal
        /// and every Effective value read 0.
        /// </summary>
        public BattCalcsConstants(string colour, ModemType modem)
        {
            switch (colour)
            {
                case "Solmevex+Yellow":
                    if (modem != ModemType.Quectelm95)
                    {
                        _nominalInternal = 2400;
                        _currentDrawSleep = 0.0711;
                        _currentDraw2gCall = 0.2166;
                        _currentDraw3gCall = 0.384;
                        _currentDrawLoopSupply20Ma = 0;
                        _sensorSupplyGain = 1.8;
                        _cpuIdleCurrent = 0.007444;
                    }
                    break;
                // This branch sets the same values as the Yellow branch except for the capacity,
                // which is 28400 instead of 2400.
                case "Solmevex+Blue":
                    if (modem != ModemType.Quectelm95)
                    {
                        _nominalInternal = 28400;
                        _currentDrawSleep = 0.0711;
                        _currentDraw2gCall = 0.2166;
                        _currentDraw3gCall = 0.384;
                        _currentDrawLoopSupply20Ma = 0;
                        _sensorSupplyGain = 1.8;
                        _cpuIdleCurrent = 0.007444;
                    }
                    break;
            }
            // Set after the switch, so the efficiency is 94 for every colour and modem, including
            // inputs that matched no case.
            _batteryEfficiency = 94;
        }
        public int BatteryEfficiency { get { return _batteryEfficiency; } }
        public int SecondsInMinute { get { return _secondsInMinute; } }
        public int SecondsInHour { get { return _secondsInHour; } }
        public int SecondsInDay { get { return _secondsInDay; } }
        public int MinutesInDay { get { return _minutesInDay; } }
        public int HoursInDay { get { return _hoursInDay; } }
        public int DaysInWeek { get { return _daysInWeek; } }
        public double WeeksInYear { get { return _weeksInYear; } }
        public int NominalInternal { get { return _nominalInternal; } }
        /// <summary>
        /// Each of these returns NominalInternal times a whole multiple: 2x here, then 3x, 4x, 5x
        /// and 6x. For Solmevex+Yellow, NominalInternalPlusFour is 2400 + 2*2400 = 7200.
        /// </summary>
        public int NominalInternalPlusTwo { get { return NominalInternal + NominalInternal; } }
        public int NominalInternalPlusFour { get { return NominalInternal + 2 * NominalInternal; } }
        public int NominalInternalPlusSix { get { return NominalInternal + 3 * NominalInternal; } }
        public int NominalInternalPlusEight { get { return NominalInternal + 4 * NominalInternal; } }
        public int NominalInternalPlusTen { get { return NominalInternal + 5 * NominalInternal; } }

        /// <summary>
        /// This is integer arithmetic. Multiplying before dividing keeps precision, and the result
        /// is truncated. Solmevex+Yellow gives 2400*94/100 = 2256, and Solmevex+Blue gives 28400*94/100 =
        /// 26696.
        /// </summary>
        public int EffectiveInternal { get { return NominalInternal * BatteryEfficiency / 100; } }
        /// <summary>
        /// Each variant scales its own nominal multiple rather than EffectiveInternal, so
        /// truncation happens only once: for Yellow, PlusTwo is 4800*94/100 = 4512.
        /// </summary>
        public int EffectiveInternalPlusTwo { get { return NominalInternalPlusTwo * BatteryEfficiency / 100; } }
        public int EffectiveInternalPlusFour { get { return NominalInternalPlusFour * BatteryEfficiency / 100; } }
        public int EffectiveInternalPlusSix { get { return NominalInternalPlusSix * BatteryEfficiency / 100; } }
        public int EffectiveInternalPlusEight { get { return NominalInternalPlusEight * BatteryEfficiency / 100; } }
        /// <summary>
        /// The largest product here stays within int: for Blue, 6*28400 = 170400, times 94 is
        /// 16017600, which becomes 160176 after the division.
        /// </summary>
        public int EffectiveInternalPlusTen { get { return NominalInternalPlusTen * BatteryEfficiency / 100; } }
        /// <summary>
        /// These values are returned as stored, and each is 0 when the constructor matched no case.
        /// </summary>
        public double CurrentDrawSleep { get { return _currentDrawSleep; } }
        public double CurrentDraw2gCall { get { return _currentDraw2gCall; } }
        public double CurrentDraw3gCall { get { return _currentDraw3gCall; } }
        public double CurrentDrawLoopSupply20mA { get { return _currentDrawLoopSupply20Ma; } }
        public double SensorSupplyGain { get { return _sensorSupplyGain; } }
        public double CpuIdleCurrent { get { return _cpuIdleCurrent; } }
    }
}
