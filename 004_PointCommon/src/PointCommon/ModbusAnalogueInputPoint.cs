/*
 * Models a Modbus analogue input point on top of AnalogueInputPoint by adding a first register
 * number, a register type and an endian setting. The second register and the byte length are not
 * stored but worked out from DataFormat, so setting RegisterOne or DataFormat also raises a change
 * notification for RegisterTwo. Setters other than DataFormat notify only when the value actually
 * changes. A Modbus copy keeps all Modbus fields, while converting a plain AnalogueInputPoint
 * keeps only its DataFormat and resets the rest.
 */
using System.Linq;
using log4net;
using Medina;

namespace PointCommon
{
    /// <summary>
    /// A class to model a Modbus AI point, inheriting from AnalogueInputPoint.
    /// </summary>
    public class ModbusAnalogueInputPoint : AnalogueInputPoint
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The first register for the AI
        /// </summary>
        private int registerOne;
        /// <summary>
        /// Whether this is one, two, three, or four sixteen bit registers (single, double or triple word).
        /// </summary>
        private RegisterTypeSixteenBit registerType;
        /// <summary>
        /// The endian - default to Down lsb first.
        /// </summary>
        private ModbusEndianType modbusEndian;
        /// <summary>
        /// RegisterTwo is computed from registerOne, so its notification must go out here as well.
        /// </summary>
        public int RegisterOne
        {
			get { return registerOne; }
			set { if (value != this.registerOne)
				{
					this.registerOne = value;
					this.NotifyPropertyChanged("RegisterOne");
					this.NotifyPropertyChanged("RegisterTwo");

				}
			}
        }
        /// <summary>
        /// Offsets RegisterOne by DataFormat: with RegisterOne 100, UnsignedInt16 gives 100,
        /// PlusOne, UnsignedInt32 and Float32 give 101, PlusTwo gives 102 and PlusThree gives 103.
        /// Any other format falls back to RegisterOne.
        /// </summary>
        public int RegisterTwo
        {
            get
            {
                switch (DataFormat)
                {
                    case DataFormatType.DataType_UnsignedInt16:
                        return this.registerOne;

                    case DataFormatType.DataType_UnsignedInt16_PlusOne:
                        return this.registerOne + 1;

                    case DataFormatType.DataType_UnsignedInt16_PlusTwo:
                        return this.registerOne + 2;

                    case DataFormatType.DataType_UnsignedInt16_PlusThree:
                        return this.registerOne + 3;

                    case DataFormatType.DataType_UnsignedInt32:
                        return this.registerOne + 1;

                    case DataFormatType.DataType_Float32:
                        return this.registerOne + 1;

                    default:
                        return this.registerOne;
                }
            }
        }
        /// <summary>
        /// Gives 2 for every sixteen-bit format, including the PlusOne to PlusThree variants, 4 for
        /// UnsignedInt32 and Float32, and 0 for any format not listed.
        /// </summary>
        public int LengthInBytes
        {
            get
            {
                switch (DataFormat)
                {
                    case DataFormatType.DataType_UnsignedInt16:
                        return 2;

                    case DataFormatType.DataType_UnsignedInt16_PlusOne:
                        return 2;

                    case DataFormatType.DataType_UnsignedInt16_PlusTwo:
                        return 2;

                    case DataFormatType.DataType_UnsignedInt16_PlusThree:
                        return 2;

                    case DataFormatType.DataType_UnsignedInt32:
                        return 4;

                    case DataFormatType.DataType_Float32:
                        return 4;

                    default:
                        return 0;
                }
            }
        }

        public RegisterTypeSixteenBit RegisterType
        {
			get { return registerType; }
			set { if (this.registerType != value)
				{
					this.registerType = value;
					this.NotifyPropertyChanged("RegisterType");
				}
			}
        }

        /// <summary>
        /// Unlike the other setters this one notifies even when the value is unchanged. It also
        /// notifies RegisterTwo because that value depends on the format.
        /// </summary>
        public override DataFormatType DataFormat
        {
            get
            {
                return base.DataFormat;
            }
            set
            {
                base.DataFormat = value;
                this.NotifyPropertyChanged("DataFormat");
                this.NotifyPropertyChanged("RegisterTwo");
            }

        }

        public ModbusEndianType ModbusEndian
        {
			get { return modbusEndian; }
			set { if (modbusEndian != value)
				{
					this.modbusEndian = value;
					this.NotifyPropertyChanged("ModbusEndian");
				}
			}
        }
        public ModbusAnalogueInputPoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation,
            EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong)
            : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, Point.PointNature.ModbusAnalogueInput, null)
        {
            // A new point starts with register -1, an UnSet register type and Down endian.
            // DataFormat is set through the property so that its notifications fire.
            registerOne = -1;
            registerType = RegisterTypeSixteenBit.UnSet;
            this.DataFormat = DataFormatType.DataType_UnsignedInt16;
            this.modbusEndian = ModbusEndianType.Down;
        }

        public ModbusAnalogueInputPoint(ModbusAnalogueInputPoint _existing)
            : base(_existing)
        {
            this.registerOne = _existing.RegisterOne;
            this.registerType = _existing.RegisterType;
            this.DataFormat = _existing.DataFormat;
            this.modbusEndian = _existing.modbusEndian;
        }

        /// <summary>
        /// Keeps the source DataFormat but resets the Modbus-only fields to the starting values of
        /// a new point.
        /// </summary>
        public ModbusAnalogueInputPoint(AnalogueInputPoint _existing)
            : base(_existing)
        {
            this.registerOne = -1;
            this.registerType = RegisterTypeSixteenBit.UnSet;
            this.DataFormat = _existing.DataFormat;
            this.modbusEndian = ModbusEndianType.Down;
        }
    }
}
