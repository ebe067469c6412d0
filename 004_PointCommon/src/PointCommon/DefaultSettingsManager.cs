using System.Collections.Generic;

namespace PointCommon
{
    /// <summary>
    /// Settings of a new point that have a default.
    /// </summary>
    public enum DefaultableParameter
    {
        OnCausesContact,
        OffCausesContact,
        OnCausesDynamicDialin,
        OffCausesDynamicDialin,
        OnDeadband,
        OffDeadband,
        WitsActionDi,
        RolloverCausesContact
    }

    /// <summary>
    /// Default values given to new points: a flag is stored as Consts.TRUE or Consts.FALSE, a
    /// deadband as an int and a WITS action as a WitsActionType. Nothing triggers by default.
    /// </summary>
    public static class DefaultSettingsManager
    {
        private static readonly Dictionary<DefaultableParameter, object> defaults = new Dictionary<DefaultableParameter, object>
        {
            { DefaultableParameter.OnCausesContact, Consts.FALSE },
            { DefaultableParameter.OffCausesContact, Consts.FALSE },
            { DefaultableParameter.OnCausesDynamicDialin, Consts.FALSE },
            { DefaultableParameter.OffCausesDynamicDialin, Consts.FALSE },
            { DefaultableParameter.OnDeadband, 0 },
            { DefaultableParameter.OffDeadband, 0 },
            { DefaultableParameter.WitsActionDi, WitsActionType.NoAction },
            { DefaultableParameter.RolloverCausesContact, Consts.FALSE }
        };

        public static object GetDefaultValue(DefaultableParameter parameter)
        {
            return defaults[parameter];
        }
    }

    public static class Consts
    {
        public const string TRUE = "TRUE";
        public const string FALSE = "FALSE";

        /// <summary>
        /// Event mode of binary and counter inputs: events carry their time of occurrence.
        /// </summary>
        public const int MILLISECONDS_TIME_OF_OCCURRENCE = (int)PointEventModeType.TIME_OF_OCCURRENCE;
    }
}
