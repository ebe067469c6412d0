/*
 * Configures a 3G RTU model on top of TalnoVelRtu. Unlike the Green variant, it registers no
 * filing system. Both constructors fix the hardware type, the software type and an average-only
 * trend statistic before calling InitialiseCommonProperties. Scaling adds four analogue scalings
 * from resource values. It then installs 3G signal strength and quality lookups on chosen points
 * and adds a fifth scaling, each guarded by the number of analogues the RTU has. Point processing
 * is an empty override.
 */
using Support;

namespace Medina
{
    /** 
     * Class that manages Orange3g specific attributes, Point scaling, commands.
     * Inherits from TalnoVelRtu
     */
    public class PointOrange3gRtu : TalnoVelRtu
    {
        /** 
         * Basic constructor
         * Set default values for fields.
         */
        public PointOrange3gRtu()
        {
            // These fields are assigned before InitialiseCommonProperties runs, so that call works
            // with this model's types.
            _hwType = HardwareType.Point;
            _swType = SoftwareType.Orange3g;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        /** 
         * Super constructor
         * Set default values for fields.
         */
        public PointOrange3gRtu(Rtu existing) : base(existing)
        {
            // Because base(existing) has already run, these lines replace any type and trend
            // settings copied from the existing RTU.
            _hwType = HardwareType.Point;
            _swType = SoftwareType.Orange3g;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        #region protected methods
        /** 
         * Initialisation method that sets the bitmask scales.
         */
        protected override void InitialiseAdditionalProperties()
        {
            // Scaling is the only additional setup; nothing is added to _filesystems here.
            SetAdditionalScaling();
        }

        /** 
         * Sets up the analogue scaling and signal lookup information.
         */
        protected override void SetAdditionalScaling()
        {
            // The flag argument is true when its resource integer is non-zero. The label comes
            // from one string resource for this first scaling and from another for the rest.
            AddAnalogueScaling(ConstantResources.ReadInt32(10070), ConstantResources.ReadInt32(10074) != 0,
                ConstantResources.ReadInt32(10078), ConstantResources.ReadInt32(10082),
                ConstantResources.ReadDouble(10086), ConstantResources.ReadDouble(10094),
                StringResources.ReadString(32131));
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

            // Each lookup is assigned only when NumberOfAnalogues reaches its threshold, which
            // keeps the index into _analoguePoints among the points this RTU has.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10198))
                _analoguePoints[ConstantResources.ReadInt32(10202)].Scale = GetSignalStrengthLookupThreeG();
            // A quality lookup is used here, while the other guarded points get the strength
            // lookup.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10206))
                _analoguePoints[ConstantResources.ReadInt32(10210)].Scale = GetSignalQualityLookupThreeG();
            // A single check covers both indices, so the two points are given the strength lookup
            // together or not at all.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10214))
            {
                _analoguePoints[ConstantResources.ReadInt32(10218)].Scale = GetSignalStrengthLookupThreeG();
                _analoguePoints[ConstantResources.ReadInt32(10222)].Scale = GetSignalStrengthLookupThreeG();
            }
            // The last scaling depends on the analogue count, so smaller configurations end with
            // four scalings.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10226))
                AddAnalogueScaling(ConstantResources.ReadInt32(10230), ConstantResources.ReadInt32(10234) != 0,
                    ConstantResources.ReadInt32(10238), ConstantResources.ReadInt32(10242),
                    ConstantResources.ReadDouble(10246), ConstantResources.ReadDouble(10254),
                    StringResources.ReadString(32136));
        }
        #endregion

        #region public methods
        /**
         * Performs processing required for points. Currently does nothing.
         */
        public override void ProcessPoints()
        {
        }
        #endregion
    }
}
