/*
 * Configures an RTU model on top of TalnoVelRtu. Both constructors set the hardware type, the
 * software type and a single average trend statistic, then call InitialiseCommonProperties. The
 * additional-properties hook applies analogue scaling and registers one filing system. Scaling
 * adds four analogue scalings unconditionally. It then gives selected points 3G signal lookups and
 * adds one more scaling, each step only when the analogue count reaches a threshold read from
 * resources. Point processing is overridden to do nothing.
 */
using Support;

namespace Medina
{
    /** 
     * Class that manages Green3g specific attributes, Point scaling, commands.
     * Inherits from TalnoVelRtu
     */
    public class PointGreen3gRtu : TalnoVelRtu
    {
        /** 
         * Basic constructor
         * Set default values for fields.
         */
        public PointGreen3gRtu()
        {
            // The type fields and trend statistics are set before InitialiseCommonProperties is
            // called, so that call sees this model's values rather than defaults.
            _hwType = HardwareType.PointGreen;
            _swType = SoftwareType.Green3g;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        /** 
         * Super constructor
         * Set default values for fields.
         */
        public PointGreen3gRtu(Rtu existing) : base(existing)
        {
            // This body runs after base(existing), so these assignments replace any hardware,
            // software or trend settings the base constructor carried over from the existing RTU.
            _hwType = HardwareType.PointGreen;
            _swType = SoftwareType.Green3g;
            _trendStatTypes = new TrendStatistic[] { new TrendStatistic(TrendStatisticType.Average) };
            InitialiseCommonProperties();
        }

        #region protected methods
        /** 
         * Initialisation method that sets the bitmask scales and sets up the filing system.
         */
        protected override void InitialiseAdditionalProperties()
        {
            SetAdditionalScaling();

            // register the filing system
            _filesystems.Add(StringResources.ReadString(38966));
        }
        
        /** 
         * Sets up the analogue scaling and signal lookup information.
         */
        protected override void SetAdditionalScaling()
        {
            // Each call passes an int, a flag formed by testing a resource integer for non-zero,
            // two more ints, two doubles and a label string, all read from resources. This first
            // call uses a different string resource from the later ones.
            AddAnalogueScaling(ConstantResources.ReadInt32(9838), ConstantResources.ReadInt32(9842) != 0,
                ConstantResources.ReadInt32(9846), ConstantResources.ReadInt32(9850),
                ConstantResources.ReadDouble(9854), ConstantResources.ReadDouble(9862),
                StringResources.ReadString(32131));
            AddAnalogueScaling(ConstantResources.ReadInt32(9870), ConstantResources.ReadInt32(9874) != 0,
                ConstantResources.ReadInt32(9878), ConstantResources.ReadInt32(9882),
                ConstantResources.ReadDouble(9886), ConstantResources.ReadDouble(9894),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(9902), ConstantResources.ReadInt32(9906) != 0,
                ConstantResources.ReadInt32(9910), ConstantResources.ReadInt32(9914),
                ConstantResources.ReadDouble(9918), ConstantResources.ReadDouble(9926),
                StringResources.ReadString(32136));
            AddAnalogueScaling(ConstantResources.ReadInt32(9934), ConstantResources.ReadInt32(9938) != 0,
                ConstantResources.ReadInt32(9942), ConstantResources.ReadInt32(9946),
                ConstantResources.ReadDouble(9950), ConstantResources.ReadDouble(9958),
                StringResources.ReadString(32136));

            // Each guard compares NumberOfAnalogues with a resource threshold before indexing
            // _analoguePoints. An RTU configured with fewer analogues therefore skips the lookup
            // instead of touching a point it may not have.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(9966))
                _analoguePoints[ConstantResources.ReadInt32(9970)].Scale = GetSignalStrengthLookupThreeG();
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(9974))
                _analoguePoints[ConstantResources.ReadInt32(9978)].Scale = GetSignalQualityLookupThreeG();
            // One threshold guards two points, so either both get the signal strength lookup or
            // neither does.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(9982))
            {
                _analoguePoints[ConstantResources.ReadInt32(9986)].Scale = GetSignalStrengthLookupThreeG();
                _analoguePoints[ConstantResources.ReadInt32(9990)].Scale = GetSignalStrengthLookupThreeG();
            }
            // The fifth scaling is added only for RTUs whose analogue count reaches this
            // threshold, after the lookups above have been assigned.
            if (NumberOfAnalogues >= ConstantResources.ReadInt32(9994))
                AddAnalogueScaling(ConstantResources.ReadInt32(9998), ConstantResources.ReadInt32(10002) != 0,
                    ConstantResources.ReadInt32(10006), ConstantResources.ReadInt32(10010),
                    ConstantResources.ReadDouble(10014), ConstantResources.ReadDouble(10022),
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
