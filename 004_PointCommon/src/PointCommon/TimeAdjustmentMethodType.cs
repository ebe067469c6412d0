namespace PointCommon
{
    using Localization;

    /// <summary>
    /// The values run opposite to declaration order: Drift is 1 and Jump is 0, so an unset value
    /// selects Jump.
    /// </summary>
    public enum TimeAdjustmentMethodType
    {
        // A value of 1 indicates that 'drift' method should be used when making time adjustments
        [LocalizableDescription("Drift", typeof(StringResources))]
        Drift = 1,

        // A value of 0 indicates that instantaneous 'jump' method should be used when making time adjustments
        [LocalizableDescription("Jump", typeof(StringResources))]
        Jump = 0,

        // Other names the callers use for the members above.
        SetTime = Jump
    }
}
