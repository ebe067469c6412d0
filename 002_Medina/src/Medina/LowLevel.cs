using System;
using System.Collections.Generic;
using System.Linq;

namespace Medina {
  /// <summary>
  /// Encapsulates all the low level data link functions.
  /// 
  /// Data framing:
  ///   
  ///   -----------------------------------------------
  ///   | SOH | Data 1 ... Data 2 ... | Checksum | ETX |
  ///   -----------------------------------------------
  ///   
  ///   Byte        Length      Description 
  ///   SOH         1 byte      Start of Heading 0x1 
  ///   Data        variable    Data fields with a checksum byte after each data frame, escaped by
  ///                           a DLE (0x10) followed by the byte value plus 0x20
  ///   ETX         1 byte      End of Text 0x3 
  ///   
  /// </summary>
  public class LowLevel {
    // Data Framing
    public const int        SOH = 0x1;
    public const int        ETX = 0x3;
    public const int        DLE = 0x10;
    public const int    DLE_OFFSET = 0x20;
    private TimeSpan        InterEntryTimeout;

    //-------------------------------------------------------------------------
    // Decoding results and states
    private enum    DecodeReturnValue2 { Incomplete, Completed, Failed };
    private enum    ReceiveState { Searching, Framing, Receiving }
    //=========================================================================

    //-------------------------------------------------------------------------
    // Core decoding states
    private ReceiveState        decodeState;
    private DateTime            lastTime;
    // Core decoding variables
    private static byte[]       CRC8Table = {    
            0x00, 0x07, 0x0E, 0x09, 0x1C, 0x1B, 0x12, 0x15,
            0x38, 0x3F, 0x36, 0x31, 0x24, 0x23, 0x2A, 0x2D,
            0x70, 0x77, 0x7E, 0x79, 0x6C, 0x6B, 0x62, 0x65,
            0x48, 0x4F, 0x46, 0x41, 0x54, 0x53, 0x5A, 0x5D,
            0xE0, 0xE7, 0xEE, 0xE9, 0xFC, 0xFB, 0xF2, 0xF5,
            0xD8, 0xDF, 0xD6, 0xD1, 0xC4, 0xC3, 0xCA, 0xCD,
            0x90, 0x97, 0x9E, 0x99, 0x8C, 0x8B, 0x82, 0x85,
            0xA8, 0xAF, 0xA6, 0xA1, 0xB4, 0xB3, 0xBA, 0xBD,
            0xC7, 0xC0, 0xC9, 0xCE, 0xDB, 0xDC, 0xD5, 0xD2,
            0xFF, 0xF8, 0xF1, 0xF6, 0xE3, 0xE4, 0xED, 0xEA,
            0xB7, 0xB0, 0xB9, 0xBE, 0xAB, 0xAC, 0xA5, 0xA2,
            0x8F, 0x88, 0x81, 0x86, 0x93, 0x94, 0x9D, 0x9A,
            0x27, 0x20, 0x29, 0x2E, 0x3B, 0x3C, 0x35, 0x32,
            0x1F, 0x18, 0x11, 0x16, 0x03, 0x04, 0x0D, 0x0A,
            0x57, 0x50, 0x59, 0x5E, 0x4B, 0x4C, 0x45, 0x42,
            0x6F, 0x68, 0x61, 0x66, 0x73, 0x74, 0x7D, 0x7A,
            0x89, 0x8E, 0x87, 0x80, 0x95, 0x92, 0x9B, 0x9C,
            0xB1, 0xB6, 0xBF, 0xB8, 0xAD, 0xAA, 0xA3, 0xA4,
            0xF9, 0xFE, 0xF7, 0xF0, 0xE5, 0xE2, 0xEB, 0xEC,
            0xC1, 0xC6, 0xCF, 0xC8, 0xDD, 0xDA, 0xD3, 0xD4,
            0x69, 0x6E, 0x67, 0x60, 0x75, 0x72, 0x7B, 0x7C,
            0x51, 0x56, 0x5F, 0x58, 0x4D, 0x4A, 0x43, 0x44,
            0x19, 0x1E, 0x17, 0x10, 0x05, 0x02, 0x0B, 0x0C,
            0x21, 0x26, 0x2F, 0x28, 0x3D, 0x3A, 0x33, 0x34,
            0x4E, 0x49, 0x40, 0x47, 0x52, 0x55, 0x5C, 0x5B,
            0x76, 0x71, 0x78, 0x7F, 0x6A, 0x6D, 0x64, 0x63,
            0x3E, 0x39, 0x30, 0x37, 0x22, 0x25, 0x2C, 0x2B,
            0x06, 0x01, 0x08, 0x0F, 0x1A, 0x1D, 0x14, 0x13,
            0xAE, 0xA9, 0xA0, 0xA7, 0xB2, 0xB5, 0xBC, 0xBB,
            0x96, 0x91, 0x98, 0x9F, 0x8A, 0x8D, 0x84, 0x83,
            0xDE, 0xD9, 0xD0, 0xD7, 0xC2, 0xC5, 0xCC, 0xCB,
            0xE6, 0xE1, 0xE8, 0xEF, 0xFA, 0xFD, 0xF4, 0xF3
    };


