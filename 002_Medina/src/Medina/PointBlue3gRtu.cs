/*
 * Sets up one kind of RTU on top of TalnoVelRtu. Both constructors set the hardware type, the
 * software type and a single three-G signal-strength trend statistic, then call
 * InitialiseCommonProperties. SetAdditionalScaling appends analogue scalings read from resource
 * constants. It also places lookup scales on analogue points 8 to 11, depending on
 * NumberOfAnalogues. ProcessPoints is overridden with an empty body.
 */
using System;
using Support;

namespace Medina
{
    public class PointBlue3gRtu : TalnoVelRtu
    {
        /// <summary>
        /// The type fields are assigned before InitialiseCommonProperties runs, so anything it
        /// reads from them already holds this unit's values.
        /// </summary>
        public PointBlue3gRtu()
        {
            _hwType = HardwareType.Blue3gRtu;
            _swType = SoftwareType.ColourRtu;
            _trendStatTypes = new TrendStatistic[1] { new TrendStatistic(TrendStatisticType.SignalStrengthLookupThreeG) };

            InitialiseCommonProperties();
        }

        /// <summary>
        /// Whatever the base copy constructor left in the hardware type, software type and trend
        /// statistic fields is replaced with this unit's values.
        /// </summary>
        public PointBlue3gRtu(Rtu existing)
            : base(existing)
        {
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
            // The scalings of the Orange 3G unit, which the program treats alike (HelperSupportedFeatures).
            AddAnalogueScaling(ConstantResources.ReadInt32(10070), ConstantResources.ReadInt32(10074) != 0,
                ConstantResources.ReadInt32(10078), ConstantResources.ReadInt32(10082),
                ConstantResources.ReadDouble(10086), ConstantResources.ReadDouble(10094),
                StringResources.ReadString(32131));
            // Each call reads four Int32 and two double constants laid out consecutively, so each
            // block spans 4×4 + 2×8 = 32 bytes (10070 to 10102). This and the next two use label
            // 32136, while the first uses 32131.
            AddAnalogueScaling(ConstantResources.ReadInt32(10102), ConstantResources.ReadInt32(10106) != 0,
                ConstantResources.ReadInt32(10110), ConstantResources.ReadInt32(10114),
                ConstantResources.ReadDouble(10118), ConstantResources.ReadDouble(10126),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(10134), ConstantResources.ReadInt32(10138) != 0,
                ConstantResources.ReadInt32(10142), ConstantResources.ReadInt32(10146),
                ConstantResources.ReadDouble(10150), ConstantResources.ReadDouble(10158),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(10166), ConstantResources.ReadInt32(10170) != 0,
                ConstantResources.ReadInt32(10174), ConstantResources.ReadInt32(10178),
                ConstantResources.ReadDouble(10182), ConstantResources.ReadDouble(10190),
                StringResources.ReadString(32136));

            // We need default scaling to pass validation during configuration.
            // Once the lookup table has been loaded this will be replaced
            if (NumberOfAnalogues >= 17) { _analoguePoints[8].Scale = GetSignalStrengthLookupThreeG(); }
            if (NumberOfAnalogues >= 18) { _analoguePoints[9].Scale = GetSignalQualityLookupThreeG(); }
            // The thresholds add up: with 18 analogues, only points 8 and 9 get lookups, and 19
            // behaves the same as 18. With 20 or more, points 8 to 11 are all set.
            if (NumberOfAnalogues >= 20) { _analoguePoints[10].Scale = GetSignalStrengthLookupThreeG();
                                           _analoguePoints[11].Scale = GetSignalStrengthLookupThreeG(); }
            // With 21 or more analogues, a fifth scaling is appended after the lookups, read from
            // the block at 10230.
            if (NumberOfAnalogues >= 21) { AddAnalogueScaling(ConstantResources.ReadInt32(10230), ConstantResources.ReadInt32(10234) != 0,
                    ConstantResources.ReadInt32(10238), ConstantResources.ReadInt32(10242),
                    ConstantResources.ReadDouble(10246), ConstantResources.ReadDouble(10254),
                    StringResources.ReadString(32136)); }
        }

        /// <summary>
        /// The empty body means this type does no point processing here, and the base
        /// implementation is not called.
        /// </summary>
        public override void ProcessPoints()
        {
        }
    }
}
