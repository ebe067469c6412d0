/*
 * A Point whose value is free text; ValueString and ToString show it unchanged, and the point
 * never counts as floating point.
 */
using System.Text;

namespace Medina
{
    public class StringPoint : Point
    {
        
        public StringPoint(int number, bool real, string name, string descriptionShort, string descriptionLong, int supportedFromFirmwareVersion, PointNature nature, PointDirection direction)
            : base(number, real, name, descriptionShort, descriptionLong, supportedFromFirmwareVersion, nature, direction)
        {
            // Starts as an empty string, not null, so ValueString has text until a caller sets
            // something else.
            _value = "";
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override string ValueString
        {
            get
            {
                return this._value;
            }
        }

        public override string Id
        {
            get
            {
                // Built from the point number alone: number 12 gives "id_12".
                return "id_" + this._number.ToString();
            }
        }

        public override bool Float
        {
            get
            {
                // Always false; the setter ignores any value, so a string point can't be marked as
                // float.
                return  false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gives e.g. "id_12, Name (short text, 12) Not derived. Value=abc", using the short
        /// description and the derived flag from the base fields.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.Id);
            sb.Append(", ");
            sb.Append(this.Name);
            sb.Append(" (");
            sb.Append(this._descriptionShort);
            sb.Append(", ");
            sb.Append(this._number.ToString());
            sb.Append(") ");

            if (this._derived)
            {
                sb.Append("Derived.");
            }
            else
            {
                sb.Append("Not derived.");
            }
            sb.Append(" Value=");
            sb.Append(_value);

            return sb.ToString();

        }

        protected string _value; 
    }
}
