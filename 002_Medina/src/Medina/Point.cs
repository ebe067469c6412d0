using System;
using System.CodeDom;
using System.Linq;
namespace Medina
{
    /// <summary>
    /// Medina.Point is a class representing a single I/O Point. It is abstract and is specialized in sub-classes Medina.AnalogPoint, Medina.DigitalPoint and Medina.PulseCounterPoint.
    /// </summary>
    public abstract class Point
    {

        /// <summary>
        /// Name of the point. This is ca 8 characters and is used to present the points on display (LCD) on the panel.
        /// </summary>
        protected string _name;
        /// <summary>
        /// Short description of the point (ca 30 characters).
        /// </summary>
        protected string _descriptionShort;
        /// <summary>
        /// Long description of the point.
        /// </summary>
        protected string _descriptionLong;
        /// <summary>
        /// Point number for normal and special points.
        /// </summary>
        protected int _number;
        /// <summary>
        /// Firmware version the point is supported from.
        /// </summary>
        protected int _supportedFromFirmwareVersion;
        /// <summary>
        /// Flag for if this point should be synchronized with the panel or not (not in real SimSet).
        /// </summary>
        protected bool _isSelectedForUse;
        /// <summary>
        /// Flag for if this point is a real point (FALSE) or a derived point (TRUE).
        /// </summary>
        protected bool _derived;
        /// <summary>
        /// Flag for if the real value should be presented along side point scale (not in real SimSet).
        /// </summary>
        protected bool _showValueIfNoScale;
        /// <summary>
        /// IPointScaling instance to use to scale the value with (not in real SimSet).
        /// </summary>
        protected IPointScaling _scale;
        /// <summary>
        /// Type of the point. This is set by derived class immediately after the base class.
        /// </summary>
        protected PointType _type;
        /// <summary>
        /// Nature of the point. This is almost for book-keeping by the user.
        /// </summary>
        protected PointNature _nature;
        /// <summary>
        /// Direction of the point. Input points are I/O points monitored in the panel, output points can be controlled in the panel.
        /// </summary>
        protected PointDirection _direction;
        string _scaledValueString;
        /// <summary>
        /// Constructor. Initializes the point.
        /// </summary>
        /// <param name="number">Point number for normal and special points.</param>
        /// <param name="real">Flag for if this point is a real point (true) or a derived point (false).</param>
        /// <param name="name">Name of the point. This is ca 8 characters and is used to present the points on display (LCD) on the panel.</param>
        /// <param name="descriptionShort">Short description of the point (ca 30 characters).</param>
        /// <param name="descriptionLong">Long description of the point.</param>
        /// <param name="supportedFromFirmwareVersion">Firmware version the point is supported from.</param>
        /// <param name="nature">Nature of the point. This is almost for book-keeping by the user.</param>
        /// <param name="direction">Direction of the point. Input points are I/O points monitored in the panel, output points can be controlled in the panel.</param>
        public Point(int number, bool real, string name, string descriptionShort, string descriptionLong, int supportedFromFirmwareVersion, PointNature nature, PointDirection direction)
        {
            _number = number;
            // Stored inverted: the constructor takes "real" but the field holds "derived", so
            // real=true gives _derived=false.
            _derived = real ? false : true;
            _name = name;
            _descriptionShort = descriptionShort;
            _descriptionLong = descriptionLong;
            _supportedFromFirmwareVersion = supportedFromFirmwareVersion;
            _isSelectedForUse = true;
            _nature = nature;
            _direction = direction;
            _showValueIfNoScale = true;
            _scale = null;
        }
        /// <summary>
        /// Shorter overload; the long description is left null, the firmware version is 0 and the
        /// nature is General.
        /// </summary>
        public Point(int number, bool real, string name, string description, PointDirection direction)
        {
            _number = number;
            _derived = real ? false : true;
            _name = name;
            _descriptionShort = description;
            _supportedFromFirmwareVersion = 0;
            _isSelectedForUse = true;
            _nature = PointNature.General;
            _direction = direction;
            _showValueIfNoScale = true;
            _scale = null;
        }
        /// <summary>
        /// Property to the point Name value.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Assigns only when the value differs; the observable result is the same as a
                // plain assignment.
                if (value != _name)
                {
                    _name = value;
                }
            }
        }
        /// <summary>
        /// Property denoting if the point value is a floating point value or not.
        /// </summary>
        public abstract bool Float { get; set; }
        /// <summary>
        /// Property to the point Id string.
        /// </summary>
        public abstract string Id{ get; }
        /// <summary>
        /// Property to the active value as a string.
        /// </summary>
        public abstract string ValueString { get; }
        /// <summary>
        /// Property to the point ShortDescription.
        /// </summary>
        public string DescriptionShort{ get{ return _descriptionShort; } }
        /// <summary>
        /// Property to the point Long description.
        /// </summary>
        public string DescriptionLong { get { return _descriptionLong; } }
        /// <summary>
        /// Property to the point Number.
        /// </summary>
        public int Number{ get{ return _number; } }
        /// <summary>
        /// Property to the point SupportedFromFirmwareVersion.
        /// </summary>
        public int SupportedFromFirmwareVersion{ get{ return _supportedFromFirmwareVersion; } }
        /// <summary>
        /// Property to the point Name IsSelectedForUse.
        /// </summary>
        public bool IsSelectedForUse
        {
            get{ return _isSelectedForUse; }
            set
            {
                _isSelectedForUse = value;
            }
        }
        /// <summary>
        /// Property to the point Derived property.
        /// </summary>
        public bool Derived{ get { return _derived; } }
        /// <summary>
        /// Property to the point opposite Derived property.
        /// </summary>
        public bool Real{ get { return _derived ? false : true; } }
        /// <summary>
        /// Property to the point ShowValueIfNoScale flag.
        /// </summary>
        public bool ShowValueIfNoScale
        {
            get { return _showValueIfNoScale; }
            set { _showValueIfNoScale = value; }
        }
        /// <summary>
        /// Property to the point scaled value string. This is virtual.
        /// </summary>
        public virtual string ScaledValueString
        {
            get
            {
                // When no scale applies, returns the raw ValueString if _showValueIfNoScale is set
                // and an empty string otherwise. The value stored by the setter is never read
                // here.
                if (_showValueIfNoScale)
                    return ValueString;
                return "";
            }
            set
            {
                if (value != _scaledValueString)
                {
                    _scaledValueString = value;
                }
            }
        }
        /// <summary>
        /// Property to the point Type property.
        /// </summary>
        public PointType Type{ get{ return _type; } }
        /// <summary>
        /// Property to the point Nature property.
        /// </summary>
        public PointNature Nature{ get{ return _nature; } }
        /// <summary>
        /// Property to the point Number direction.
        /// </summary>
        public PointDirection Direction{ get{ return _direction; } }
        /// <summary>
        /// Method to build the record descriptor for a point when building the SET SCRIPT command to open the session.
        /// </summary>
        /// <param name="index">Zero based index value to use in the point array in the panel.</param>
        /// <param name="real">Flag for real point (true) or derived point (false).</param>
        /// <param name="type">Type of Medina point (value from Medina.PointType).</param>
        /// <returns>Encoded byte for the SET SCRIPT command.</returns>
        static byte EncodeRecordType(byte index, bool real, PointType type)
        {
            // This initial value is overwritten on the next line.
            byte typeByte = 96;//Direction input bit pattern.

            // The index is XORed with 96 and shifted into the high bits. Convert.ToByte throws
            // OverflowException when the result exceeds 255. For example, index 0 gives 96<<4 =
            // 1536, which throws, so only indexes whose XOR result is below 16 encode.
            typeByte = Convert.ToByte((index ^ 96) << 4);
            // Bit 3 marks a real point; bits 0-2 hold the point type. Any type other than the
            // three listed leaves the low bits clear.
            if (real)
                typeByte |= 8;
            switch (type)
            {
                case PointType.Analogue:
                    typeByte |= 1;
                    break;
                case PointType.Digital:
                    typeByte |= 2;
                    break;
                case PointType.PulseCounter:
                    typeByte |= 4;
                    break;
            }
            return typeByte;
        }
    }

}
