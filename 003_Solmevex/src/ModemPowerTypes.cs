namespace Solmevex
{
    /// <summary>
    /// The modem power settings (PointConfiguration.ModemPowerSelected) under the names TabSetMedina
    /// tests; TabSetDnp3 tests the same texts written out.
    /// </summary>
    public static class ModemPowerTypes
    {
        public const string AlwaysOn = "On";
        public const string Battery_1 = "Pulsed";
        public const string Battery_2 = "Continuous";
    }
}
