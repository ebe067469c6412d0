namespace Medina {
    using Support;
    
    /// <summary>
    /// This class represents a Medina Filesystem Size Response Message.
    /// </summary>
    public class MedMesFilesystemSizeResponse : MedinaMessageResponse {
        
        private string filesystem;
        
        private ulong size;
        
        private ulong free;
        
        public MedMesFilesystemSizeResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, string filesystem, ulong size, ulong free) : 
                base(groupAddress, outstationNumber, isAlternate, osErrBitSet) {
            this._messageName = StringResources.ReadString(0x711C);
            this._messageIdent = StringResources.ReadString(0x709F);
            this.filesystem = filesystem;
            this.size = size;
            this.free = free;
        }
        
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x186C))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1870)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1874)))));
            this._buf.Add(System.Convert.ToByte(this.filesystem.Length));
            this.AddString(this.filesystem, (ConstantResources.ReadInt32(0x1878) != 0));
            this.AddUInt64MSBFirst(this.size);
            this.AddUInt64MSBFirst(this.free);
            return this._buf.ToArray();
        }
        
        /// <summary>
        /// The filesystem
        /// </summary>
        public string Name {
            get {
                return this.filesystem;
            }
        }
        
        /// <summary>
        /// The filesystem size in bytes.
        /// </summary>
        public ulong Size {
            get {
                return this.size;
            }
        }
        
        /// <summary>
        /// The free space on the filesystem in bytes.
        /// </summary>
        public ulong Free {
            get {
                return this.free;
            }
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            b.Append((StringResources.ReadString(0x70A6) + (this.filesystem + StringResources.ReadString(0x7006))));
            b.Append((StringResources.ReadString(0x70D1) 
                            + (this.size 
                            + (StringResources.ReadString(0x70DA) 
                            + (this.free 
                            + StringResources.ReadString(0x7105))))));
            return b.ToString();
        }
    }
}
