using System;
using System.Linq;
using System.Text;
namespace Medina
{
    /// <summary>
    /// Medina.PulseCounterPoint is a sub-class of Medina.Point and represents a single pulse counter I/O Point.
    /// </summary>
    public class PulseCounterPoint : Point
    {
        /// <summary>
        /// Pulse counter value.
        /// </summary>
        protected ulong _value;
        /// <summary>
        /// Constructor. Sets point type to Medina.PointType.PulseCounter and initializes point property values.
        /// </summary>
        /// <param name="number">Point number (0-1023, 0-511 for control points).</param>
        /// <param name="real">Flag for if this point is a real point or a derived point.</param>
        /// <param name="name">Short name given to point.</param>
        /// <param name="descriptionShort">Short description given to point.</param>
        /// <param name="descriptionLong">Long description given to point.</param>
        /// <param name="supportedFromFirmwareVersion">Firmware version the point is supported from.</param>
        /// <param name="nature">Nature of the point. This is almost for book-keeping by the user.</param>
        public PulseCounterPoint(
            int number,
            bool real,
            string name,
            string descriptionShort,
            string descriptionLong,
            int supportedFromFirmwareVersion,
            PointNature nature)
            :base(number, real, name,  descriptionShort, descriptionLong, supportedFromFirmwareVersion, nature, PointDirection.Input)
        {
            // Set after the base constructor returns, because Point leaves _type unassigned.
            _type = PointType.PulseCounter;
        }
        /// <summary>
        /// Property to the pulse counter point value.
        /// </summary>
        public ulong Value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Property to the scale object used to present the value as a scaled string with a unit.
        /// </summary>
        public IPointScaling Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        /// <summary>
        /// Property to the scaled value add unit, if the Scale property is set to a valid reference.
        /// </summary>
        public override string ScaledValueString
        {
            get
            {
                if (_scale == null)
                    return base.ScaledValueString;
                // Convert.ToInt64 throws OverflowException when the counter exceeds long.MaxValue,
                // so the ulong counter can only be scaled up to that value.
                return _scale.GetScaledValueString(Convert.ToInt64( _value ) );
            }
        }
        /// <summary>
        /// Property to the build in Id.
        /// </summary>
        public override string Id { get { return "PC" + _number.ToString(); } }
        /// <summary>
        /// Property to the active value as a string.
        /// </summary>
        public override string ValueString
        {
            get{ return _value.ToString(); }
        }
        /// <summary>
        /// Property denoting that this is a floating point value of not.
        /// </summary>
        public override bool Float{ get{ return false; } set {}}
        /// <summary>
        /// Overrides ToString and returns the properties in a long form string.
        /// </summary>
        /// <returns>ToString string presentation of the point.</returns>
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();

            // Produces tab-separated output: Id, name, quoted short description, number,
            // Real/Derived, type tag, value.
            strb.Append(Id);
            strb.Append("\t");
            strb.Append(Name);
            strb.AppendFormat("\t\"{0}\"\t{1}\t", _descriptionShort, _number);
            strb.Append(_derived ? "Derived" : "Real");
            strb.Append("\tT=Pulse\t");
            strb.Append(ValueString);
            return strb.ToString();
        }
    }

}
