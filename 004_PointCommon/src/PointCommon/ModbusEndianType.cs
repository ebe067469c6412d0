/*
 * Lists four ordering combinations whose values are not in declaration order. LittleBig is 0 and
 * so is the default, BigBig is 1, LittleLittle is 2 and BigLittle is 3.
 */
namespace PointCommon
{
    using Localization;

    public enum ModbusEndianType
    {
        [LocalizableDescription("BigBig", typeof(StringResources))]
        BigBig = 1,

        [LocalizableDescription("LittleBig", typeof(StringResources))]
        LittleBig = 0,

        [LocalizableDescription("BigLittle", typeof(StringResources))]
        BigLittle = 3,

        [LocalizableDescription("LittleLittle", typeof(StringResources))]
        LittleLittle = 2,

        // Other names the callers use for the members above.
        MostSignificantFirst = BigBig,
        /// <summary>
        /// Down shares its value 2 with LittleLittle.
        /// </summary>
        Down = LittleLittle
    }
}
