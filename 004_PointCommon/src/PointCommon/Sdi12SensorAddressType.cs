/*
 * Lists SDI-12 sensor addresses whose implicit values match the digit in each name, so
 * SensorAddress7 is 7. Only digit addresses 0 to 9 are named. Casting a value outside that range
 * gives an unnamed value.
 */
namespace PointCommon
{
    using Localization;

    public enum Sdi12SensorAddressType
    {
        [LocalizableDescription("SensorAddress0", typeof(StringResources))]
        SensorAddress0 = 0,

        [LocalizableDescription("SensorAddress1", typeof(StringResources))]
        SensorAddress1,

        [LocalizableDescription("SensorAddress2", typeof(StringResources))]
        SensorAddress2,

        [LocalizableDescription("SensorAddress3", typeof(StringResources))]
        SensorAddress3,

        [LocalizableDescription("SensorAddress4", typeof(StringResources))]
        SensorAddress4,

        [LocalizableDescription("SensorAddress5", typeof(StringResources))]
        SensorAddress5,

        [LocalizableDescription("SensorAddress6", typeof(StringResources))]
        SensorAddress6,

        [LocalizableDescription("SensorAddress7", typeof(StringResources))]
        SensorAddress7,

        [LocalizableDescription("SensorAddress8", typeof(StringResources))]
        SensorAddress8,

        /// <summary>
        /// This is the last member, value 9. A member added after the trailing comma would take 10.
        /// </summary>
        [LocalizableDescription("SensorAddress9", typeof(StringResources))]
        SensorAddress9,
    }
}
