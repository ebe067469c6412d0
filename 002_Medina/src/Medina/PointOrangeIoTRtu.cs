/*
 * Configures an IoT RTU model derived from TalnoVelRtu. Its constructors set the hardware type,
 * the software type and an average-only trend statistic, then call InitialiseCommonProperties.
 * Scaling follows the same shape as the 3G models but uses the IoT signal lookups. Four
 * resource-driven analogue scalings are always added. The lookups and a fifth scaling depend on
 * the analogue count reaching thresholds from resources. No filing system is registered, and point
 * processing does nothing.
 */
using Support;

namespace Medina
{
    /** 
     * Class that manages OrangeIoT specific attributes, Point scaling, commands.
     * Inherits from TalnoVelRtu
     */
    public class PointOrangeIoTRtu : TalnoVelRtu
    {
        /** 
         * Basic constructor
         * Set default values for fields.
         */
        public PointOrangeIoTRtu()
        {
            // Setting these before InitialiseCommonProperties means that call runs with this
            // model's hardware and software types.
            _hwType = HardwareType.PointPlus;
            _swType = SoftwareType.OrangeIoT;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        /** 
         * Super constructor
         * Set default values for fields.
         */
        public PointOrangeIoTRtu(Rtu existing) : base(existing)
        {
            // These overwrite whatever the base constructor took from existing, so the converted
            // RTU always reports this model's types.
            _hwType = HardwareType.PointPlus;
            _swType = SoftwareType.OrangeIoT;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        #region protected methods
        /** 
         * Initialisation method that sets the bitmask scales.
         */
        protected override void InitialiseAdditionalProperties()
        {
            // Only scaling is set up here; no filing system is added.
            SetAdditionalScaling();
        }

        /** 
         * Sets up the analogue scaling and signal lookup information.
         */
        protected override void SetAdditionalScaling()
        {
            // Every argument comes from resources. The boolean is a non-zero test on a resource
            // integer, and the label string differs between this first call and the others.
            AddAnalogueScaling(ConstantResources.ReadInt32(10302), ConstantResources.ReadInt32(10306) != 0,
                ConstantResources.ReadInt32(10310), ConstantResources.ReadInt32(10314),
                ConstantResources.ReadDouble(10318), ConstantResources.ReadDouble(10326),
                StringResources.ReadString(32131));
            AddAnalogueScaling(ConstantResources.ReadInt32(10334), ConstantResources.ReadInt32(10338) != 0,
                ConstantResources.ReadInt32(10342), ConstantResources.ReadInt32(10346),
                ConstantResources.ReadDouble(10350), ConstantResources.ReadDouble(10358),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(10366), ConstantResources.ReadInt32(10370) != 0,
                ConstantResources.ReadInt32(10374), ConstantResources.ReadInt32(10378),
                ConstantResources.ReadDouble(10382), ConstantResources.ReadDouble(10390),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(10398), ConstantResources.ReadInt32(10402) != 0,
                ConstantResources.ReadInt32(10406), ConstantResources.ReadInt32(10410),
                ConstantResources.ReadDouble(10414), ConstantResources.ReadDouble(10422),
                StringResources.ReadString(32136));

            // The guard checks NumberOfAnalogues against a threshold before indexing
            // _analoguePoints, so RTUs with fewer analogues leave that point's scale untouched.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10430))
                _analoguePoints[ConstantResources.ReadInt32(10434)].Scale = GetSignalStrengthLookupIoT();
            // This point gets the IoT quality lookup, and the remaining guarded points get the IoT
            // strength lookup.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10438))
                _analoguePoints[ConstantResources.ReadInt32(10442)].Scale = GetSignalQualityLookupIoT();
            // Both indexed points share one threshold, so they receive the strength lookup
            // together.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10446))
            {
                _analoguePoints[ConstantResources.ReadInt32(10450)].Scale = GetSignalStrengthLookupIoT();
                _analoguePoints[ConstantResources.ReadInt32(10454)].Scale = GetSignalStrengthLookupIoT();
            }
            // The fifth scaling is added only when the analogue count is large enough; otherwise
            // four scalings remain.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(10458))
                AddAnalogueScaling(ConstantResources.ReadInt32(10462), ConstantResources.ReadInt32(10466) != 0,
                    ConstantResources.ReadInt32(10470), ConstantResources.ReadInt32(10474),
                    ConstantResources.ReadDouble(10478), ConstantResources.ReadDouble(10486),
                    StringResources.ReadString(32136));
        }
        #endregion

        #region public methods
        /**
         * Performs processing required for points (currently doing nothing)
         */
        public override void ProcessPoints()
        {
        }
        #endregion
    }
}
