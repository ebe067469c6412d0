using System;

namespace Medina
{
    public class PointBlue3gRtu : TalnoVelRtu
    {
        public PointBlue3gRtu()
        {
            _hwType = HardwareType.Blue3gRtu;
            _swType = SoftwareType.ColourRtu;
            _trendStatTypes = new TrendStatistic[1] { new TrendStatistic(TrendStatisticType.SignalStrengthLookupThreeG) };

            InitialiseCommonProperties();
        }

        public PointBlue3gRtu(Rtu existing)
            : base(existing)
        {
            // The types are set after the base copy, so this model's values replace whatever was
            // taken from the existing Rtu.
            _hwType = HardwareType.Blue3gRtu;
            _swType = SoftwareType.ColourRtu;
            _trendStatTypes = new TrendStatistic[1] { new TrendStatistic(TrendStatisticType.SignalStrengthLookupThreeG) };

            InitialiseCommonProperties();
        }

        protected override void InitialiseAdditionalProperties()
        {
            SetAdditionalScaling();
        }

        protected override void SetAdditionalScaling()
        {
            // Four extra scalings are always appended, before the lookup slots are checked.
            AddAnalogueScaling(String.Empty /* name */, false, false, false, 0, 0, 1);
            AddAnalogueScaling(String.Empty /* name */, false, false, false, 0, 0, 1);
            AddAnalogueScaling(String.Empty /* name */, false, false, false, 0, 0, 1);
            AddAnalogueScaling(String.Empty /* name */, false, false, false, 0, 0, 1);

            // We need default scaling to pass validation during configuration.
            // Once the lookup table has been loaded this will be replaced
            if (NumberOfAnalogues >= 17) { _analoguePoints[8].Scale = GetSignalStrengthLookupThreeG(); }
            if (NumberOfAnalogues >= 18) { _analoguePoints[9].Scale = GetSignalQualityLookupThreeG(); }
            // Slots 10 and 11 both get the signal strength lookup, but only once at least 20
            // analogues exist.
            if (NumberOfAnalogues >= 20) { _analoguePoints[10].Scale = GetSignalStrengthLookupThreeG();
                                           _analoguePoints[11].Scale = GetSignalStrengthLookupThreeG(); }
            // A fifth extra scaling is appended only when there are 21 or more analogues.
            if (NumberOfAnalogues >= 21) { AddAnalogueScaling(String.Empty /* name */, false, false, false, 0, 0, 1); }
        }

        /// <summary>
        /// Left empty on purpose, so the inherited point processing never runs for this model.
        /// </summary>
        public override void ProcessPoints()
        {
        }
    }
}
