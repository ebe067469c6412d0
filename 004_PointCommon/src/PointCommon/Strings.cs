using System;

namespace PointCommon
{
    /// <summary>
    /// Property names raised in change notices (they must equal the properties' own names) and the
    /// texts of the points' ToString.
    /// </summary>
    public static class Strings
    {
        public const string PointClass_PropertyIsConfigured = "IsConfigured";
        public const string PointClass_PropertyIsSelectedForUse = "IsSelectedForUse";
        public const string PointClass_PropertyNumber = "Number";
        public const string PointClass_PropertyGroupNumber = "GroupNumber";
        public const string PointClass_PropertyName = "Name";
        public const string PointClass_PropertyShortDescription = "DescriptionShort";
        public const string PointClass_PropertyLongDescription = "DescriptionLong";
        public const string PointClass_PropertyShowDescriptionLong = "ShowDescriptionLong";
        public const string PointClass_PropertyDefaultVariation = "DefaultVariation";
        public const string PointClass_PropertyDefaultEventVariation = "DefaultEventVariation";
        public const string PointClass_PropertyDefaultEventClass = "DefaultEventClass";
        public const string PointClass_PropertyEventMode = "EventMode";
        public const string PointClass_PropertyCurrentTrend = "CurrentTrend";
        public const string PointClass_PropertyCurrentTrend_Period = "Period=";
        public const string PointClass_PropertyCurrentTrend_Alignment = " Alignment=";
        public const string PointClass_PropertyNature = "Nature";
        public const string PointClass_PropertyUnscaledUnits = "UnscaledUnits";
        public const string PointClass_PropertyWitsActionOnOnlineFlag = "WitsActionOnOnlineFlag";
        public const string PointClass_PropertyWitsActionOnOverrangeFlag = "WitsActionOnOverrangeFlag";
        public const string PointClass_PropertyWitsActionOnCommLostFlag = "WitsActionOnCommLostFlag";
        public const string PointViewModel_PropertyOnScan = "OnScan";
        public const string TrendClass_PropertyEnabled = "Enabled";
        public const string TrendClass_PropertyPeriod = "Period";
        public const string TrendClass_PropertyAlignment = "Alignment";
        public const string TrendClass_PropertyEventClass = "EventClass";
        public const string TrendClass_PropertyDefaultTrendVariation = "DefaultTrendVariation";
        public const string PointClass_DefaultUnits = "";
        public const string StringPoint_ExceptionSetInvalidEventMode = "Invalid argument to StringPoint.set_EventMode: ";
        public const string Compound_Delimiter = ".";
        public const string Subvalue_Delimiter = "=";
        public const string True = "True";
        public const string False = "False";
        public const string CDefaultTimespanFormat = "c";
        public static readonly string NewLine = Environment.NewLine;
    }
}
