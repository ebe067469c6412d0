/*
 * Shows raw 32-bit patterns as single-precision floats by reinterpreting their bytes rather than
 * converting the number.
 */
using System;
using System.Text;

namespace Support
{
    class FloatBitsScaling : Medina.IPointScaling
    {
        public FloatBitsScaling()
        {
        }

        public float GetScaledSingle(uint cvDynamic)
        {
            // The bytes are reinterpreted, not converted numerically, so 0x3F800000 yields 1.0f.
            byte[] valueInBytes = BitConverter.GetBytes(cvDynamic);
            float valueAsFraction = BitConverter.ToSingle(valueInBytes, 0);
            return valueAsFraction;
        }

        /// <summary>
        /// Every 32 bit pattern is a value.
        /// </summary>
        public int LowerRawScaling { get { return int.MinValue; } }
        public int UpperRawScaling { get { return int.MaxValue; } }

        // The raw bits of the value are read as a single-precision float.
        public string GetScaledValueString(long value)
        {
            // GetBytes on a long gives eight bytes and ToSingle reads the first four, which on a
            // little-endian machine are the low 32 bits.
            byte[] valueInBytes = BitConverter.GetBytes(value);
            float valueAsFraction = BitConverter.ToSingle(valueInBytes, 0);
            return valueAsFraction.ToString();
        }

        /// <summary>
        /// Values already in floating point are formatted as they are, with no bit
        /// reinterpretation.
        /// </summary>
        public string GetScaledValueString(double value)
        {
            return (value.ToString());
        }

        public string GetScaledValueString(float value)
        {
            return (value.ToString());
        }

    }
}
