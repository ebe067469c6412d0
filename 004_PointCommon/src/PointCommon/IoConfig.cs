/*
 * Records which PinType is assigned to each of seven connector pins, alongside the
 * per-channel-type counts kept by the ChannelCount base. It can check a configuration against
 * required counts or against a proposed pin set. Pin uses live in a seven-entry array indexed 0 to
 * 6, and GetPinNumber and GetPinIndex translate between those indexes and the physical pins 1, 2,
 * 4, 5, 6, 7 and 11. ToString combines the counts and the pin uses into one log string.
 */
using System;
using System.Linq;
using System.Text;
using PointCommon;

namespace PointCommon
{
    public partial class IoConfig : ChannelCount
    {
        // min and max, index less than 0 or greater than highest index are not valid
        public const int MinPinIndex = 0;
        /// <summary>
        /// The physical numbers behind these indexes skip 3, 8, 9 and 10, so from Pin4 onward an
        /// index is not simply the pin number minus one.
        /// </summary>
        public const int MaxPinIndex = 6;

        // these are array entries - not labels per se
        public const int Pin1 = 0;
        public const int Pin2 = 1;
        public const int Pin4 = 2;
        public const int Pin5 = 3;
        public const int Pin6 = 4;
        public const int Pin7 = 5;
        public const int Pin11 = 6;

        public const int NumberOfPins = Pin11 + 1;

        protected PinType[] _pinUses;

        /// <summary>
        /// No range check: an index outside 0 to 6 throws IndexOutOfRangeException.
        /// </summary>
        public PinType GetPinUse(int pinIndex)
        {
            return _pinUses[pinIndex];
        }

        public static string[] ChannelPrefix = { "1/", "2/", "", "4/", "4/", "4/", "11/", "", "4/", "G/",
                                                     "", "4/", "4/", "", "9/", "", "", ""};
        
        /// <summary>
        /// For example, index 2 (Pin4) gives 4; an index outside 0 to 6 falls through the switch
        /// and returns 0.
        /// </summary>
        public static int GetPinNumber(int pinIndex)
        {
            int _pinNumber = 0;
            switch( pinIndex) 
            {
                case Pin1:
                    _pinNumber = 1;
                    break;
                case Pin2:
                    _pinNumber = 2;
                    break;
                case Pin4:
                    _pinNumber = 4;
                    break;
                case Pin5:
                    _pinNumber = 5;
                    break;
                case Pin6:
                    _pinNumber = 6;
                    break;
                case Pin7:
                    _pinNumber = 7;
                    break;
                case Pin11:
                    _pinNumber = 11;
                    break;
            }
            return _pinNumber;
        }

        /// <summary>
        /// For example, 11 gives 6; an unlisted number such as 3 also returns 0, the same as pin 1.
        /// </summary>
        public static int GetPinIndex(int pinNumber)
        {
            int _pinIndex = 0;
            switch( pinNumber) 
            {
                case 1:
                    _pinIndex = Pin1;
                    break;
                case 2:
                    _pinIndex = Pin2;
                    break;
                case 4:
                    _pinIndex = Pin4;
                    break;
                case 5:
                    _pinIndex = Pin5;
                    break;
                case 6:
                    _pinIndex = Pin6;
                    break;
                case 7:
                    _pinIndex = Pin7;
                    break;
                case 11:
                    _pinIndex = Pin11;
                    break;
            }
            return _pinIndex;
        }

        /// <summary>
        /// Copies the first seven entries into a new array, so pinAllocations must hold at least
        /// seven, ordered by pin index.
        /// </summary>
        public IoConfig(ChannelCount channelConfigs, PinType[] pinAllocations) : base(channelConfigs)
        {
            _pinUses = new PinType[NumberOfPins];

            for (int i = Pin1; i <= Pin11; i++ )
            {
                _pinUses[i] = pinAllocations[i];
            }
        }

        /// <summary>
        /// The pin uses are copied into a fresh array, so the copy and the source do not share
        /// storage.
        /// </summary>
        protected IoConfig(IoConfig ic) : base(ic)
        {
            _pinUses = new PinType[NumberOfPins];

            _pinUses[Pin1] = ic._pinUses[Pin1];
            _pinUses[Pin2] = ic._pinUses[Pin2];
            _pinUses[Pin4] = ic._pinUses[Pin4];
            _pinUses[Pin5] = ic._pinUses[Pin5];
            _pinUses[Pin6] = ic._pinUses[Pin6];
            _pinUses[Pin7] = ic._pinUses[Pin7];
            _pinUses[Pin11] = ic._pinUses[Pin11];
        }

        // This checks whether the channel counts match the required channel counts
        public bool IsProposedIoConfigMatch(ChannelCount requiredIoCount)
        {
            bool _foundResult = true; // May as well assume it is true until we find a non-match

            // Does not stop at the first mismatch, so a single differing count, for example one
            // extra DO, gives false.
            foreach (ChannelType ct in Enum.GetValues(typeof(PointCommon.ChannelType)))
            {
                if( GetChannelCount(ct) != requiredIoCount.GetChannelCount(ct))
                {
                    _foundResult = false;
                }
            }

            return _foundResult;
        }

        public bool IsMatchingPinSet(PinType[] pins)
        {
            // True only when all seven entries are equal; a differing Pin4 returns false before
            // the other entries are read.
            if( pins[Pin4] == _pinUses[Pin4])
            {
                if(     pins[Pin5] == _pinUses[Pin5]
                    &&  pins[Pin6] == _pinUses[Pin6]
                    &&  pins[Pin7] == _pinUses[Pin7]
                    &&  pins[Pin11] == _pinUses[Pin11]
                    &&  pins[Pin1] == _pinUses[Pin1]
                    &&  pins[Pin2] == _pinUses[Pin2])
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            StringBuilder logMessage = new StringBuilder();
            // Counts follow the fixed order AI, AO, DI, DO, CI, CO, for example
            // "counts:1,0,2,0,0,0".
            logMessage.Append("counts:").Append(GetChannelCount(ChannelType.AI))
                                            .Append(",").Append(GetChannelCount(ChannelType.AO))
                                            .Append(",").Append(GetChannelCount(ChannelType.DI))
                                            .Append(",").Append(GetChannelCount(ChannelType.DO))
                                            .Append(",").Append(GetChannelCount(ChannelType.CI))
                                            .Append(",").Append(GetChannelCount(ChannelType.CO));
            logMessage.Append(System.Environment.NewLine + "; ");

            // Each pin is shown as its physical number and its PinType, for example " 11:"
            // followed by the value.
            for (int pinind = IoConfig.Pin1; pinind <= IoConfig.Pin11; pinind += 1)
            {
                logMessage.Append(" " + IoConfig.GetPinNumber(pinind) + ":" + _pinUses[pinind].ToString());
            }

            return logMessage.ToString();
        }
    }
}
