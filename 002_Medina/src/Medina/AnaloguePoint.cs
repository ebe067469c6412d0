/*
 * Represents an analogue point whose reading is held in one AnalogueValue sized by a width, with
 * typed accessors, range flags and an optional linear scale layered over it. The constructors fix
 * the width and the scale, and the typed properties, SetValue and the string properties all read
 * or write that same AnalogueValue instance. ScaledValueString picks a numeric view by width and
 * hands it to the scale, unless a non-empty override string has been set. Changing Width replaces
 * the AnalogueValue, so any value and range flags held by the previous instance are dropped. Id
 * and ToString build text from the inherited number, direction and derived flag.
 */
using System.Text;

namespace Medina
{
    public class AnaloguePoint : Point
    {
        /// <summary>
        /// Single store behind every value accessor; it is replaced wholesale when Width changes to
        /// a different width.
        /// </summary>
        private AnalogueValue _value;
        /// <summary>
        /// Width given at construction and never reassigned here, so the Float setter tests the
        /// original width rather than the current one.
        /// </summary>
        private AnaloguePointWidth _width;
        /// <summary>
        /// When non-empty, ScaledValueString returns this in place of any computed text.
        /// </summary>
        private string _scaledValueStringOverride;

        public byte[] RawData;

        public AnaloguePoint(
             int number,
             bool real,
             string name,
             string descriptionShort,
             string descriptionLong,
             AnaloguePointWidth width,
             int supportedFromFirmwareVersion,
             PointNature nature,
             PointDirection direction)
            : base(
                 number,
                 real,
                 name,
                 descriptionShort,
                 descriptionLong,
                 supportedFromFirmwareVersion,
                 nature,
                 direction)
        {
            // Unscaled by default; the overload that takes a linear scale assigns it after this
            // constructor has run.
            _scale = null;
            _value = new AnalogueValue(width);
            _type = PointType.Analogue;

            _width = width;
        }

        public AnaloguePoint(int number,
             bool real,
             string name,
             string descriptionShort,
             string descriptionLong,
             AnaloguePointWidth width,
             PointScalingLinear scaleLinear,
             int supportedFromFirmwareVersion,
             PointNature nature,
             PointDirection direction)
            : this(number, real, name, descriptionShort, descriptionLong, width, supportedFromFirmwareVersion, nature, direction)
        {
            _scale = scaleLinear;
        }

        // Value access.
        public bool OverRange
        {
            get
            {
                return _value.OverRange;
            }
            set
            {
                _value.OverRange = value;
            }
        }

        public bool UnderRange
        {
            get
            {
                return _value.UnderRange;
            }
            set
            {
                _value.UnderRange = value;
            }
        }

        /// <summary>
        /// Each typed accessor passes straight through to the current AnalogueValue, so it acts on
        /// the instance that Width last created.
        /// </summary>
        public ushort Value
        {
            get
            {
                return _value.ValueI16;
            }
            set
            {
                _value.ValueI16 = value;
            }
        }

        public int ValueBig
        {
            get
            {
                return _value.ValueI32;
            }
            set
            {
                _value.ValueI32 = value;
            }
        }

        public float ValueFloat
        {
            get
            {
                return _value.ValueF32;
            }
            set
            {
                _value.ValueF32 = value;
            }
        }

        public byte[] ValueByteArray
        {
            get
            {
                return _value.ValueByte;
            }
            set
            {
                _value.ValueByte = value;
            }
        }

