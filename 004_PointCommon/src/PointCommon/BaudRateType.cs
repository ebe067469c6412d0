/*
 * Names eight serial line speeds whose integer values equal the speed, so
 * (int)BaudRateType.Baud9600 is 9600. Each member has a LocalizableDescription keyed by its own
 * name and pointing at StringResources.
 */
namespace PointCommon
{
    using Localization;

    public enum BaudRateType
    {
        [LocalizableDescription("Baud300", typeof(StringResources))]
        Baud300 = 300,

        [LocalizableDescription("Baud600", typeof(StringResources))]
        Baud600 = 600,

        [LocalizableDescription("Baud1200", typeof(StringResources))]
        Baud1200 = 1200,

        [LocalizableDescription("Baud1800", typeof(StringResources))]
        Baud1800 = 1800,

        [LocalizableDescription("Baud2400", typeof(StringResources))]
        Baud2400 = 2400,

        [LocalizableDescription("Baud4800", typeof(StringResources))]
        Baud4800 = 4800,

        [LocalizableDescription("Baud9600", typeof(StringResources))]
        Baud9600 = 9600,

        /// <summary>
        /// This is the highest listed speed, and no member has value 0, so default(BaudRateType)
        /// names no speed.
        /// </summary>
        [LocalizableDescription("Baud19200", typeof(StringResources))]
        Baud19200 = 19200
    }
}
