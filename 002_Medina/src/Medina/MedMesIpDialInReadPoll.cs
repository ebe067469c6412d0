namespace Medina {
    using System;
    using Support;
    
    /// <summary>
    /// This class represents a Medina IP Dial In Read Message.
    /// </summary>
    public class MedMesIpDialInReadPoll : MedinaMessagePoll {
        
        public MedMesIpDialInReadPoll(int groupAddress, int outstationNumber, bool isAlternate) : 
                base(groupAddress, outstationNumber, isAlternate) {
            this._messageName = StringResources.ReadString(0x72F8);
            this._messageIdent = StringResources.ReadString(0x7321);
        }
        
        /// <summary>
        /// Encodes the object into a class appropriate Medina Message.
        /// </summary>
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x18D4))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x18D8)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x18DC)))));
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            return b.ToString();
        }
    }
}
