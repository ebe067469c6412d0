using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Support;

namespace Medina
{
    /// <summary>
    /// Poll for digital input pages; the derived flag picks the ident, the start character and
    /// which ranges are included.
    /// </summary>
    public class MedMesCVsReadDigitalInputsPoll : MedinaMessagePoll
    {
        private ShoppingList _shoppingList;  // the shopping list
        private bool _derived;
        
        /// <summary>
        /// Initialises a MedMesCVsReadDigitalInputsPoll, which is a MedMesMessage used to request a particular set of
        /// digital input point values from a RemoteTerminalUnit.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the point ranges are invalid.</exception>
        /// <param name="groupAddress">The group address at which the RemoteTerminalUnit will be listening.</param>
        /// <param name="outstationNumber">The Outstation within the RemoteTerminalUnit at which the message will be received.</param>
        /// <param name="isAlternate">Specifies whether message should be polled on alternate channels.</param>
        /// <param name="shoppingList">A shopping list of point ranges which are to have their values read
        /// by a RemoteTerminalUnit.</param>
        /// <param name="derived">Specifies whether derived point values are requested.</param>
        public MedMesCVsReadDigitalInputsPoll(int groupAddress, int outstationNumber, bool isAlternate, ShoppingList shoppingList, bool derived)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = StringResources.ReadString(69682);
            // The derived and plain polls differ only in ident and start character; both use the
            // same name.
            _messageIdent = (derived ? StringResources.ReadString(69740) : StringResources.ReadString(69737));
            _derived = derived;
            _shoppingList = shoppingList;
            

            // At least one point range must be provided.
            if (_shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18555))
                throw new ArgumentException("Invalid message poll as this RTU requires at least 1 point range in its ShoppingList. [" + _messageName + "]",
                    "MedMesReadDigitalInputsPoll()");
            // The point range tested must be for DigitalInputs
            if (_shoppingList.PointRanges[ConstantResources.ReadInt32(18559)].PointType != PointType.Digital)
                throw new ArgumentException("Invalid message poll as this RTU requires at least 1 point range in its ShoppingList. [" +
                    _messageName + "] Invalid found one of type " + _shoppingList.PointRanges[ConstantResources.ReadInt32(18587)].PointType,
                    "MedMesReadDigitalInputsPoll()");
        }

        public override byte[] Encode()
        {
            if (_derived)
            {
                base.EncodeMessageStart((char)ConstantResources.ReadInt32(18527));
            }
            else
            {
                base.EncodeMessageStart((char)ConstantResources.ReadInt32(18531));
            }
            List<int> lstIndexes = new List<int>(10);
            int iPageIndex;
            foreach (Medina.PointRange pr in _shoppingList.PointRanges)
            {
                // Ranges whose Derived flag does not match this poll are skipped, and if none
                // match, only the message start is sent.
                if (pr.Derived == _derived)
                {
                    // Stepping by a configured stride visits each page once, and the page index is
                    // the position rounded down to its page boundary.
                    for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18547))
                    {
                        iPageIndex = ((i / ConstantResources.ReadInt32(18539)) * ConstantResources.ReadInt32(18543));
                        // Duplicate pages across overlapping ranges are sent once, in order of
                        // first appearance.
                        if (!lstIndexes.Contains(iPageIndex))
                         lstIndexes.Add(iPageIndex);
                    }
                }
            }

            // Guard against problems polling large data sets.
            if( lstIndexes.Count > ConstantResources.ReadInt32(18551) ) {
                // Raised during encoding rather than in the constructor, so an oversized list is
                // only rejected when the poll is encoded.
                throw new ArgumentException(StringResources.ReadString(69582) + lstIndexes.Count.ToString() + StringResources.ReadString(69613) );
            }

            // Add Pages
            foreach ( int p in lstIndexes )
                _buf.Add( ( byte )p );
            
            return _buf.ToArray();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(",Size=" + _shoppingList.ToString());

            return sb.ToString();
        }
    }
}