    //=========================================================================

    /// <summary>Gets/Sets the Inter Symbol timeout</summary>
    public TimeSpan     InterSymbolTimeout { 
      get { 
        return InterEntryTimeout; 
      } 
      set { 
        InterEntryTimeout = value; 
      } 
    }

    //-------------------------------------------------------------------------
    private DoubleLinkedListArray<BufferEntry>  prevDecodedEntry;
    private DoubleLinkedListArray<BufferEntry>  lastDecodedData;

    /// <summary>Return the most recently decoded buffer of data, produced by the DecodeData function</summary>
    public DoubleLinkedListArray<BufferEntry>   LastDecodedDataBuffer { 
      get { 
        return lastDecodedData; 
      } 
    }
    //=========================================================================

    //-------------------------------------------------------------------------
    private string      lastErrorMessage;
    /// <summary>Returns the message attached to the most recent error - suitable for logging</summary>
    public string       LastErrorMessage { 
      get { 
        return lastErrorMessage; 
      } 
    }
    //=========================================================================

    /// <summary>
    /// Constructor for the LowLevel class.
    /// </summary>
    public LowLevel() {
      prevDecodedEntry = null;
      lastDecodedData = null;
      decodeState = ReceiveState.Searching;
      lastTime = DateTime.Now;
      lastErrorMessage = "";
      // The five-argument TimeSpan constructor takes the last value as milliseconds.
      InterEntryTimeout = new TimeSpan(0, 0, 0, 0, Globals.CTS_INTER_SYMBOL_TIMEOUT);
    }

    /// <summary>Calculate the checksum.</summary>
    /// <param name="buf">Generic byte array</param>
    /// <param name="start">Start index</param>
    /// <param name="end">End index</param>
    /// <returns>The calculated checksum</returns>
    public static byte CalculateChecksum(byte[] buf, int start, int end) {
      return CRC8(buf, start, end);
    }


    /// <summary>Take an arbitrary set of data bytes and escape them for transmission.</summary>
    /// <param name="buf">Byte array to encode</param>
    /// <returns>Encoded byte array ready for transmission</returns>
    public static byte[] EncodeData(byte[] buf) {
      if (buf == null) {
        throw new ArgumentNullException("Null not allowed.");
      }
      DoubleLinkedListArray<byte>   dataBuffer = new DoubleLinkedListArray<byte>();

      dataBuffer.Clear();
      // An empty input gives an empty array, with no markers and no checksum.
      if (buf.Length > 0) {                               // Only process buffer if something in it
        foreach (byte b in buf) {
          dataBuffer.Add(b);
        }
        // The order matters. The checksums cover the raw bytes, escaping then also covers the
        // inserted checksum bytes, and framing comes last so the SOH and ETX markers themselves
        // are never escaped.
        AddChecksum(dataBuffer);                          // Calculate and add checksum before packaging
        AddEscapes(dataBuffer);                           // Add escape characters to the data
        FrameData(dataBuffer);                            // Add SOH & ETX markers
      }
      return dataBuffer.ToArray();                        // Convert to byte array type
    }


