namespace Medina {
    using System;
    using Support;
    
    /// <summary>
    /// This class represents the Medina Operational State Response Message. This is the response
    /// to a requested transition in the operational state of the outstation device (RTU).
    /// </summary>
    public class MedMesOperationalStateResponse : MedinaMessageResponse {
        
        private OperationalState state;
        
        public MedMesOperationalStateResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, OperationalState state) : 
                base(groupAddress, outstationNumber, isAlternate, osErrBitSet) {
            this._messageName = StringResources.ReadString(0x742B);
            this._messageIdent = StringResources.ReadString(0x73CF);
            this.state = state;
        }
        
        public OperationalState operationalState {
            get {
                return this.state;
            }
        }
        
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x1910))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1914)))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1918)))));
            switch (this.state) {
                case OperationalState.Configured:
                    this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x191C)))));
                    break;
                case OperationalState.Suspend:
                    this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1920)))));
                    break;
                case OperationalState.Unconfigured:
                    this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x1924)))));
                    break;
                default:
                    break;
            }
            return this._buf.ToArray();
        }
        
        /// <summary>
        /// This function returns the operational state based on the binary operational state found in a response.
        /// </summary>
        public static OperationalState GetOperationalState(byte[] buf, int startIndex) {
            OperationalState retVal = ((OperationalState)(ConstantResources.ReadInt32(0x1928)));
            char contByte = System.Convert.ToChar(buf[startIndex]);
            int firstCode = ConstantResources.ReadInt32(0x192C);
            if ((contByte == firstCode)) {
                retVal = ((OperationalState)(ConstantResources.ReadInt32(0x1940)));
            }
            else if ((contByte == (firstCode + 1))) {
                retVal = ((OperationalState)(ConstantResources.ReadInt32(0x1934)));
            }
            else if ((contByte == (firstCode + 4))) {
                retVal = ((OperationalState)(ConstantResources.ReadInt32(0x1944)));
            }
            else if ((contByte == (firstCode + 6))) {
                retVal = ((OperationalState)(ConstantResources.ReadInt32(0x1938)));
            }
            else if (((contByte < firstCode) || (contByte > (firstCode + 6))) 
                        && (contByte == ConstantResources.ReadInt32(0x1930))) {
                retVal = ((OperationalState)(ConstantResources.ReadInt32(0x193C)));
            }
            return retVal;
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            switch (state) {
                case OperationalState.Configured:
                    b.Append(StringResources.ReadString(0x73D6));
                    break;
                case OperationalState.Suspend:
                    b.Append(StringResources.ReadString(0x73ED));
                    break;
                case OperationalState.Unconfigured:
                    b.Append(StringResources.ReadString(0x740C));
                    break;
                default:
                    b.Append(StringResources.ReadString(0x7391));
                    break;
            }
            return b.ToString();
        }
    }
}
