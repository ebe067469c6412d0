namespace Medina {
    using Support;
    
    /// <summary>
    /// This class represents a Medina Filesystem Erase Response Message.
    /// </summary>
    public class MedMesFilesystemEraseResponse : MedinaMessageResponse {
        
        public MedMesFilesystemEraseResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet) : 
                base(groupAddress, outstationNumber, isAlternate, osErrBitSet) {
            this._messageName = StringResources.ReadString(0x7181);
            this._messageIdent = StringResources.ReadString(0x717A);
        }
        
        /// <summary>
        /// The erase is confirmed unless the outstation flagged an error in the reply.
        /// </summary>
        public bool Erased {
            get {
                return !this._osErrBitSet;
            }
        }
        /// <summary>
        /// Encodes the object into a class appropriate Medina Message.
        /// </summary>
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x18A4))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x18A8)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x18AC)))));
            return this._buf.ToArray();
        }
    }
}