    /// <summary>Decode the buffer into a data buffer</summary>
    /// <param name="data">Buffer entries to decode, the decoded entries are removed from it</param>
    /// <returns>The decode result, the decoded data is in LastDecodedDataBuffer</returns>
    public DecodeReturnValue DecodeData(DoubleLinkedListArray<BufferEntry> data) {
      DecodeReturnValue  ret = DecodeReturnValue.Continue;

      if (data != null) {
        // Run through data a byte at a time
        while (data.Count > 0 && (ret != DecodeReturnValue.SOD && ret != DecodeReturnValue.Timeout)) {
          // Only data[0] is examined, and it is removed straight away, so each entry is consumed
          // exactly once.
          DecodeReturnValue2  next = GetNextState(data[0]);
          data.Remove(0);
          // Once the state has gone back to Searching or Framing, this pass reports SOD even if
          // the entry did not complete a frame.
          if (decodeState == ReceiveState.Searching || decodeState == ReceiveState.Framing) {
            ret = DecodeReturnValue.SOD;
          }
          switch (next) {
            case DecodeReturnValue2.Completed:
              // Checksum is the second to last byte read in, remove it from the data
              DoubleLinkedListArray<BufferEntry>  dcopy = new DoubleLinkedListArray<BufferEntry>(lastDecodedData);
              // These drop the last entry and then the first entry. The last is removed first so
              // index 0 still refers to the original first entry.
              lastDecodedData.Remove(lastDecodedData.Count - 1);
              if (lastDecodedData.Count > 0) lastDecodedData.Remove(0);
              // Escapes are removed before the checksum is checked, because the checksums were
              // computed over unescaped bytes.
              EncapsulateData(lastDecodedData);
              // Check for empty packet being returned
              if (lastDecodedData.Count < 1) {
                lastErrorMessage = "Invalid data: null";
                ret = DecodeReturnValue.SOD;
              } else if (IsValidChecksum(lastDecodedData)) {
                ret = DecodeReturnValue.SOD;
              } else {
                lastErrorMessage = "Checksum mismatch: expected "+lastDecodedData[lastDecodedData.Count-1].data.ToString("X2");
                lastDecodedData = dcopy;
                ret = DecodeReturnValue.Data;
              }
              break;
            case DecodeReturnValue2.Failed:
              ret = DecodeReturnValue.Timeout;
              break;
          }
        }
      } else {
        // Both branches give Timeout, so a null data argument always reports Timeout.
        if (prevDecodedEntry != null) {
          ret = DecodeReturnValue.Timeout;
        } else {
          ret = DecodeReturnValue.Timeout;
        }
      }
      return ret;
    }


