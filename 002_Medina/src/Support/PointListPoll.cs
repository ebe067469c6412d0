using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Support;

namespace Support
{
    /// <summary>
    /// Poll for a list of point ranges; when detailed configuration is not required, the encoding
    /// stops after the count byte and the shopping list is not sent.
    /// </summary>
    internal class PointListPoll : Medina.MedinaMessagePoll
    {
        /// <summary>
        /// Validated in the constructor against a configured minimum and maximum, so every
        /// constructed poll holds a count within range.
        /// </summary>
        private int _count;  // control variable
        private Medina.ShoppingList _shoppingList;  // the shopping list
        private bool _detailedConfigurationRequired;  // Indicates whether a detailed configuration is required, or not
        
        /// <summary>
        /// Initialises a PointListPoll, which is a MedMesMessage used to request a particular set of
        /// point values from a RemoteTerminalUnit, specifying if the point value pollers should not only retrieve
        /// the point values but also they should retrieve further information about the RTU configuration.
        /// </summary>
        /// <exception cref="ArgumentException">Listed is an invalid count of inputs required.</exception>
        /// <param name="groupAddress">The group address at which the RemoteTerminalUnit will be listening.</param>
        /// <param name="outstationNumber">The Outstation within the RemoteTerminalUnit at which the message will be received.</param>
        /// <param name="isAlternate">Specifies whether message should be polled on alternate channels.</param>
        /// <param name="count">The count of inputs required.</param>
        /// <param name="shoppingList">A shopping list of point ranges which are to have their values read
        /// by a RemoteTerminalUnit.</param>
        /// <param name="detailedConfigurationRequired">Indication if the poller should take a considerable
        /// extra amount of time to gather further RTU configuration information.</param>
        public PointListPoll(int groupAddress, int outstationNumber, bool isAlternate, int count, Medina.ShoppingList shoppingList, bool detailedConfigurationRequired)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            // Name and ident come from string resources, so diagnostics and the base encoding
            // depend on those resource entries being present.
            _messageName = StringResources.ReadString(68789);
            _messageIdent = StringResources.ReadString(68848);
            _shoppingList = shoppingList;
            _count = count;
            _detailedConfigurationRequired = detailedConfigurationRequired;

            // Make sure count of inputs required is within range
            if ((_count < ConstantResources.ReadInt32(18483)) || (_count > ConstantResources.ReadInt32(18487)))
                throw new ArgumentException(StringResources.ReadString(68851) + _count, StringResources.ReadString(69057));

