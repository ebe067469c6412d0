/*
 * Each nonzero event class is a single bit: One 1, Two 2, Three 4 and None 8, not 3 and 4. Zero is
 * 0 and sets no bit.
 */
namespace PointCommon
{
    using Localization;

    public enum EventClassType
    {
        [LocalizableDescription("Zero", typeof(StringResources))]
        Zero = 0,

        [LocalizableDescription("One", typeof(StringResources))]
        One = 1,

        [LocalizableDescription("Two", typeof(StringResources))]
        Two = 2,

        [LocalizableDescription("Three", typeof(StringResources))]
        Three = 4,

        [LocalizableDescription("None", typeof(StringResources))]
        None = 8
    }
}
