using System;
using System.Linq;
using System.Text;

using Support;

namespace Medina
{
    /// <summary>
    /// Response carrying the RTU hardware and software identity, its configuration number and
    /// optional extra bytes.
    /// </summary>
    public class MedMesConfigurationResponse : MedinaMessageResponse
    {
        private RtuConfigInfo _configInfo;  // configuration information

        /// <summary>
        /// Prepares a MedinaMessageResponse from a RemoteTerminalUnit retrieved in the Rtu's response to a MedinaMessagePoll.
        /// </summary>
        /// <param name="groupAddress">The group address of the station in the network which generated this response. This is normally the
        /// group address of the Sodsmu which polled the outstation that generated this response, or the address of the Somu which received
        /// this response in error having sent an earlier MedinaMessagePoll.</param>
        /// <param name="outstationNumber">The outstation number is the number of the outstation within the station that generated this response.
        /// This is to differentiate responses by different outstations with the same HardwareGroupAddress.</param>
        /// <param name="isAlternate">The transmission polarity of the message received, indicating whether this message was generated using the "falling
        /// edge" (alternate) receiver or the "rising edge" (normal) receiver.</param>
        /// <param name="osErrBitSet">Indication if irregularities prevented the Rtu sending a normal response to the preceding MedinaMessagePoll.</param>
        /// <param name="hwType">Identifies the hardware type.</param>
        /// <param name="swType">Identifies the software type.</param>
        /// <param name="swVer">Identifies the software version.</param>
        /// <param name="cfgNo">Identifies the configuration number.</param>
        /// <param name="ei">Byte array of additional configuration information.</param>
        /// <exception cref="ArgumentException">Listed are the invalid configuration information bytes that caused this exception.</exception>
        public MedMesConfigurationResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, byte hwType, byte swType, ushort swVer, ushort cfgNo, byte[] ei)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            // RtuConfigInfo is built first, so any ArgumentException it throws for bad input is
            // raised before the name and ident are set.
            _configInfo = new RtuConfigInfo(hwType, swType, swVer, cfgNo, ei);
            _messageName = StringResources.ReadString(69526);
            _messageIdent = StringResources.ReadString(69577);
        }

        /// <summary>
        /// Gets the RtuConfigInfo object containing the information sent in the response.
        /// </summary>
        public RtuConfigInfo ConfigInfo
        {
            get { return _configInfo; }
        }

        /// <summary>
        /// Encodes in full this Medina message to its protocol object representation, as a passive transmittable array of bytes.
        /// </summary>
        /// <returns>A MDT message as an array of bytes.</returns>
        public override byte[] Encode()
        {
            base.EncodeMessageStart((char)ConstantResources.ReadInt32(18519));
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(18523)));
            // Field order is fixed: hardware type, software type, then two UInt16 values for
            // software version and config number, and after those any extra bytes.
            _buf.Add(_configInfo.HardwareTypeAsValue);
            _buf.Add(_configInfo.SoftwareTypeAsValue);
            AddUInt16(_configInfo.SoftwareVersionAsValue);
            AddUInt16(_configInfo.ConfigNumberAsValue);
            // A null or empty ExtraInfo adds nothing, so both cases encode to the same bytes.
            if (_configInfo.ExtraInfo != null) 
            {
                if (_configInfo.ExtraInfo.Length > 0)
                {
                    AddByteArray(_configInfo.ExtraInfo);
                }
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

            sb.Append(base.ToString());
            sb.Append(_configInfo.ToString());
            return sb.ToString();
        }

    }
}
