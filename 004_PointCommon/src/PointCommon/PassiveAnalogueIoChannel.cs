namespace PointCommon
{
    /// <summary>
    /// Channel wrapper for a passive analogue input (passive loop or plain analogue input pin); it
    /// carries only what every channel has.
    /// </summary>
    public class PassiveAnalogueIoChannel : IoChannel
    {
        public PassiveAnalogueIoChannel(ChannelType ct, int pinind, string pdbname)
            : base(ct, pinind, pdbname)
        {
        }
    }
}
