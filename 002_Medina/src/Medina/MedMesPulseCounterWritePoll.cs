namespace Medina {
    using System;
    using Support;
    
    /// <summary>
    /// This class represents a Medina Pulse Counter Write Message.
    /// </summary>
    public class MedMesPulseCounterWritePoll : MedinaMessagePoll {
        
        private int pointNumber;
        
        private int value;
        
        public MedMesPulseCounterWritePoll(int groupAddress, int outstationNumber, bool isAlternate, int pntNum, int val) : 
                base(groupAddress, outstationNumber, isAlternate) {
            this._messageName = StringResources.ReadString(0x74D0);
            this._messageIdent = StringResources.ReadString(0x7501);
            if (((pntNum < ConstantResources.ReadInt32(0x194C)) 
                        || pntNum > ConstantResources.ReadInt32(0x1950))) {
                throw new System.ArgumentOutOfRangeException(StringResources.ReadString(0x7504), (StringResources.ReadString(0x7511) 
                                + (pntNum 
                                + StringResources.ReadString(0x7576))));
            }
            this.pointNumber = pntNum;
            this.value = val;
        }
        
        public int PointNumber {
            get {
                return this.pointNumber;
            }
        }
        
        public int Value {
            get {
                return this.value;
            }
        }
        
        /// <summary>
        /// Encodes the object into a class appropriate Medina Message.
        /// </summary>
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x1948))));
            this._buf.Add(System.Convert.ToByte(this.pointNumber));
            this.AddUInt16(System.Convert.ToUInt16(this.value));
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            b.Append((StringResources.ReadString(0x7460) + this.pointNumber.ToString()));
            b.Append((StringResources.ReadString(0x74B7) 
                            + (this.value.ToString() 
                            + StringResources.ReadString(0x7006))));
            return b.ToString();
        }
    }
}
