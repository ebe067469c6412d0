namespace Support {
    using Medina;
    
    
    internal class OperationalStateWritePoll : MedinaMessagePoll {
        
        private OperationalState state;
        
        public OperationalStateWritePoll(int groupAddress, int outstationNumber, bool isAlternate, Medina.OperationalState state) : 
                base(groupAddress, outstationNumber, isAlternate) {
            this._messageName = StringResources.ReadString(0x73A2);
            this._messageIdent = StringResources.ReadString(0x73CF);
            this.state = state;
        }
        
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x18FC))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1900)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1904)))));
            switch (this.state) {
                case Medina.OperationalState.Wake:
                    this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1908)))));
                    break;
                case Medina.OperationalState.Suspend:
                    this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x190C)))));
                    break;
                default:
                    break;
            }
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            switch (state) {
                case Medina.OperationalState.Wake:
                    b.Append(StringResources.ReadString(0x7375));
                    break;
                case Medina.OperationalState.Suspend:
                    b.Append(StringResources.ReadString(0x7380));
                    break;
                default:
                    b.Append(StringResources.ReadString(0x7391));
                    break;
            }
            return b.ToString();
        }
    }
}
