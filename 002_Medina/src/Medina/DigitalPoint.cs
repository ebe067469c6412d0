/*
 * A digital (binary) point that holds one bool and reports it as a text identifier, an Open/Closed
 * state or a scaled string. Point number, direction and derived flag all come from the base class,
 * and this class always sets the point type to Digital.
 */
using System;
using System.Text;

namespace Medina
{
    public class DigitalPoint : Point
    {
        protected bool _value;
    
        public  DigitalPoint(int number, bool real, string name, string descriptionShort, string descriptionLong, int supportedFromFirmwareVersion, PointNature nature, PointDirection direction)
            : base(number, real, name, descriptionShort, descriptionLong, supportedFromFirmwareVersion, nature, direction)
        {
            _type = PointType.Digital;
        }

        /// <summary>
        /// Differs from the other constructor only in storing a binary scale, which
        /// ScaledValueString then uses.
        /// </summary>
        public DigitalPoint(int number, bool real, string name, string descriptionShort, string descriptionLong, int supportedFromFirmwareVersion, PointScalingBinary scale, PointNature nature, PointDirection direction)
            : base(number, real, name, descriptionShort, descriptionLong, supportedFromFirmwareVersion, nature, direction)
        {
            _scale = scale;
            _type = PointType.Digital;
        }    


        public bool Value { get { return _value; } set { _value = value; }  }
        /// <summary>
        /// Built as a prefix, an optional "+" and the number: a derived output point numbered 5
        /// gives "DO+5". Any direction other than Output, not just Input, gets "DI".
        /// </summary>
        public override string Id
        {
            get
            {
                StringBuilder id = new StringBuilder();

                switch (_direction)
                {
                    case PointDirection.Output:
                        id.Append("DO");
                        break;
                    default:
                        id.Append("DI");
                        break;
                }

                if (_derived)
                    id.Append("+");

                id.Append(_number);

                return id.ToString();
            }
        }

        public IPointScaling Scale { get { return _scale; } set { _scale = value; } }

        /// <summary>
        /// Only input points report a state, true as "Closed" and false as "Open". Any other
        /// direction gives an empty string.
        /// </summary>
        public override string ValueString
        {
            get
            {
                if ( _direction == PointDirection.Input)
                {
                    return (Value ? "Closed" : "Open");
                }
                else
                {
                    return "";
                }
            }
        }

        public override string ScaledValueString
        {
            get
            {
                // The bool reaches the scale as 0 or 1. With no scale set, the base class's text
                // is used instead.
                if (_scale != null)
                    return _scale.GetScaledValueString(Convert.ToInt32(_value));
                else
                    return base.ScaledValueString;
            }
        }

        /// <summary>
        /// A digital point is never floating-point, so the setter ignores whatever is assigned.
        /// </summary>
        public override bool Float { get { return false; } set {} }

        /// <summary>
        /// Tab-separated row: id, name, short description, number, DERIVED or BASE, then the value
        /// text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Id + "\t" + Name + "\t" + _descriptionShort + "\t" + _number + "\t");

            sb.Append((_derived) ? "DERIVED" : "BASE");
            sb.Append("\t");
            sb.Append(ValueString);

            return sb.ToString();
        }
    }
}
