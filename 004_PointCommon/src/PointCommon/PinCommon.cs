namespace PointCommon
{
    /// <summary>
    /// Pin counts, channel types and port indexes shared by the pin allocation code. PinCount is
    /// the seven-pin connector of IoConfig. The port indexes follow the order in which
    /// AllocatedIoConfig.CreateFromPinUses lists the ports, each port group in A, B, C order.
    /// </summary>
    public static class PinCommon
    {
        public const int PinCount = IoConfig.NumberOfPins;

        public const int DiChannel = (int)ChannelType.DigitalInput;
        public const int AiChannel = (int)ChannelType.ActiveLoop;
        public const int PiChannel = (int)ChannelType.PassiveLoop;
        public const int CiChannel = (int)ChannelType.CounterInput;
        public const int RsChannel = (int)ChannelType.ActiveVoltage;
        public const int MbChannel = (int)ChannelType.ModbusRS232;
        public const int SdChannel = (int)ChannelType.Sdi12;
        public const int MaChannel = (int)ChannelType.DorsaNix;
        public const int MtChannel = (int)ChannelType.PeldevexCT;
        public const int MsChannel = (int)ChannelType.Mainstream;
        public const int SmChannel = (int)ChannelType.Sdi12Multidrop;

        public const int CI1A_IoPort = 0;
        public const int CI1B_IoPort = 1;
        public const int CI1C_IoPort = 2;
        public const int DI1A_IoPort = 3;
        public const int DI1B_IoPort = 4;
        public const int AI1A_IoPort = 5;
        public const int AI1B_IoPort = 6;
        public const int AI1C_IoPort = 7;
        public const int AI2A_IoPort = 8;
        public const int AI2B_IoPort = 9;
        public const int AI3A_IoPort = 10;
        public const int AI3B_IoPort = 11;
        public const int AI4A_IoPort = 12;
        public const int AI4B_IoPort = 13;
        public const int AI5A_IoPort = 14;
        public const int AI5B_IoPort = 15;
        public const int PI1A_IoPort = 16;
        public const int PI1B_IoPort = 17;
        public const int PI1C_IoPort = 18;
        public const int PI2A_IoPort = 19;
        public const int PI2B_IoPort = 20;
        public const int PI2C_IoPort = 21;
        public const int PI3A_IoPort = 22;
        public const int PI3B_IoPort = 23;
        public const int PI3C_IoPort = 24;
        public const int PI4A_IoPort = 25;
        public const int PI4B_IoPort = 26;
        public const int PI4C_IoPort = 27;
        public const int PI5A_IoPort = 28;
        public const int PI5B_IoPort = 29;
        public const int PI5C_IoPort = 30;
        public const int CI2A_IoPort = 31;
        public const int CI5C_IoPort = 32;
        public const int DI12B_IoPort = 33;
        public const int AI20B_IoPort = 34;
        public const int DO1_IoPort = 35;
        public const int DO1R_IoPort = 36;
    }
}
