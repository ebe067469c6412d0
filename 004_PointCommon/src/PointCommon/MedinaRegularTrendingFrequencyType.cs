/*
 * Lists regular trending frequencies, and each described member's value equals the number in its
 * name. So MedinaRegularTrendingFrequency15 is 15 and the largest is 1440. The values are sparse,
 * so casting a number such as 10 gives an unnamed value. Two extra members without descriptions
 * sit just above that range.
 */
namespace PointCommon
{
    using Localization;

    public enum MedinaRegularTrendingFrequencyType
    {
        /// <summary>
        /// Zero is a named, described member, so default of this type is a valid choice.
        /// </summary>
        [LocalizableDescription("MedinaRegularTrendingFrequency0", typeof(StringResources))]
        MedinaRegularTrendingFrequency0 = 0,

        [LocalizableDescription("MedinaRegularTrendingFrequency1", typeof(StringResources))]
        MedinaRegularTrendingFrequency1 = 1,

        [LocalizableDescription("MedinaRegularTrendingFrequency5", typeof(StringResources))]
        MedinaRegularTrendingFrequency5 = 5,

        [LocalizableDescription("MedinaRegularTrendingFrequency15", typeof(StringResources))]
        MedinaRegularTrendingFrequency15 = 15,

        [LocalizableDescription("MedinaRegularTrendingFrequency30", typeof(StringResources))]
        MedinaRegularTrendingFrequency30 = 30,

        [LocalizableDescription("MedinaRegularTrendingFrequency60", typeof(StringResources))]
        MedinaRegularTrendingFrequency60 = 60,

        [LocalizableDescription("MedinaRegularTrendingFrequency180", typeof(StringResources))]
        MedinaRegularTrendingFrequency180 = 180,

        [LocalizableDescription("MedinaRegularTrendingFrequency360", typeof(StringResources))]
        MedinaRegularTrendingFrequency360 = 360,

        [LocalizableDescription("MedinaRegularTrendingFrequency720", typeof(StringResources))]
        MedinaRegularTrendingFrequency720 = 720,
        
        [LocalizableDescription("MedinaRegularTrendingFrequency1440", typeof(StringResources))]
        MedinaRegularTrendingFrequency1440 = 1440,

        // Members the callers name that have no counterpart above.
        eMedina = 1441,
        /// <summary>
        /// Follows eMedina (1441) implicitly and so takes 1442. Both lie above 1440 and carry no
        /// description.
        /// </summary>
        EventOnlyNoClose
    }
}