    /// <summary>Get the next state based upon the current one and return that next state for the current buffer entry.</summary>
    /// <param name="be">The buffer entry to analyse so the response can be determined.</param>
    /// <returns>The next state to respond with to this buffer entry</returns>
    private DecodeReturnValue2 GetNextState(BufferEntry be) {
      DecodeReturnValue2  ret = DecodeReturnValue2.Incomplete;
      ReceiveState        dnextState = ReceiveState.Searching;

      if (be != null) {
        switch (decodeState) {
          case ReceiveState.Searching:
            // Run through entries until we get an SOF
            if (be.dataPresent) {
              prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
              prevDecodedEntry.Clear();
              prevDecodedEntry.Add(be);
              if (SOH == be.data) {
                dnextState = ReceiveState.Receiving;
                ret = DecodeReturnValue2.Incomplete;
              } else if (ETX == be.data) {
                lastDecodedData = prevDecodedEntry;
                lastErrorMessage = "SOD.FLA";
                prevDecodedEntry = null;
                dnextState = ReceiveState.Searching;
                ret = DecodeReturnValue2.Completed;
              } else {
                dnextState = ReceiveState.Searching;
                ret = DecodeReturnValue2.Incomplete;
              }
            } else {
              dnextState = ReceiveState.Searching;
              ret = DecodeReturnValue2.Incomplete;
            }
            break;
          case ReceiveState.Receiving:
            // Look for the DLE or ETX - but other than that get on with reading the data
            if (be.dataPresent) {
              if (DLE == be.data && (be.time - lastTime) <= InterEntryTimeout) {
                // A DLE inside the frame escapes the next byte (see AddEscapes); it is kept with
                // the data and EncapsulateData removes it once the frame is complete.
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Incomplete;
                dnextState = ReceiveState.Receiving;
              } else if (ETX == be.data) {
                // An ETX that arrives after the timeout does not close the current frame. The old
                // data is handed back and the ETX starts a new buffer.
                if ((be.time - lastTime) > InterEntryTimeout) {
                  lastDecodedData = prevDecodedEntry;
                  lastErrorMessage = "SOD.FTLD";
                  prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
                  prevDecodedEntry.Clear();
                  prevDecodedEntry.Add(be);
                  ret = DecodeReturnValue2.Completed;
                  dnextState = ReceiveState.Searching;
                } else {
                  // Found ETX so send back all data 
                  prevDecodedEntry.Add(be);
                  lastDecodedData = prevDecodedEntry;
                  lastErrorMessage = "SOD.N";
                  prevDecodedEntry = null;
                  ret = DecodeReturnValue2.Completed;
                  dnextState = ReceiveState.Searching;
                }
              } else if ((be.time - lastTime) > InterEntryTimeout) {
                lastDecodedData = prevDecodedEntry;
                lastErrorMessage = "SOD.FTLD";
                prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
                prevDecodedEntry.Clear();
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Completed;
                dnextState = ReceiveState.Searching;
              } else if (prevDecodedEntry.Count >= Globals.CTS_MAX_DATAFRAME_LENGTH) {
                // Don't read more than a set number of bytes before sending data back
                prevDecodedEntry.Add(be);
                lastDecodedData = prevDecodedEntry;
                lastErrorMessage = "SOD.MAXFRAM";
                prevDecodedEntry = null;
                ret = DecodeReturnValue2.Completed;
                dnextState = ReceiveState.Searching;
              } else {
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Incomplete;
                dnextState = ReceiveState.Receiving;
              }
            } else if ((be.time - lastTime) > InterEntryTimeout) {
              lastDecodedData = prevDecodedEntry;
              lastErrorMessage = "SOD.FTLD";
              prevDecodedEntry = null;
              ret = DecodeReturnValue2.Completed;
              dnextState = ReceiveState.Searching;
            } else {
              ret = DecodeReturnValue2.Incomplete;
              dnextState = ReceiveState.Receiving;
            }
            break;
          case ReceiveState.Framing:
            // Escape character, all data is now unconditional otherwise 
            // it would have to do another lookup of the byte to determine the next state
            if (be.dataPresent) {
              if (DLE == be.data) {
                if ((be.time - lastTime) > InterEntryTimeout) {
                  lastErrorMessage = "SOD.FTLD";
                } else {
                  lastErrorMessage = "SOD.M";
                }
                lastDecodedData = prevDecodedEntry;
                prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
                prevDecodedEntry.Clear();
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Completed;
                dnextState = ReceiveState.Framing;
              } else if (ETX == be.data) {
                if ((be.time - lastTime) > InterEntryTimeout) {
                  lastDecodedData = prevDecodedEntry;
                  lastErrorMessage = "SOD.FTLD";
                  prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
                  prevDecodedEntry.Clear();
                  prevDecodedEntry.Add(be);
                  ret = DecodeReturnValue2.Completed;
                  dnextState = ReceiveState.Searching;
                } else {
                  prevDecodedEntry.Add(be);
                  lastDecodedData = prevDecodedEntry;
                  prevDecodedEntry = null;
                  ret = DecodeReturnValue2.Completed;
                  dnextState = ReceiveState.Searching;
                }
              } else if ((be.time - lastTime) > InterEntryTimeout) {
                lastDecodedData = prevDecodedEntry;
                lastErrorMessage = "SOD.FTLD";
                prevDecodedEntry = new DoubleLinkedListArray<BufferEntry>();
                prevDecodedEntry.Clear();
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Completed;
                dnextState = ReceiveState.Receiving;
              } else if (prevDecodedEntry.Count >= Globals.CTS_MAX_DATAFRAME_LENGTH) {
                // Don't read more than a set number of bytes before sending data back
                prevDecodedEntry.Add(be);
                lastDecodedData = prevDecodedEntry;
                lastErrorMessage = "SOD.MAXFRAM";
                prevDecodedEntry = null;
                ret = DecodeReturnValue2.Completed;
                dnextState = ReceiveState.Searching;
              } else {
                prevDecodedEntry.Add(be);
                ret = DecodeReturnValue2.Incomplete;
                dnextState = ReceiveState.Receiving;
              }
            } else if ((be.time - lastTime) > InterEntryTimeout) {
              lastDecodedData = prevDecodedEntry;
              lastErrorMessage = "SOD.FTLD";
              prevDecodedEntry = null;
              ret = DecodeReturnValue2.Completed;
              dnextState = ReceiveState.Searching;
            } else {
              ret = DecodeReturnValue2.Incomplete;
              dnextState = ReceiveState.Receiving;
            }
            break;
        }
        // lastTime is updated for every non-null entry, including entries with no data, so the
        // timeout measures the gap between consecutive entries rather than between data bytes.
        lastTime = be.time;
        // The state only changes here, after the entry has been fully handled, so each branch
        // above still sees the state the entry arrived in.
        decodeState = dnextState;
      }
      return ret;
    }


