/*
 * Decodes a byte stream that starts with a small header: three bytes are skipped and the fourth,
 * bitwise inverted, says whether the rest is DES-encrypted, deflated, both or neither. Decryption
 * writes into one static MemoryStream and inflation into another, and the result is copied out
 * with ToArray. Because both buffers are shared by every call, DecodeSynchronized holds a lock for
 * the whole decode. DecodeSafe runs the decode without the lock when a HostProtectionException is
 * raised. GetPublicKeyToken supplies the DES key when the key in the stream is all zero.
 */
using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security;
using System.Text;

namespace Localization {
internal class PayloadDecoder
{
  private static readonly object syncRoot = null;
  private static readonly int decryptCapacity = int.MaxValue;
  private static readonly int inflateCapacity = int.MinValue;
  private static readonly MemoryStream decryptBuffer = null;
  private static readonly MemoryStream inflateBuffer = null;
  private static readonly byte reservedValue;
  /// <summary>
  /// Runs before any decode and gives the readonly fields their values: two empty, growable buffers
  /// and the lock object.
  /// </summary>
  static PayloadDecoder()
  {
    decryptBuffer = new MemoryStream(0);
    inflateBuffer = new MemoryStream(0);
    syncRoot = new object();
  }

 /// <summary>
 /// Returns the text before the first comma of the full name, so "Lib, Culture=neutral" gives
 /// "Lib"; with no comma the whole name is returned.
 /// </summary>
 private static string GetSimpleName(Assembly assembly)
	{
		string d = assembly.FullName;
		int e = d.IndexOf(',');
	if (e >= 0) {
		d = d.Substring(0, e);
	}
		return d;
	}

  private static byte[] GetPublicKeyToken(Assembly assembly) {
    try {
      string fullName = assembly.FullName;
      int num = fullName.IndexOf("PublicKeyToken=");
      if (num < 0) {
        num = fullName.IndexOf("publickeytoken=");
      }
      if (num < 0)
        return null;
      // The marker is 15 characters long, so start points at the token text; a token written as
      // "null" gives null.
      int start = num + 15;
      if (fullName[start] == 'n' || fullName[start] == 'N')
        return null;
      string tokenText = fullName.Substring(start, 16);
      long token = long.Parse(tokenText, NumberStyles.HexNumber);
      byte[] bytes = BitConverter.GetBytes(token);
      // BitConverter uses machine byte order, so on a little-endian machine the reverse puts the
      // bytes in the order the hex digits show; any parse or index failure is caught and gives
      // null.
      Array.Reverse(bytes);
      return bytes;
    } catch {
    }
    return null;
  }

  internal static byte[] DecodeSynchronized(Stream stream) {
    byte[] decoded = null;
    object obj = syncRoot;
    System.Threading.Monitor.Enter(obj);
    try {
      decoded = DecodeStream(97L, stream);
    } finally {
      System.Threading.Monitor.Exit(obj);
    }
    return decoded;
  }

  /// <summary>
  /// A HostProtectionException from the locked path leads to one more decode of the same stream
  /// without the lock.
  /// </summary>
  internal static byte[] DecodeSafe(long value, Stream stream) {
    try {
      return DecodeSynchronized(stream);
    } catch (HostProtectionException) {
      return DecodeStream(97L, stream);
    }
  }

  internal static byte[] DecodeStream(long value, Stream stream) {
    Stream source = stream;
    MemoryStream result = null;
    // Skips three header bytes; the next byte, inverted, holds the flags: 2 means encrypted, 8
    // means deflated.
    for (int i = 1; i < 4; i++) {
      stream.ReadByte();
    }
    ushort flags = (ushort)stream.ReadByte();
    // A stored 0xF5 inverts to 0xFF0A, which has both bits set; at end of stream ReadByte's -1
    // inverts to 0 and neither step runs.
    flags = (ushort)~flags;
    if ((flags & 2) != 0) {
      DESCryptoServiceProvider des = new DESCryptoServiceProvider();
      byte[] iv = new byte[8];
      stream.Read(iv, 0, 8);
      des.IV = iv;
      byte[] key = new byte[8];
      stream.Read(key, 0, 8);
      bool keyIsEmpty = true;
      foreach (byte b in key) {
        if (b != 0) {
          keyIsEmpty = false;
          break;
        }
      }
      // When the eight key bytes read are all zero, the executing assembly's public key token is
      // used as the key.
      if (keyIsEmpty) {
        key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
      }
      des.Key = key;
      if (decryptBuffer == null) {
        if (decryptCapacity == int.MaxValue) {
          decryptBuffer.Capacity = (int)stream.Length;
        } else {
          decryptBuffer.Capacity = decryptCapacity;
        }
      }
      decryptBuffer.Position = 0L;
      ICryptoTransform cryptoTransform = des.CreateDecryptor();
      int inputBlockSize = cryptoTransform.InputBlockSize;
      byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
      byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
      int position = (int)stream.Position;
      // Only blocks with more bytes after them go through TransformBlock, so the last block always
      // reaches TransformFinalBlock, which removes padding; with 36 bytes and data at 20, the
      // block at 20 is handled here and bytes 28 to 35 form the final block.
      for (; position + inputBlockSize < stream.Length; position += inputBlockSize) {
        stream.Read(inputBlock, 0, inputBlockSize);
        int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
        decryptBuffer.Write(outputBlock, 0, written);
      }
      stream.Read(inputBlock, 0, (int)(stream.Length - position));
      byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
      decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
      source = decryptBuffer;
      source.Position = 0L;
      result = decryptBuffer;
    }
    if ((flags & 8) != 0) {
      if (inflateBuffer == null) {
        if (inflateCapacity == int.MinValue) {
          inflateBuffer.Capacity = (int)source.Length * 2;
        } else {
          inflateBuffer.Capacity = inflateCapacity;
        }
      }
      inflateBuffer.Position = 0L;
      // Reads the decrypted buffer, which has been rewound, or the input right after the flag byte
      // when nothing was decrypted.
      DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
      int chunkSize = 1000;
      byte[] chunk = new byte[chunkSize];
      int read;
      // Reads in 1000-byte chunks and stops at the first read that returns less than a full chunk.
      do {
        read = deflateStream.Read(chunk, 0, chunkSize);
        if (read > 0) {
          inflateBuffer.Write(chunk, 0, read);
        }
      } while (read >= chunkSize);
      result = inflateBuffer;
    }
    if (result != null) {
      return result.ToArray();
    }
    // With neither flag set, the bytes after the flag byte are returned unchanged.
    byte[] remaining = new byte[stream.Length - stream.Position];
    stream.Read(remaining, 0, remaining.Length);
    return remaining;
  }
}
}
