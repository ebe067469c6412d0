using System;
using System.Linq;
using System.Text;
using Support;

namespace Medina
{
    public class MedMesFileExistsPoll : MedinaMessagePoll
    {
        private String _remoteFileSpec;

        public MedMesFileExistsPoll( int groupAddress, int outstationNumber, bool isAlternate, String remoteFileSpec )
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File exists poll";
            _messageIdent = "82";
            _remoteFileSpec = remoteFileSpec;
        }

        public String RemoteFileSpec
        {
            get { return _remoteFileSpec; }
        }

        #region Encode() and supporting functions

        public override Byte [] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.FILE_EXISTS_POLL);

            // Add function code
            _buf.Add(Convert.ToByte('1'));
            _buf.Add(Convert.ToByte('2'));
            
            AddString(_remoteFileSpec, true);
            
            return _buf.ToArray();
        }

        #endregion


        #region Output

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("  File spec: " + _remoteFileSpec);
            return sb.ToString();
        }

        #endregion
    }


    public class MedMesFileExistsResponse : MedinaMessageResponse
    {
        private Boolean _exists;      // Whether file exists on OS


        public MedMesFileExistsResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet,
            Boolean exists)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File exists response";
            _messageIdent = "82";
            _exists = exists;
        }


        public Boolean Exists
        {
            get { return _exists; }
        }


        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.FILE_EXISTS_RESPONSE);

            // Add function code
            _buf.Add(Convert.ToByte('1'));
            _buf.Add(Convert.ToByte('2'));

            _buf.Add(Convert.ToByte(_exists ? 'T' : 'F'));

            return _buf.ToArray();
        }


        public static Boolean CheckResponse(Byte[] buf, int startIndex)
        {
            return buf[startIndex] == 'T';
        }

        #endregion


        #region Output

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("  Exists: ");
            if (!_exists)
            {
                sb.Append("No");
            }
            else
            {
                sb.Append("Yes");
            }
            return sb.ToString();
        }


        #endregion
    }


    public class MedMesFilePurgeDiags : MedinaMessagePoll
    {
        private FilePurgeType _type;              // Type of file purge required


        public MedMesFilePurgeDiags(int groupAddress, int outstationNumber, bool isAlternate, FilePurgeType type) 
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File purge diagnostics file";
            _messageIdent = "90";
            _type = type;
        }


        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.FILE_PURGE_DIAGS);

            // Add function code
            _buf.Add(Convert.ToByte('1'));
            _buf.Add(Convert.ToByte('2'));

            switch ( _type )
            {
                case FilePurgeType.E_PURGE_ALL:
                    _buf.Add(Convert.ToByte('1'));
                    break;

                case FilePurgeType.E_PURGE_DNP3:
                    _buf.Add(Convert.ToByte('2'));
                    break;

                case FilePurgeType.E_PURGE_GENERAL:
                    _buf.Add(Convert.ToByte('3'));
                    break;

                case FilePurgeType.E_PURGE_MEDINA:
                    _buf.Add(Convert.ToByte('4'));
                    break;

                case FilePurgeType.E_PURGE_MODEM:
                    _buf.Add(Convert.ToByte('5'));
                    break;

                case FilePurgeType.E_PURGE_SYSTEM:
                    _buf.Add(Convert.ToByte('6'));
                    break;
            } // switch

            return _buf.ToArray();
        }

        #endregion
    }


    public class MedMesFilePurgeAllDiagsResponse : MedinaMessageResponse
    {
        public MedMesFilePurgeAllDiagsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Diagnostic files reinitialised";
            _messageIdent = "90";
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.FILE_PURGE_DIAGS_RESPONSE);

            return _buf.ToArray();
        }

        #endregion
    }
}
