/*
 * Lists event modes numbered implicitly 0 to 4, with NoEvent as 0 and so the default. Every later
 * name is an alias for one of those five values, so converting such a value to a string may give a
 * different name.
 */
namespace PointCommon
{
    using Localization;

    public enum PointEventModeType
    {
        [LocalizableDescription("NoEvent", typeof(StringResources))]
        NoEvent,

        [LocalizableDescription("ValueChange", typeof(StringResources))]
        ValueChange,

        [LocalizableDescription("LevelChange", typeof(StringResources))]
        LevelChange,

        [LocalizableDescription("StateChange", typeof(StringResources))]
        StateChange,

        [LocalizableDescription("RolloverChange", typeof(StringResources))]
        RolloverChange,

        // Other names the callers use for the members above.
        None = NoEvent,
        NoFilter = NoEvent,
        OnChange = ValueChange,
        CosOnContactUpdated = ValueChange,
        SAME_AS_STATIC = ValueChange,
        CosOnRange = LevelChange,
        ChangeEvent = StateChange,
        /// <summary>
        /// TIME_OF_OCCURRENCE and ChangeEvent both equal StateChange, value 3.
        /// </summary>
        TIME_OF_OCCURRENCE = StateChange
    }
}
