/*
 * Builds the opening header bytes of poll and response messages: group address, outstation number,
 * then the message's first character with flag bits applied. Each byte override creates _buf,
 * appends the header and stores in _encodeFirstMesByte the index of the first-character byte. The
 * char overloads convert to a byte and forward to the byte overloads.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Medina
{
    #region MedinaMessagePoll

    public abstract class MedinaMessagePoll : MedinaMessage
    {
        protected MedinaMessagePoll(int groupAddress, int outstationNumber, bool isAlternate) : base(groupAddress, outstationNumber, isAlternate, MessageDirection.Poll) {}

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected override void EncodeMessageStart(char messageFirstCharacter)
        {
            EncodeMessageStart(Convert.ToByte(messageFirstCharacter));
        }

        protected override void EncodeMessageStart(byte messageFirstCharacter)
        {
            // Each poll call starts a fresh buffer, replacing any earlier one.
            _buf = new DoubleLinkedListArray<byte>();

            _buf.Add((byte)_groupAddress);
            _buf.Add((byte)_outstationNumber);
            if (_isAlternate)
            {
                // Alternate polls fold the flag into the first character, e.g. 0x30 becomes 0x70.
                _buf.Add((byte)(messageFirstCharacter | 0x40));
            }
            else
            {
                _buf.Add(messageFirstCharacter);
            }

            // Always 2 for polls, since exactly three bytes were added.
            _encodeFirstMesByte = _buf.Count - 1;
        }  
    }

    #endregion

    #region MedinaMessageResponse

    public abstract class MedinaMessageResponse : MedinaMessage
    {
        protected MedinaMessageResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet) : base(groupAddress, outstationNumber, isAlternate, osErrBitSet, MessageDirection.Response) {}

        protected override void EncodeMessageStart(char messageFirstCharacter)
        {
            EncodeMessageStart(Convert.ToByte(messageFirstCharacter));
        }

        protected override void EncodeMessageStart(byte messageFirstCharacter)
        {
            if (_buf != null)
            {
                // A response buffer may be initialised only once; a repeat call throws rather than
                // replacing the buffer.
                throw new InvalidOperationException("EncoderAttemptingToReInitBuffer" + messageFirstCharacter.ToString("x2") + "Ignored");
            }

            _buf = new DoubleLinkedListArray<byte>();

            _buf.Add((byte)_groupAddress);
            _buf.Add((byte)_outstationNumber);
            if (_isAlternate)
            {
                // Here the alternate flag is its own byte, shifting the first character from index
                // 2 to 3.
                _buf.Add(0x40);
            }

            if (_osErrBitSet)
            {
                // Bit 0x20 carries the outstation error flag, e.g. 0x41 becomes 0x61.
                _buf.Add((byte)(messageFirstCharacter | 0x20));
            }
            else
            {
                _buf.Add(messageFirstCharacter);
            }

            _encodeFirstMesByte = _buf.Count - 1;
        }
    }

    #endregion
}
