using Medina;

namespace PointCommon
{
    public partial class AnalogueScaling
    {
        /// <summary>
        /// Scaling of a voltage channel: the raw maximum is that of the channel type.
        /// </summary>
        public AnalogueScaling(IPointScaling ips, ChannelType channelType)
            : this(ips, GetRawMax(channelType))
        {
        }

        public void ApplyNewScaling(IPointScaling ips, ChannelType channelType)
        {
            ApplyNewScaling(ips, GetRawMax(channelType));
        }

        /// <summary>
        /// The raw maximum of a voltage channel type, as AnalogueInputPoint's
        /// SetScalingFactorsFromMultiplierAndOffset ranges them: 20000 for dB and return loss,
        /// 10000 for DC and 32767 for AC.
        /// </summary>
        internal static int GetRawMax(ChannelType channelType)
        {
            switch (channelType)
            {
                case ChannelType.AnalogueVoltagedB:
                case ChannelType.AnalogueVoltageReturnLoss:
                    return 20000;
                case ChannelType.AnalogueVoltageDc:
                    return 10000;
                default:
                    return 32767;
            }
        }
    }

    public partial class LevelChangeEvent
    {
        public void ApplyNewScaling(IPointScaling ips, ChannelType channelType)
        {
            ApplyNewScaling(ips, AnalogueScaling.GetRawMax(channelType));
        }
    }
}