    /// <summary>Remove the escapes from the data</summary>
    /// <param name="b">The data to remove escapes from</param>
    private void EncapsulateData(DoubleLinkedListArray<BufferEntry> b) {
      int   x = 0;

      while (x < b.Count) {
        if (b[x].data == DLE) {
          b.Remove(x);
          // After the remove, the escaped byte has moved down to index x. The x++ below then steps
          // past it, so a decoded value equal to DLE is not taken as another escape.
          b[x].data = (byte)(b[x].data - DLE_OFFSET);
        }
        x++;
      }
    }


    /// <summary>Check the checksum</summary>
    /// <param name="b">Byte array to check</param>
    /// <returns>True if the checksum is correct, false otherwise (bad/missing)</returns>
    private bool IsValidChecksum(DoubleLinkedListArray<BufferEntry> b) {
      int   i, j;
      bool  valid = true;

      // Work through the data frames backwards, checking and removing the checksum of each frame;
      // each frame is its data bytes and the checksum that AddChecksum put after them
      i = (Globals.CTS_MAX_DATAFRAME_LENGTH + 1) * ((b.Count - 1) / (Globals.CTS_MAX_DATAFRAME_LENGTH + 1));
      j = b.Count - 1;
      for (; i >= 0 && valid; i -= Globals.CTS_MAX_DATAFRAME_LENGTH + 1) {
        valid = IsValidChecksum(b, i, j);
        if (valid) {
          b.Remove(j);
        }
        j = i - 1;
      }
      return valid;
    }


    /// <summary>Check for valid checksum</summary>
    /// <param name="b">Data array</param>
    /// <param name="s">Start index</param>
    /// <param name="e">End index</param>
    /// <returns>True for valid, false otherwise</returns>
    private static bool IsValidChecksum(DoubleLinkedListArray<BufferEntry> b, int s, int e) {
      bool    ret = true;

      // A frame needs at least one data byte before its checksum byte at e.
      if (e <= s) {
        ret = false;
      } else if (CRC8(b, s, e - 1) != Convert.ToByte(b[e].data)) {
        ret = false;
      }
      return ret;
    }

    /// <summary>Changes buffer into a separate byte array then sends it to the byte array checksum function</summary>
    /// <param name="b">List of buffer entries</param>
    /// <param name="s">Start index</param>
    /// <param name="e">End index</param>
    /// <returns>The checksum as a byte</returns>
    private static byte CRC8(DoubleLinkedListArray<BufferEntry> b, int s, int e) {
      byte ret = 0x0;

      if (b == null) {
        throw new System.ArgumentNullException("Null not allowed.");
      }
      // The whole list is copied so that s and e index the same positions in the array as in the
      // list.
      byte[]  bytes = new byte[b.Count];
      int x = 0;
      while (x < b.Count) {
        bytes[x] = b[x].data;
        x++;
      }
      ret = CRC8(bytes, s, e);
      return ret;
    }

