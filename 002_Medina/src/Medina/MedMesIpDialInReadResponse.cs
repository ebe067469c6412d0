namespace Medina {
    using System;
    using System.Net;
    using System.Collections.Generic;
    using Support;
    
    /// <summary>
    /// This class represents a Medina IP Dial In Read Response Message.
    /// </summary>
    public class MedMesIpDialInReadResponse : MedinaMessageResponse {
        
        private System.Collections.Generic.List<System.Net.IPEndPoint> ipEndPoints;
        
        public MedMesIpDialInReadResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, System.Collections.Generic.List<System.Net.IPEndPoint> ips) : 
                base(groupAddress, outstationNumber, isAlternate, osErrBitSet) {
            if ((ips == null)) {
                throw new System.ArgumentNullException(StringResources.ReadString(0x71F0));
            }
            if ((ips.Count > ConstantResources.ReadInt32(0x18F8))) {
                throw new System.ArgumentOutOfRangeException(StringResources.ReadString(0x71F0), StringResources.ReadString(0x71F7) 
                                + (ips.Count 
                                + StringResources.ReadString(0x727B)));
            }
            this._messageName = StringResources.ReadString(0x7335);
            this._messageIdent = StringResources.ReadString(0x7366);
            this.ipEndPoints = ips;
        }
        
        public System.Collections.Generic.List<System.Net.IPEndPoint> IpEndPoints {
            get {
                return this.ipEndPoints;
            }
        }
        
        /// <summary>
        /// Encodes the object into a class appropriate Medina Message.
        /// </summary>
        public override byte[] Encode() {
            this.EncodeMessageStart(((char)(ConstantResources.ReadInt32(0x18E0))));
            this._buf.Add(System.Convert.ToByte(((char)(ConstantResources.ReadInt32(0x18E4)))));
            this._buf.Add(System.Convert.ToByte(this.ipEndPoints.Count));
            for (int i = ConstantResources.ReadInt32(0x18E8); (i < this.ipEndPoints.Count); i = (i + ConstantResources.ReadInt32(0x18EC))) {
                this.AddIPEndPoint(this.ipEndPoints[i]);
            }
            return this._buf.ToArray();
        }
        
        public override string ToString() {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(base.ToString());
            b.Append((StringResources.ReadString(0x7328) + this.ipEndPoints.Count));
            b.Append(StringResources.ReadString(0x71C7));
            for (int i = ConstantResources.ReadInt32(0x18F0); (i < this.ipEndPoints.Count); i = (i + ConstantResources.ReadInt32(0x18F4))) {
                b.Append((StringResources.ReadString(0x71E6) 
                                + (this.ipEndPoints[i] + StringResources.ReadString(0x71ED))));
            }
            return b.ToString();
        }
    }
}