        public IPointScaling Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                _scale = value;
            }
        }

        public override string ValueString
        {
            get
            {
                // Only monitor points report a value string; command points and any other
                // direction get an empty string.
                if(PointDirection.Monitor != _direction)
                    return "";

                return _value.AnalogueValueString;
            }
        }

        public override string ScaledValueString
        {
            get
            {
                // An override set through the setter takes priority over both the raw text and the
                // scaled text.
                if(!string.IsNullOrEmpty(_scaledValueStringOverride))
                    return _scaledValueStringOverride;

                // Without a scale the raw value text is returned, and unlike ValueString this
                // happens whatever the direction.
                if(_scale == null)
                    return _value.AnalogueValueString;

                // Integer widths go to the scale as a 64-bit integer, FloatSixtyFour as a double,
                // and FloatThirtyTwo as the double view narrowed to float; any other width, such
                // as Either, falls through to an empty string.
                switch(_value.Width)
                {
                    case AnaloguePointWidth.SignedThirteen :
                    case AnaloguePointWidth.SignedFourteen :
                    case AnaloguePointWidth.UnsignedSixteen :
                    case AnaloguePointWidth.SignedThirtyTwo :
                    case AnaloguePointWidth.SignedSixtyFour:

                        return _scale.GetScaledValueString(_value.ValueI64);

                    case AnaloguePointWidth.FloatThirtyTwo :

                        return _scale.GetScaledValueString(System.Convert.ToSingle(_value.ValueF64));

                    case AnaloguePointWidth.FloatSixtyFour :

                        return _scale.GetScaledValueString(_value.ValueF64);
                }

                return "";
            }

            set
            {
                // Assigning null or an empty string effectively clears the override, since the
                // getter ignores both.
                if(value != _scaledValueStringOverride)
                {
                    _scaledValueStringOverride = value;
                }
            }
        }

        public override bool Float
        {
            get
            {
                return (AnaloguePointWidth.FloatThirtyTwo == _value.Width) || (AnaloguePointWidth.FloatSixtyFour == _value.Width);
            }
            set
            {
                // Only a point built with the Either width can switch: true selects
                // FloatSixtyFour, and false sets Width back to Either; points of any fixed width
                // ignore the setter.
                if(_width == AnaloguePointWidth.Either)
                {
                    Width = value
                        ? AnaloguePointWidth.FloatSixtyFour
                        : _width;
                }
            }
        }

        public override string Id
        {
            get
            {
                // Built from a direction letter, an optional derived marker and the number: a
                // derived command point 12 gives "cb12", and a real monitor point 5 gives "a5".
                StringBuilder sbId = new StringBuilder();
                switch(_direction)
                {

                    case PointDirection.Command:
                        sbId.Append("c");
                        break;

                    default:
                        sbId.Append("a");
                        break;
                }

                if(_derived)
                    sbId.Append("b");

                sbId.Append(_number);

                return sbId.ToString();
            }
        }

        public AnaloguePointWidth Width
        {
            get
            {
                return _value.Width;
            }
            set
            {
                // Setting the same width keeps the current value; a different width starts over
                // with a new AnalogueValue.
                if(_value.Width != value)
                    _value = new AnalogueValue(value);
            }
        }

        public void SetValue(byte[] rawData)
        {
            // Same effect as assigning ValueByteArray.
            _value.ValueByte = rawData;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Id);
            sb.Append(" - ");
            sb.Append(Name);
            sb.Append(" [");
            sb.Append(_descriptionShort);
            sb.Append(" - ");
            sb.Append(_number);
            sb.Append("] - ");
            sb.Append(_derived ? "Derived " : "Real ");

            // Widths outside the listed cases, such as Either, add no type tag, so the range flags
            // and value text follow the Real or Derived word directly.
            switch(_value.Width)
            {
                case AnaloguePointWidth.SignedThirteen:
                    sb.Append("AS13: ");
                    break;

                case AnaloguePointWidth.SignedFourteen:
                    sb.Append("AS14: ");
                    break;

                case AnaloguePointWidth.UnsignedSixteen:
                    sb.Append("AU16: ");
                    break;

                case AnaloguePointWidth.SignedThirtyTwo:
                    sb.Append("AS32: ");
                    break;

                case AnaloguePointWidth.SignedSixtyFour:
                    sb.Append("AS64: ");
                    break;

                case AnaloguePointWidth.FloatThirtyTwo:
                    sb.Append("AF32: ");
                    break;

                case AnaloguePointWidth.FloatSixtyFour:
                    sb.Append("AF64: ");
                    break;
            }

            sb.Append(_value.UnderRange ? "UNDERRANGE " : "");
            sb.Append(_value.OverRange ? "OVERRANGE " : "");
            sb.Append(_value.AnalogueValueString);

            return sb.ToString();
        }
    }
}
