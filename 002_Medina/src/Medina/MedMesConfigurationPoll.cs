using System;
using System.Linq;

using Support;

namespace Medina
{
    /// <summary>
    /// Configuration poll whose legacy flag chooses both its identity and the request byte it
    /// sends.
    /// </summary>
    public class MedMesConfigurationPoll : MedinaMessagePoll
    {
        private bool _isLegacy;  // control variable

        /// <summary>
        /// Prepares a new MedMesConfigurationPoll poll used to query a RemoteTerminalUnit for its configuration information.
        /// </summary>
        /// <param name="groupAddress">The group address at which the RemoteTerminalUnit will be listening.</param>
        /// <param name="outstationNumber">The Outstation within the RemoteTerminalUnit at which the message will be received.</param>
        /// <param name="isAlternate">Specifies whether this message poll should be communicated primarily on the alternate channel.</param>
        /// <param name="isLegacy">Specifies whether the legacy configuration polling should be utilised.</param>
        public MedMesConfigurationPoll(int groupAddress, int outstationNumber, bool isAlternate, bool isLegacy)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _isLegacy = isLegacy;
            // Name and ident are fixed at construction, so changing IsLegacy afterwards alters
            // Encode and ToString but not _messageName or _messageIdent.
            if (_isLegacy)
            {
                _messageName = StringResources.ReadString(69394);
                _messageIdent = StringResources.ReadString(69455);
            }
            else
            {
                _messageName = "MedMesConfigurationPoll";
                _messageIdent = StringResources.ReadString(69511);
            }
                
        }

        /// <summary>
        /// Gets or sets a value specifying whether the legacy configuration polling should be utilised.
        /// </summary>
        public bool IsLegacy
        {
            get { return _isLegacy; }
            set { _isLegacy = value; }
        }

        /// <summary>
        /// Encodes in full this Medina message to its protocol object representation, as a passive transmittable array of bytes.
        /// </summary>
        /// <returns>A MDT message as an array of bytes.</returns>
        public override byte[] Encode()
        {
            base.EncodeMessageStart((char)ConstantResources.ReadInt32(18503));
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(18507)));

            // The request byte is read from IsLegacy at encode time, so it follows the current
            // property value.
            if (_isLegacy)
            {
                _buf.Add((byte)ConstantResources.ReadInt32(18511));
            }
            else
            {
                _buf.Add((byte)ConstantResources.ReadInt32(18515));
            }

            return _buf.ToArray();
        }

        /// <summary>
        /// Returns this MDT as a string.
        /// </summary>
        /// <returns>This configuration file as a string.</returns>
        public override string ToString()
        {
            // The label shown here follows the current flag, which may differ from the name set in
            // the constructor.
            return base.ToString() + StringResources.ReadString(29165) +
                (_isLegacy 
                ? "MedMesMixedListConfigPoll"  // Readability / identification
                : "MedMesConfigurationPoll");
        }
    }
}
