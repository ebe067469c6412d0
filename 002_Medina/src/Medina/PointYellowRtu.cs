/*
 * Sets up a PointYellow RTU with a default set of digital inputs, digital outputs, pulse counters
 * and analogue points. The point counts, the software type and the constructor arguments of each
 * point are read from ConstantResources and StringResources rather than written as literals. Both
 * constructors set the counts and types first and then call CreatePoints. CreatePoints fills the
 * typed point arrays and a single _allPoints array that lists every point in one sequence. A
 * configuration response replaces only the stored config info and leaves the point set as it was
 * built.
 */
using Support;

namespace Medina
{
    public class PointYellowRtu : TalnoVelRtu
    {
        /// <summary>
        /// Never assigned in this class, so it keeps its default of zero and CreatePoints builds no
        /// string points.
        /// </summary>
        private int _stringCount;
        /// <summary>
        /// Field initializers run before the base constructor, so both constructors start with
        /// these counts; the copy constructor then replaces them with other entries.
        /// </summary>
        private int _digitalInputCount = ConstantResources.ReadInt32(10862);
        private int _pulseCounterCount = ConstantResources.ReadInt32(10866);
        private int _analogueCount = ConstantResources.ReadInt32(10870);
        private int _digitalOutputCount = ConstantResources.ReadInt32(10874);

        public PointYellowRtu()
        {
            _hwType = HardwareType.PointYellow;
            _swType = (SoftwareType)ConstantResources.ReadInt32(10878);
            CreatePoints();
        }

        public PointYellowRtu(Rtu existing)
            : base(existing)
        {
            // These replace the initializer values after base(existing) has run, and they must be
            // set before CreatePoints sizes the arrays from them.
            _digitalInputCount = ConstantResources.ReadInt32(10882);
            _pulseCounterCount = ConstantResources.ReadInt32(10886);
            _analogueCount = ConstantResources.ReadInt32(10890);
            _digitalOutputCount = ConstantResources.ReadInt32(10894);
            _hwType = HardwareType.PointYellow;
            _swType = (SoftwareType)ConstantResources.ReadInt32(10898);
            CreatePoints();
        }

        internal override void ApplyConfiguration(MedMesConfigurationResponse response)
        {
            // Only the config info is rebuilt from the response; the existing points are not
            // recreated or resized.
            _configInfo = new RtuConfigInfo(response.ConfigInfo);
        }

        // Builds the default point set; every point is also listed in _allPoints in creation order.
        private void CreatePoints()
        {
            // Sized to the sum of the counts, so the pointIndex steps read from ConstantResources
            // must keep every write inside this length, or the assignment throws
            // IndexOutOfRangeException.
            _allPoints = new Point[_digitalInputCount + _pulseCounterCount + _analogueCount + _digitalOutputCount + _stringCount];
            int pointIndex = ConstantResources.ReadInt32(10722);

            // Inputs and outputs share one array: inputs fill the slots below _digitalInputCount,
            // and outputs fill the slots from there upward.
            _digitalPoints = new PointArray<DigitalPoint>(_digitalInputCount + _digitalOutputCount);

            for (int i = ConstantResources.ReadInt32(10726); i < _digitalInputCount; i += ConstantResources.ReadInt32(10750))
            {
                _digitalPoints[i] = new DigitalPoint(i, ConstantResources.ReadInt32(10730) != 0, StringResources.ReadString(27364) + i.ToString(), StringResources.ReadString(39708), "", ConstantResources.ReadInt32(10734), (PointNature)ConstantResources.ReadInt32(10738), (PointDirection)ConstantResources.ReadInt32(10742));
                _allPoints[pointIndex] = _digitalPoints[i];
                pointIndex += ConstantResources.ReadInt32(10746);
            }

            for (int i = _digitalInputCount; i < _digitalInputCount + _digitalOutputCount; i += ConstantResources.ReadInt32(10774))
            {
                // Outputs are numbered from zero within their own group, so with 8 inputs, slot 10
                // holds output number 2, and its name ends in "2".
                int outputNumber = i - _digitalInputCount;
                _digitalPoints[i] = new DigitalPoint(outputNumber, ConstantResources.ReadInt32(10754) != 0, StringResources.ReadString(39735) + outputNumber.ToString(), StringResources.ReadString(39740), "", ConstantResources.ReadInt32(10758), (PointNature)ConstantResources.ReadInt32(10762), (PointDirection)ConstantResources.ReadInt32(10766));
                _allPoints[pointIndex] = _digitalPoints[i];
                pointIndex += ConstantResources.ReadInt32(10770);
            }

            _pulseCounterPoints = new PointArray<PulseCounterPoint>(_pulseCounterCount);

            for (int i = ConstantResources.ReadInt32(10778); i < _pulseCounterCount; i += ConstantResources.ReadInt32(10798))
            {
                _pulseCounterPoints[i] = new PulseCounterPoint(i, ConstantResources.ReadInt32(10782) != 0, StringResources.ReadString(39769) + i.ToString(), StringResources.ReadString(39774), "", ConstantResources.ReadInt32(10786), (PointNature)ConstantResources.ReadInt32(10790));
                _allPoints[pointIndex] = _pulseCounterPoints[i];
                pointIndex += ConstantResources.ReadInt32(10794);
            }

            _analoguePoints = new PointArray<AnaloguePoint>(_analogueCount);

            for (int i = ConstantResources.ReadInt32(10802); i < _analogueCount; i += ConstantResources.ReadInt32(10830))
            {
                _analoguePoints[i] = new AnaloguePoint(i, ConstantResources.ReadInt32(10806) != 0, StringResources.ReadString(6) + i.ToString(), StringResources.ReadString(39801), "", (AnaloguePointWidth)ConstantResources.ReadInt32(10810), ConstantResources.ReadInt32(10814), (PointNature)ConstantResources.ReadInt32(10818), (PointDirection)ConstantResources.ReadInt32(10822));
                _allPoints[pointIndex] = _analoguePoints[i];
                pointIndex += ConstantResources.ReadInt32(10826);
            }

            _stringPoints = new StringPoint[_stringCount];

            for (int i = ConstantResources.ReadInt32(10834); i < _stringCount; i += ConstantResources.ReadInt32(10858))
            {
                _stringPoints[i] = new StringPoint(i, ConstantResources.ReadInt32(10838) != 0, StringResources.ReadString(39830) + i.ToString(), StringResources.ReadString(39835), "", ConstantResources.ReadInt32(10842), (PointNature)ConstantResources.ReadInt32(10846), (PointDirection)ConstantResources.ReadInt32(10850));
                _allPoints[pointIndex] = _stringPoints[i];
                pointIndex += ConstantResources.ReadInt32(10854);
            }

            // Empties _filesystems, so the RTU ends up with no filesystem entries, whatever the
            // base constructor left there.
            _filesystems.Clear();
        }

        /// <summary>
        /// The override is empty, so processing points does nothing for this RTU type.
        /// </summary>
        public override void ProcessPoints()
        {
        }
    }
}
