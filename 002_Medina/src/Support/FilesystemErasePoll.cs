namespace Support {
    using Medina;
    
    
    internal class FilesystemErasePoll : MedinaMessagePoll {
        
        private string filesystem;
        
        public FilesystemErasePoll(int groupAddress, int outstationNumber, bool isAlternate, string filesystem) : 
                base(groupAddress, outstationNumber, isAlternate) {
            this._messageName = StringResources.ReadString(0x714D);
            this._messageIdent = StringResources.ReadString(0x717A);
            this.filesystem = filesystem;
        }
        
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x1894))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1898)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x189C)))));
            this.AddString(this.filesystem, (ConstantResources.ReadInt32(0x18A0) != 0));
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            b.Append((StringResources.ReadString(0x6FD5) + (this.filesystem + StringResources.ReadString(0x7006))));
            return b.ToString();
        }
    }
}
