using System;
using System.Linq;
using System.Text;

namespace Support
{
    /// <summary>
    /// Response carrying the values for a prior PointListPoll, given as one Int32 for each point.
    /// </summary>
    internal class PointValuesResponse : Medina.MedinaMessageResponse
    {
        private int _count;  // control variable
        private Medina.ShoppingListValues _values;  // ShoppingListValues with point ranges
        
        /// <summary>
        /// Initialises a PointValuesResponse, which is a MedMesMessage used to understand a RemoteTerminalUnit's response to a prior PointListPoll
        /// sent to request a particular set of point values.
        /// </summary>
        public PointValuesResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, int count, Medina.ShoppingListValues values)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = StringResources.ReadString(69281);
            _messageIdent = StringResources.ReadString(68848);
            // Unlike PointListPoll, the count is stored here without any range check.
            _count = count;
            _values = values;
        }

        /// <summary>
        /// Gets count of inputs required, specified at construction.
        /// </summary>
        public int Index
        {
            get { return _count; }
        }

        /// <summary>
        /// Gets the point values read.
        /// </summary>
        public Medina.ShoppingListValues Values
        {
            get { return _values; }
        }

        /// <summary>
        /// Encodes in full this Medina message to its protocol object representation,
        /// as a passive transmittable array of bytes.
        /// </summary>
        /// <returns>A MDT message as an array of bytes.</returns>
        public override byte[] Encode()
        {
            base.EncodeMessageStart((char)ConstantResources.ReadInt32(18495));

            // Marker byte sent after the message start and ahead of the values; Convert.ToByte
            // throws if the configured char is above 255.
            _buf.Add(System.Convert.ToByte((char)ConstantResources.ReadInt32(18499)));

            foreach (Medina.Point p in _values.Points)
            {
                // Each value is parsed from its string form, so a non-numeric or out-of-range
                // ValueString throws FormatException or OverflowException during encoding.
                AddInt32(System.Convert.ToInt32(p.ValueString));
            }

            return _buf.ToArray();
        }
        
        /// <summary>
        /// Returns this MDT as a string.
        /// </summary>
        /// <returns>This configuration file as a string.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(base.ToString());
            sb.AppendLine("Size=" + _count.ToString());
            sb.AppendLine(_values.ToString());
            return sb.ToString();
        }
    }
}
