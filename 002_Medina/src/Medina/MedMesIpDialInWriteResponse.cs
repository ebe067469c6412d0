namespace Medina {
    using Support;
    
    /// <summary>
    /// This class represents a Medina IP Dial In Write Response Message.
    /// </summary>
    public class MedMesIpDialInWriteResponse : MedinaMessageResponse {
        
        public MedMesIpDialInWriteResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet) : 
                base(groupAddress, outstationNumber, isAlternate, osErrBitSet) {
            this._messageName = StringResources.ReadString(0x72C2);
            this._messageIdent = StringResources.ReadString(0x72F5);
        }
        
        /// <summary>
        /// Encodes the object into a class appropriate Medina Message.
        /// </summary>
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x18D0))));
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            return b.ToString();
        }
    }
}