            // At least one point range must be provided.
            if (_shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18491))
                throw new ArgumentException("Invalid message poll as this RTU requires at least 1 point range in its ShoppingList. [" + _messageName);
        }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the ShoppingList of point ranges to query, specified at construction.
        /// </summary>
        public Medina.ShoppingList PointList
        {
            get { return _shoppingList; }  // ShoppingList
        }

        /// <summary>
        /// Gets count of inputs to operate on, specified at construction.
        /// </summary>
        public int Index
        {
            get { return _count; }
        }

        /// <summary>
        /// Encodes in full this Medina message to its protocol object representation,
        /// as a passive transmittable array of bytes.
        /// </summary>
        /// <returns>A MDT message as an array of bytes.</returns>
        public override byte[] Encode()
        {
            base.EncodeMessageStart((char)ConstantResources.ReadInt32(18295));

            // The count is sent offset by a configured constant and cast to a byte, so count plus
            // offset must fit in eight bits or it wraps silently.
            _buf.Add((byte)(_count + ConstantResources.ReadInt32(18299)));

            // Only the detailed form lists each point range; both forms share the same start and
            // count byte.
            if (_detailedConfigurationRequired)  // Encoding goes further
            {
                Medina.Point p;
                int iPointStartIndex;
                int iPointCount;
                int iPointEncodeCount;
                int iPointBytesCount;
                // Add point id's for each point range required
                foreach (Medina.PointRange pr in _shoppingList.PointRanges)
                {
                    // Find the point we are looking for
                    switch (pr.PointType)
                    {
                        case Medina.PointType.Analogue:
                            // Create a fake AnaloguePoint for the purpose of lookups
                            p = new Medina.AnaloguePoint(pr.FirstIndex, false, "", "", "", Medina.AnaloguePointWidth.Word, 0, Medina.PointNature.Current, Medina.PointDirection.NotSpecified);
                            iPointStartIndex = pr.FirstIndex;
                            iPointCount = pr.LastIndex - iPointStartIndex + 1;
                            iPointBytesCount = ConstantResources.ReadInt32(18327);
                            // Ceiling division, so a partial group still takes a slot. With a
                            // group size of 4 and 10 points this gives 3.
                            iPointEncodeCount = (iPointCount + iPointBytesCount - 1) / iPointBytesCount;
                            break;

                        case Medina.PointType.Digital:
                            // Create a fake DigitalPoint for the purpose of lookups
                            p = new Medina.DigitalPoint(pr.FirstIndex, false, "", "", "", 0, Medina.PointNature.Current, Medina.PointDirection.NotSpecified);
                            // Digital ranges start on a page boundary, so the count also covers
                            // the points between the page start and FirstIndex.
                            iPointStartIndex = (pr.FirstIndex / ConstantResources.ReadInt32(18351)) * ConstantResources.ReadInt32(18355);  // rounded down to page
                            iPointCount = pr.LastIndex - iPointStartIndex + 1;
                            iPointBytesCount = ConstantResources.ReadInt32(18363);
                            iPointEncodeCount = (iPointCount + iPointBytesCount - 1) / iPointBytesCount;
                            break;

                        case Medina.PointType.PulseCounter:
                            // Create a fake PulseCounterPoint for the purpose of lookups
                            p = new Medina.PulseCounterPoint(pr.FirstIndex, false, "", "", "", 0, Medina.PointNature.Current);
                            iPointStartIndex = pr.FirstIndex;
                            iPointCount = pr.LastIndex - iPointStartIndex + 1;
                            iPointBytesCount = ConstantResources.ReadInt32(18387);
                            iPointEncodeCount = (iPointCount + iPointBytesCount - 1) / iPointBytesCount;
                            break;

                        // Any new PointType has to be added here before it can be encoded.
                        default: throw new InvalidOperationException("Programming exception - Unrecognised point type [" + pr.PointType);
                    }
                    // Add this point to the encoding
                    AddPointId(p);

                    // Should points remain?
                    if (iPointCount < 1)
                        throw new InvalidOperationException("Programming exception - PointFinishIndex [" + iPointCount + "] is less than PointStartIndex when encoding the PointRange=" + pr.ToString());
                    if (iPointCount == 0) // None encoded?
                    {
                        _buf.Add((byte)ConstantResources.ReadInt32(18423));  // Send no page numbers
                    }
                    else
                    {
                        {  // Encoding some remaining numbers starting with a page number
                            // Works out the first page value from the encode count, adding one
                            // constant when the count divides evenly and another when it does not.
                            int iPointFirstPage = (iPointEncodeCount / ConstantResources.ReadInt32(18427)) + ((iPointEncodeCount % ConstantResources.ReadInt32(18431)) == 0 ? ConstantResources.ReadInt32(18439) : ConstantResources.ReadInt32(18435));
                            int iPointFirstPageCode = iPointFirstPage + ConstantResources.ReadInt32(18443);
                            _buf.Add((byte)iPointFirstPageCode);
                            // Adds one fill byte for each whole group, and the bitfield below
                            // covers what is left over.
                            for (int i = 0; i < (iPointEncodeCount / ConstantResources.ReadInt32(18459)); i += 1)
                            {
                                _buf.Add((byte)ConstantResources.ReadInt32(18451));
                            }
                            // Check if bitfield needed
                            int iEncodingBitsRemaining = iPointEncodeCount % ConstantResources.ReadInt32(18463);
                            if (iEncodingBitsRemaining > 0)
                            {
                                // Sets the low iEncodingBitsRemaining bits through a shift and
                                // subtract; with a base of 1, shift 3 and subtract 1 this gives 7,
                                // or binary 111.
                                int iByteCode = (
                                    ConstantResources.ReadInt32(18471) << (iEncodingBitsRemaining) // Get bits we want
                                ) - ConstantResources.ReadInt32(18479);
                                _buf.Add((byte)iByteCode);
                            }
                        }
                    }
                }
            } // if (_detailedConfigurationRequired)
            return _buf.ToArray();
        }
        
        /// <summary>
        /// Returns this MDT as a string.
        /// </summary>
        /// <returns>This configuration file as a string.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            // The list is only shown when it was actually encoded, so the text matches what goes
            // on the wire.
            if (_detailedConfigurationRequired)  // Polling goes further
            {
                sb.Append(",Size=" + _count.ToString()
                   + ",List=" + _shoppingList.ToString());
            }
            else
            {
                sb.Append(",Size=" + _count.ToString());
            }
            return sb.ToString();
        }
    }
}
