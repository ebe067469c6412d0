using System;
using log4net;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Medina
{
    /// <summary>
    /// One received byte with the time it arrived; only the entry without a byte has no data.
    /// </summary>
    public class BufferEntry
    {
        public bool dataPresent;
        public byte data;
        public DateTime time;
        public BufferEntry(byte b)
        {
            // Without an explicit time the byte is stamped with the local clock at construction.
            dataPresent = true; data = b; time = DateTime.Now;
        }
        public BufferEntry(byte b, DateTime d)
        {
            dataPresent = true; data = b; time = d;
        }
        public BufferEntry(DateTime d) 
        { 
            dataPresent = false; data = 0; time = d;
        }
    }
}
