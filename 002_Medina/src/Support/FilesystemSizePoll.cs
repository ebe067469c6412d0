namespace Support {
    using Medina;
    
    
    internal class FilesystemSizePoll : MedinaMessagePoll {
        
        private string filesystem;
        
        public FilesystemSizePoll(int groupAddress, int outstationNumber, bool isAlternate, string filesystem) : 
                base(groupAddress, outstationNumber, isAlternate) {
            this._messageName = StringResources.ReadString(0x7074);
            this._messageIdent = StringResources.ReadString(0x709F);
            this.filesystem = filesystem;
        }
        
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x185C))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1860)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1864)))));
            this.AddString(this.filesystem, (ConstantResources.ReadInt32(0x1868) != 0));
            return this._buf.ToArray();
        }
    }
}