    /// <summary>Convert from a linked-list to byte array</summary>
    /// <param name="b">Linked-list of bytes</param>
    /// <param name="s">Start index</param>
    /// <param name="e">End index</param>
    /// <returns>Checksum byte value</returns>
    private static byte CRC8(DoubleLinkedListArray<byte> b, int s, int e) {
      byte ret = 0x0;

      if (b == null) {
        throw new System.ArgumentNullException("Null not allowed.");
      }
      ret = CRC8(b.ToArray(), s, e);
      return ret;
    }


    /// <summary>Calculate the checksum from all the bytes in b - one nibble at a time in input bit order</summary>
    /// <param name="b">Byte array</param>
    /// <param name="s">Start index</param>
    /// <param name="e">End index</param>
    /// <returns>The checksum</returns>
    private static byte CRC8(byte[] b, int s, int e) {
      byte ret = 0x0;

      if (b == null) {
        throw new System.ArgumentNullException("Null not allowed.");
      }
      // s and e are both inclusive indices into b, and s must not be greater than e.
      if (s < 0 || s >= b.Length) {
        throw new System.ArgumentOutOfRangeException("Start variable out of range.", "Start = " + s.ToString());
      }
      if (e < 0 || e >= b.Length) {
        throw new System.ArgumentOutOfRangeException("End variable out of range.", "End = " + e.ToString());
      }
      if (e < s) {
        throw new System.ArgumentException("Start greater than end.");
      }
      ret = 0x0;
      // The result starts at zero for every call, so each frame's checksum is independent of the
      // other frames.
      for (int x = s; x <= e; x++) {
        byte  v = 0x0;              // init value
        // Each byte is XORed with the result so far, so the checksum depends on every earlier byte
        // in the range.
        byte  d = (byte)(b[x] ^ ret);               // use data with previous checksum added
        for (int i = 0; i < 8; i+=4) {              // lower nibble to upper nibble order
          v = (byte)(v ^ CRC8Table[(d & 0xf) << i]); // nibble at its position
          d = (byte)(d>>4);                         // shift to lower nibble
        }
        ret = v;
      }
      return ret;
    }



    /// <summary>Add a checksum after each data frame</summary>
    /// <param name="header">Linked list of bytes to add checksum to</param>
    private static void AddChecksum(DoubleLinkedListArray<byte> header) {
      // Integer division comes first, so x is the start index of the last frame. For example, with
      // a frame length of 4 and 10 bytes: x = 9 / 4 * 4 = 8 and xe = 9, so the frames are 8..9,
      // then 4..7, then 0..3.
      int   x = (header.Count - 1) / Globals.CTS_MAX_DATAFRAME_LENGTH * Globals.CTS_MAX_DATAFRAME_LENGTH;
      int   xe = header.Count - 1;
      byte  ret = 0;
      
      // Work through data frames backwards because adding data in is easier
      for (; x >= 0; x -= Globals.CTS_MAX_DATAFRAME_LENGTH) {
        ret = CRC8(header, x, xe);
        // Frames are handled from the tail, so each checksum is inserted after indices the loop
        // has already passed, and the start indices of the earlier frames stay the same.
        header.Insert(ret, xe + 1);
        xe = x - 1;
      }
    }


    /// <summary>Add DLE chars to the array where they are required</summary>
    /// <param name="header">Buffer to add the escapes to</param>
    private static void AddEscapes(DoubleLinkedListArray<byte> header) {
      // Run through backwards so we do not add extra escapes to the ones added
      for (int i = header.Count - 1; i >= 0; i -= 1) {
        byte  c = header[i];
        // Escape control chars + a few
        if (c < 0x20 || (c > 0x2f && c < 0x3a && c != 0x30) || c == 0x3a || c == 0x3b || c == 0x3d || c == 0x3f || c == 0x5b || c == 0x5d) {
          // The offset is added while the byte is still at index i. Inserting the DLE at i shifts
          // that byte to i + 1, and the backwards walk never revisits it or the new DLE.
          header[i] += DLE_OFFSET;            // Must add offset after Escape character so it does not get escaped
          header.Insert(DLE, i);
        }
      }
    }


    /// <summary>Add SOH and ETX markers</summary>
    /// <param name="header">Buffer to add the markers to</param>
    private static void FrameData(DoubleLinkedListArray<byte> header) {
      header.Insert(SOH, 0);
      header.Add(ETX);
    }
  }
}
