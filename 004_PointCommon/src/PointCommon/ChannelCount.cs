using System;
using System.Linq;

namespace PointCommon
{
    /// <summary>
    /// Number of channels of each ChannelType. The seventeen-value constructor takes the counts
    /// in ChannelType order, DigitalInput (0) to Sdi12Multidrop (16); the other types start at 0.
    /// </summary>
    public class ChannelCount
    {
        private readonly int[] _counts;

        public ChannelCount()
        {
            _counts = new int[Enum.GetValues(typeof(ChannelType)).Cast<int>().Max() + 1];
        }

        public ChannelCount(ChannelCount channelCount) : this()
        {
            Array.Copy(channelCount._counts, _counts, _counts.Length);
        }

        public ChannelCount(int digitalInput, int activeVoltage, int activeLoop, int passiveLoop, int passiveVoltage,
            int counterInput, int digitalOutput, int hart, int uart, int modbusRS232, int modbusRS485Full,
            int modbusRS485Half, int sdi12, int dorsaNix, int peldevexCT, int mainstream, int sdi12Multidrop) : this()
        {
            int[] counts = { digitalInput, activeVoltage, activeLoop, passiveLoop, passiveVoltage, counterInput,
                digitalOutput, hart, uart, modbusRS232, modbusRS485Full, modbusRS485Half, sdi12, dorsaNix,
                peldevexCT, mainstream, sdi12Multidrop };
            Array.Copy(counts, _counts, counts.Length);
        }

        /// <summary>
        /// Number of channel types counted.
        /// </summary>
        public int Length
        {
            get { return _counts.Length; }
        }

        public int GetChannelCount(ChannelType channelType)
        {
            return _counts[(int)channelType];
        }

        public void SetChannelCount(ChannelType channelType, int count)
        {
            _counts[(int)channelType] = count;
        }

        public void AddChannel(ChannelType channelType)
        {
            _counts[(int)channelType]++;
        }

        public int GetTotalChannelCount()
        {
            return _counts.Sum();
        }

        public int DiCount
        {
            get { return GetChannelCount(ChannelType.DigitalInput); }
            set { SetChannelCount(ChannelType.DigitalInput, value); }
        }

        public int CiCount
        {
            get { return GetChannelCount(ChannelType.CounterInput); }
            set { SetChannelCount(ChannelType.CounterInput, value); }
        }

        public int ActiveLoopCount
        {
            get { return GetChannelCount(ChannelType.ActiveLoop); }
            set { SetChannelCount(ChannelType.ActiveLoop, value); }
        }

        public int PassiveLoopCount
        {
            get { return GetChannelCount(ChannelType.PassiveLoop); }
            set { SetChannelCount(ChannelType.PassiveLoop, value); }
        }

        public int ActiveVoltageCount
        {
            get { return GetChannelCount(ChannelType.ActiveVoltage); }
            set { SetChannelCount(ChannelType.ActiveVoltage, value); }
        }

        public int PassiveVoltageCount
        {
            get { return GetChannelCount(ChannelType.PassiveVoltage); }
            set { SetChannelCount(ChannelType.PassiveVoltage, value); }
        }

        public int ModbusRS232Count
        {
            get { return GetChannelCount(ChannelType.ModbusRS232); }
            set { SetChannelCount(ChannelType.ModbusRS232, value); }
        }

        public int ModbusRS485FullCount
        {
            get { return GetChannelCount(ChannelType.ModbusRS485Full); }
            set { SetChannelCount(ChannelType.ModbusRS485Full, value); }
        }

        public int ModbusRS485HalfCount
        {
            get { return GetChannelCount(ChannelType.ModbusRS485Half); }
            set { SetChannelCount(ChannelType.ModbusRS485Half, value); }
        }

        public int SDI12Count
        {
            get { return GetChannelCount(ChannelType.Sdi12); }
            set { SetChannelCount(ChannelType.Sdi12, value); }
        }

        public int DorsaNixCount
        {
            get { return GetChannelCount(ChannelType.DorsaNix); }
            set { SetChannelCount(ChannelType.DorsaNix, value); }
        }

        public int PeldevexCTCount
        {
            get { return GetChannelCount(ChannelType.PeldevexCT); }
            set { SetChannelCount(ChannelType.PeldevexCT, value); }
        }

        public int MainstreamCount
        {
            get { return GetChannelCount(ChannelType.Mainstream); }
            set { SetChannelCount(ChannelType.Mainstream, value); }
        }

        public int SDI12MultidropCount
        {
            get { return GetChannelCount(ChannelType.Sdi12Multidrop); }
            set { SetChannelCount(ChannelType.Sdi12Multidrop, value); }
        }
    }
}
