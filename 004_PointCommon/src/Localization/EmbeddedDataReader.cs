/*
 * Loads a manifest resource from the executing assembly once, in the static constructor, runs it
 * through PayloadDecoder.DecodeSafe and keeps the result in the shared blobData array. Every
 * reader indexes that array at a byte offset given by the caller. The fixed-width readers go
 * through BitConverter, so they use the machine's byte order and throw when the offset leaves too
 * few bytes. ReadBytesInto instead reads a length prefix of one, two or four bytes at the offset
 * and copies that many following bytes into the caller's array.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Localization
{
    internal class EmbeddedDataReader
    {
        internal static readonly byte[] blobData;

        internal readonly int reservedValue;

        static EmbeddedDataReader()
        {
            if (EmbeddedDataReader.blobData == null)
            {
                byte[] nameBytes = Convert.FromBase64String("UG9pbnRDb21tb24l");
                // The resource name is stored Base64-encoded and turned back into text as UTF-8
                // before the lookup.
                string resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                EmbeddedDataReader.blobData = PayloadDecoder.DecodeSafe(97L, resourceStream);
            }
        }

        public EmbeddedDataReader()
        {
        }

        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(EmbeddedDataReader.blobData, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return BitConverter.ToInt64(EmbeddedDataReader.blobData, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(EmbeddedDataReader.blobData, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(EmbeddedDataReader.blobData, offset);
        }

        internal static void ReadBytesInto(Array destination, int offset)
        {
            int length = 0;
            // Length prefix: a clear top bit means a one-byte length of 0 to 127; top bits 10 give
            // a 14-bit big-endian length over two bytes; top bits 11 give a 30-bit big-endian
            // length over four bytes. For bytes 0x81 0x02 the length is (0x01 << 8) | 0x02 = 258
            // and the data starts two bytes later.
            if ((EmbeddedDataReader.blobData[offset] & 128) == 0)
            {
                length = (int)EmbeddedDataReader.blobData[offset];
                offset++;
            }
            else
            {
                if ((EmbeddedDataReader.blobData[offset] & 64) == 0)
                {
                    length = (int)((EmbeddedDataReader.blobData[offset] & 127) << 8);
                    length |= (int)EmbeddedDataReader.blobData[offset + 1];
                    offset += 2;
                }
                else
                {
                    length = (int)((EmbeddedDataReader.blobData[offset] & 63) << 24);
                    length |= (int)EmbeddedDataReader.blobData[offset + 1] << 16;
                    length |= (int)EmbeddedDataReader.blobData[offset + 2] << 8;
                    length |= (int)EmbeddedDataReader.blobData[offset + 3];
                    offset += 4;
                }
            }
            // A zero length leaves destination untouched.
            if (length < 1)
            {
                return;
            }
            // Copies into destination starting at its first byte; destination must be a primitive
            // array with room for length bytes or BlockCopy throws.
            Buffer.BlockCopy(EmbeddedDataReader.blobData, offset, destination, 0, length);
        }
    }
}
