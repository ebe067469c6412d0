/*
 * Lists WITS actions: NoAction is 0, RaiseEvent is 2 and RaiseEventAndContactMaster is 3. No
 * member has the value 1. None and Null are aliases for 0, and Value is an alias for RaiseEvent.
 */
namespace PointCommon
{
    using Localization;

    public enum WitsActionType
    {
        [LocalizableDescription("NoAction", typeof(StringResources))]
        NoAction = 0,

        [LocalizableDescription("RaiseEvent", typeof(StringResources))]
        RaiseEvent = 2,

        [LocalizableDescription("RaiseEventAndContactMaster", typeof(StringResources))]
        RaiseEventAndContactMaster = 3,

        // Other names the callers use for the members above.
        None = NoAction,
        Null = NoAction,
        Value = RaiseEvent
    }
}
