/*
 * Models a Modbus binary input point on top of BinaryInputPoint by adding a first register number
 * and a single-bit register type. Each setter raises a notification only on an actual change. A
 * Modbus copy keeps both fields, while converting a plain BinaryInputPoint resets them.
 */
using System.Linq;
using log4net;

namespace PointCommon
{
    /// <summary>
    /// A class to model a Modbus BI point, inheriting from BinaryInputPoint.
    /// </summary>
    public class ModbusBinaryInputPoint : BinaryInputPoint
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The first register for the BI
        /// </summary>
        private int registerOne;
        /// <summary>
        /// Whether this is one or two sixteen bit registers (single or doubled).
        /// </summary>
        private RegisterTypeSingleBit registerType;
        public int RegisterOne
        {
			get { return registerOne; }
			// The equality check keeps repeated sets of the same register from raising a change
			// notification.
			set { if (value != this.registerOne)
				{
					this.registerOne = value;
					this.NotifyPropertyChanged("RegisterOne");
				}
			}
        }
        public RegisterTypeSingleBit RegisterType
        {
			get { return registerType; }
			set { if (this.registerType != value)
				{
					this.registerType = value;
					this.NotifyPropertyChanged("RegisterType");
				}
			}
        }
        public ModbusBinaryInputPoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation,
            EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong)
            : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, Point.PointNature.ModbusBinaryInput)
        {
            // New points start with register -1 and an UnSet register type.
            registerOne = -1;
            registerType = RegisterTypeSingleBit.UnSet;
        }

        public ModbusBinaryInputPoint(ModbusBinaryInputPoint _existing)
            : base(_existing)
        {
            this.registerOne = _existing.RegisterOne;
            this.registerType = _existing.RegisterType;
        }

        /// <summary>
        /// Only the base fields are copied; the Modbus register fields go back to the starting
        /// values of a new point.
        /// </summary>
        public ModbusBinaryInputPoint(BinaryInputPoint _existing)
            : base(_existing)
        {
            this.registerOne = -1;
            this.registerType = RegisterTypeSingleBit.UnSet;
        }
    }
}
