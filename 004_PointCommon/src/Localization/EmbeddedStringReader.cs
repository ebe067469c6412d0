/*
 * Loads a second manifest resource the same way and decodes it into blobData. ReadString returns
 * strings stored there as a length prefix followed by UTF-16 little-endian bytes. The prefix uses
 * the format EmbeddedDataReader.ReadBytesInto reads: one, two or four bytes, chosen by the top two
 * bits of the first byte.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Localization
{
    internal class EmbeddedStringReader
    {
        internal static readonly byte[] blobData;

        static EmbeddedStringReader()
        {
            if (EmbeddedStringReader.blobData == null)
            {
                byte[] nameBytes = Convert.FromBase64String("UG9pbnRDb21tb24k");
                string resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                EmbeddedStringReader.blobData = PayloadDecoder.DecodeSafe(97L, resourceStream);
            }
        }

        public EmbeddedStringReader()
        {
        }

        internal static string ReadString(int offset)
        {
            int length = 0;
            if ((EmbeddedStringReader.blobData[offset] & 128) == 0)
            {
                length = (int)EmbeddedStringReader.blobData[offset];
                offset++;
            }
            else
            {
                if ((EmbeddedStringReader.blobData[offset] & 64) == 0)
                {
                    length = (int)((EmbeddedStringReader.blobData[offset] & 127) << 8);
                    length |= (int)EmbeddedStringReader.blobData[offset + 1];
                    offset += 2;
                }
                else
                {
                    length = (int)((EmbeddedStringReader.blobData[offset] & 63) << 24);
                    length |= (int)EmbeddedStringReader.blobData[offset + 1] << 16;
                    length |= (int)EmbeddedStringReader.blobData[offset + 2] << 8;
                    length |= (int)EmbeddedStringReader.blobData[offset + 3];
                    offset += 4;
                }
            }
            // A zero length yields string.Empty without reading past the prefix.
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters: a length of 6 decodes to three UTF-16
            // characters.
            string text = Encoding.Unicode.GetString(EmbeddedStringReader.blobData, offset, length);
            // Interning makes repeated reads of the same text return one shared instance.
            return string.Intern(text);
        }
    }
}
