/*
 * Holds one analogue reading in a declared width, keeping integer widths in ValueI64 and floating
 * widths in ValueF64, with over-range and under-range flags. The width decides how the text form
 * is built and how ValueByte encodes and decodes bytes. The 13- and 14-bit widths store a
 * magnitude with sign and range flags in the first byte, the wider integer widths are two's
 * complement with the most significant byte first, and floats are IEEE bytes in reverse of
 * BitConverter's order. ValueI32's setter checks the 13- and 14-bit ranges and sets the flags,
 * which the 13-bit text form and the byte encoders then report. Set the width before writing
 * through ValueByte or ValueI32, because changing Width later does not convert the stored number.
 */
using System;
using System.Text;

namespace Medina
{
    public class AnalogueValue
    {
        /// <summary>
        /// Starts from zero in both value fields with both flags cleared, so a later ValueByte or
        /// ValueI32 write is decoded in the given width.
        /// </summary>
        public AnalogueValue(AnaloguePointWidth width)
        {
            this.width = width;
            this.ValueI64 = 0;
            this.ValueF64 = 0;
            this.OverRange = false;
            this.UnderRange = false;
        }
    
        /// <summary>
        /// Copies the width, both value fields and both flags.
        /// </summary>
        public AnalogueValue(AnalogueValue existing)
        {
            this.width = existing.width;
            this.ValueI64 = existing.ValueI64;
            this.ValueF64 = existing.ValueF64;
            this.OverRange = existing.OverRange;
            this.UnderRange = existing.UnderRange;
        }
    
        /// <summary>
        /// Each typed constructor picks the matching width and fills only the field that width
        /// uses; the other value field keeps its default of zero.
        /// </summary>
        public AnalogueValue(ushort val)
        {
            this.ValueI64 = val;
            this.width = AnaloguePointWidth.UnsignedSixteen;
            this.OverRange = false;
            this.UnderRange = false;
        }
    
        public AnalogueValue(short val)
        {
            this.ValueI64 = val;
            this.width = AnaloguePointWidth.SignedSixteen;
            this.OverRange = false;
            this.UnderRange = false;
        }
    
        /// <summary>
        /// The flags are not assigned here or in the three constructors below; as class fields they
        /// start false.
        /// </summary>
        public AnalogueValue(int val)
        {
            this.ValueI64 = val;
            this.width = AnaloguePointWidth.SignedThirtyTwo;
        }
    
        public AnalogueValue(Int64 val)
        {
            this.ValueI64 = val;
            this.width = AnaloguePointWidth.SignedSixtyFour;
        }
    
        public AnalogueValue(float val)
        {
            this.ValueF64 = val;
            this.width = AnaloguePointWidth.FloatThirtyTwo;
        }
    
        public AnalogueValue(double val)
        {
            this.ValueF64 = val;
            this.width = AnaloguePointWidth.FloatSixtyFour;
        }
    
    
        /// <summary>
        /// Setting Width only relabels the stored number; ValueI64 and ValueF64 are not converted,
        /// so an integer width on a value held in ValueF64 reads the zero in ValueI64.
        /// </summary>
        public AnaloguePointWidth Width { get => this.width; set => this.width = value; }
    
        /// <summary>
        /// Text form of the value, formatted with the current culture by the default ToString
        /// overloads.
        /// </summary>
        public string AnalogueValueString
        {
            get
            {
                switch (width)
                {
                    // Only the 13-bit width adds flag markers, so 5000 with OverRange set reads
                    // "5000 !SOR"; the other widths print just the number.
                    case AnaloguePointWidth.SignedThirteen:
                    {
                        var returnVal = new StringBuilder(ValueI64.ToString());
                        if (OverRange) { returnVal.Append(" !SOR"); }
                        if (UnderRange) { returnVal.Append(" !SUR"); }
                        return returnVal.ToString().Trim();
                    }
    
                    case AnaloguePointWidth.SignedFourteen:
                    case AnaloguePointWidth.SignedSixteen:
                    case AnaloguePointWidth.UnsignedSixteen:
                    case AnaloguePointWidth.SignedThirtyTwo:
                    case AnaloguePointWidth.SignedSixtyFour:
                    {
                        return ValueI64.ToString();
                    }
    
                    // Narrowed to float first so the text shows single precision digits rather
                    // than the double's extra digits.
                    case AnaloguePointWidth.FloatThirtyTwo:
                    {
                        return Convert.ToSingle(ValueF64).ToString();
                    }
    
                    case AnaloguePointWidth.FloatSixtyFour:
                    {
                        return ValueF64.ToString();
                    }
                }
    
                // Reached only for a width that none of the cases list.
                return "Error";
            }
        }
    
        /// <summary>
        /// Convert.ToInt32 throws OverflowException when ValueI64 is outside the Int32 range.
        /// </summary>
        public Int32 ValueI32
        {
            get
            {
                return Convert.ToInt32(ValueI64);
            }
    
            set
            {
                // The 13-bit range is -4096 to 4095 and the 14-bit range is -8192 to 8191; an
                // out-of-range number is still stored in full, only flagged. For example, 5000 at
                // 13 bits sets OverRange and keeps 5000. Other widths store the number and leave
                // both flags as they were.
                if (width == AnaloguePointWidth.SignedThirteen)
                {
                    OverRange = value > 4095;
                    UnderRange = value < -4096;
                    ValueI64 = value;
                }
                else if (width == AnaloguePointWidth.SignedFourteen)
                {
                    OverRange = value > 8191;
                    UnderRange = value < -8192;
                    ValueI64 = value;
                }
                else
                {
                    ValueI64 = value;
                }
            }
        }
    
        /// <summary>
        /// Reads through Convert.ToUInt16, which throws OverflowException for a negative ValueI64
        /// or one above 65535; the setter stores the number without touching the flags.
        /// </summary>
        public UInt16 ValueI16
        {
            get
            {
                return Convert.ToUInt16(ValueI64);
            }
    
            set
            {
                ValueI64 = value;
            }
        }
    
        /// <summary>
        /// Stored as double and narrowed back to float when read.
        /// </summary>
        public float ValueF32
        {
            get
            {
                return Convert.ToSingle(ValueF64);
            }
    
            set
            {
                ValueF64 = value;
            }
        }
    
        /// <summary>
        /// Serialises the value for the current width; the cases differ in length (2, 3, 4 or 8
        /// bytes), so callers must know the width to read the result.
        /// </summary>
        public byte[] ValueByte
        {
            get
            {
                switch (this.width)
                {
                    case AnaloguePointWidth.SignedThirteen:
                    {
                        // The 3-byte form is a header byte followed by the magnitude, high byte
                        // first. The header starts at 8, adds 4 for a negative value and 2 for
                        // out of range. For example, -5 gives {12, 0, 5}.
                        byte[] v = new byte[3];
                        v[0] = 8;
                        int val = Convert.ToInt32(ValueI64);
                        if (val < 0)
                        {
                            val *= -1;
                            v[0] |= 4;
                        }

                        // For example, 4100 gives header 8 | 2 = 10, then 0x10 and 0x04, so {10,
                        // 16, 4}. A set flag marks the range bit even when the magnitude fits.
                        if (val > 4095 || OverRange || UnderRange)
                        {
                            v[0] |= 2;
                        }

                        v[1] |= Convert.ToByte((val & 0xFF00) >> 8);
                        v[2] = Convert.ToByte(val & 0xFF);
                        return v;
                    }

                    case AnaloguePointWidth.SignedFourteen:
                    {
                        // The 4-byte form puts flags in byte 0, as the setter reads them: 4 marks
                        // a negative value, 1 over range and 2 under range.
                        byte[] v = new byte[4];
                        v[0] = 0;
                        // Reading this property clears whichever flag it encodes, so a second read
                        // no longer reports the range. For example, -9000 becomes magnitude 9000
                        // with byte 0 = 4 | 2 = 6 and UnderRange reset to false.
                        int val = Convert.ToInt32(ValueI64);
                        if (val < 0)
                        {
                            val *= -1;
                            v[0] |= 4;
                            if (val > 8192 || UnderRange)
                            {
                                v[0] |= 2;
                                UnderRange = false;
                            }
                        }
                        else if (val > 8192 || OverRange)
                        {
                            v[0] |= 1;
                            OverRange = false;
                        }

                        // Byte 1 takes magnitude bits 8 to 13, byte 2 the low byte shifted left
                        // six places and cut to eight bits, byte 3 the low byte. For example, 300
                        // (0x12C) gives {0, 1, 0, 44}.
                        v[1] |= Convert.ToByte((val & 0x3F00) >> 8);
                        v[2] |= Convert.ToByte(((val & 0xFF) << 6) & 0xFF);
                        v[3] = Convert.ToByte(val & 0xFF);
                        return v;
                    }

                    case AnaloguePointWidth.SignedSixteen:
                    {
                        byte[] v = new byte[2];
                        // Convert.ToInt16 throws when ValueI64 is outside the Int16 range. A
                        // negative value keeps its two's complement bits through the mask, so -2
                        // gives {0xFF, 0xFE}.
                        Int16 val = Convert.ToInt16(ValueI64);
                        v[0] = Convert.ToByte((val & 0xFF00) >> 8);
                        v[1] = Convert.ToByte(val & 0xFF);
                        return v;
                    }

                    case AnaloguePointWidth.UnsignedSixteen:
                    {
                        byte[] v = new byte[2];
                        // Negative values are written as their magnitude, so -5 gives {0, 5}; bits
                        // above 16 are dropped by the masks.
                        int val = Convert.ToInt32(ValueI64);
                        if (val < 0)
                        {
                            val *= -1;
                        }

                        v[0] = Convert.ToByte((val & 0xFF00) >> 8);
                        v[1] = Convert.ToByte(val & 0xFF);
                        return v;
                    }

                    case AnaloguePointWidth.SignedThirtyTwo:
                    {
                        byte[] v = new byte[4];
                        int val = Convert.ToInt32(ValueI64);
                        // 0xFF000000 is an unsigned literal, so the mask is done in 64 bits on the
                        // sign-extended value and the shift leaves 0 to 255 for Convert.ToByte.
                        v[0] = Convert.ToByte((val & 0xFF000000) >> 24);
                        v[1] = Convert.ToByte((val & 0xFF0000) >> 16);
                        v[2] = Convert.ToByte((val & 0xFF00) >> 8);
                        v[3] = Convert.ToByte(val & 0xFF);
                        return v;
                    }

                    case AnaloguePointWidth.SignedSixtyFour:
                    {
                        byte[] v = new byte[8];
                        // The top byte is shifted before masking, because an arithmetic right
                        // shift on a negative value fills from the left and the mask then keeps
                        // only the low eight bits.
                        v[0] = Convert.ToByte((this.ValueI64 >> 56) & 0xFF);
                        v[1] = Convert.ToByte((this.ValueI64 & 0xFF000000000000) >> 48);
                        v[2] = Convert.ToByte((this.ValueI64 & 0xFF0000000000) >> 40);
                        v[3] = Convert.ToByte((this.ValueI64 & 0xFF00000000) >> 32);
                        v[4] = Convert.ToByte((this.ValueI64 & 0xFF000000) >> 24);
                        v[5] = Convert.ToByte((this.ValueI64 & 0xFF0000) >> 16);
                        v[6] = Convert.ToByte((this.ValueI64 & 0xFF00) >> 8);
                        v[7] = Convert.ToByte((this.ValueI64 & 0xFF));
                        return v;
                    }

                    case AnaloguePointWidth.FloatThirtyTwo:
                    {
                        // BitConverter uses the machine's byte order; reversing it gives the most
                        // significant byte first on a little-endian machine.
                        byte[] temp = BitConverter.GetBytes(Convert.ToSingle(ValueF64));
                        byte[] v = new byte[4];
                        v[0] = temp[3];
                        v[1] = temp[2];
                        v[2] = temp[1];
                        v[3] = temp[0];
                        return v;
                    }

                    case AnaloguePointWidth.FloatSixtyFour:
                    {
                        byte[] temp = BitConverter.GetBytes(ValueF64);
                        byte[] v = new byte[8];
                        v[0] = temp[7];
                        v[1] = temp[6];
                        v[2] = temp[5];
                        v[3] = temp[4];
                        v[4] = temp[3];
                        v[5] = temp[2];
                        v[6] = temp[1];
                        v[7] = temp[0];
                        return v;
                    }
                }

                // No case matched the width, so callers get null rather than an array.
                return null;
            }

            set
            {
                switch (this.width)
                {
                    case AnaloguePointWidth.SignedThirteen:
                    {
                        // An array of any other length is ignored and leaves the value and flags
                        // unchanged. For example, {12, 0, 5} gives 5, then negation to -5 with
                        // OverRange false.
                        if (value.Length == 3)
                        {
                            this.ValueI64 = value[2];
                            this.ValueI64 += (value[1] & 0b00011111) << 8;
                            this.OverRange = (value[0] & 0b00000010) == 0b00000010;
                            // On a negative value the range bit means under range, as the getter
                            // and ValueI32 set it.
                            if ((value[0] & 0b00000100) == 0b00000100)
                            {
                                ValueI64 *= -1;
                                if (OverRange)
                                {
                                    this.OverRange = false;
                                    this.UnderRange = true;
                                }
                            }
                        }

                        break;
                    }

                    case AnaloguePointWidth.SignedFourteen:
                    {
                        if (value.Length == 4)
                        {
                            // Flags come straight from bits 0 and 1 of byte 0 and bit 2 negates,
                            // so {4, 0, 0, 5} reads as -5 with both flags false. Other lengths are
                            // ignored.
                            this.ValueI64 = value[3];
                            this.ValueI64 += (value[2] & 0b00111111) << 6;
                            this.ValueI64 += (value[1] & 0b11111111) << 8;
                            this.OverRange = ((value[0] & 0b00000001) == 0b00000001);
                            this.UnderRange = ((value[0] & 0b00000010) == 0b00000010);
                            if ((value[0] & 0b00000100) == 0b00000100)
                            {
                                this.ValueI64 *= -1;
                            }
                        }

                        break;
                    }

                    case AnaloguePointWidth.SignedSixteen:
                    {
                        // The cast of value[0] << 8 to Int16 wraps in the default unchecked
                        // context, so {0xFF, 0xFE} gives 254 + -256 = -2. This case and the ones
                        // below check no length; a shorter array throws IndexOutOfRangeException
                        // and extra bytes are ignored.
                        Int16 val = value[1];
                        val += (Int16)(value[0] << 8);
                        this.ValueI64 = val;
                        break;
                    }

                    case AnaloguePointWidth.UnsignedSixteen:
                    {
                        this.ValueI64 = value[1];
                        this.ValueI64 += value[0] << 8;
                        break;
                    }

                    case AnaloguePointWidth.SignedThirtyTwo:
                    {
                        // value[0] << 24 is an int, so a first byte of 0x80 or more comes out
                        // negative and the sum carries the sign: {0xFF, 0xFF, 0xFF, 0xFE} gives
                        // -2.
                        this.ValueI64 = value[3];
                        this.ValueI64 += value[2] << 8;
                        this.ValueI64 += value[1] << 16;
                        this.ValueI64 += value[0] << 24;
                        break;
                    }

                    case AnaloguePointWidth.SignedSixtyFour:
                    {
                        // Each byte is widened to Int64 before shifting, because an int shift
                        // count of 32 or more wraps and would put the bytes in the wrong place.
                        this.ValueI64 = value[7];
                        this.ValueI64 += (Int64)(value[6]) << 8;
                        this.ValueI64 += (Int64)(value[5]) << 16;
                        this.ValueI64 += (Int64)(value[4]) << 24;
                        this.ValueI64 += (Int64)(value[3]) << 32;
                        this.ValueI64 += (Int64)(value[2]) << 40;
                        this.ValueI64 += (Int64)(value[1]) << 48;
                        this.ValueI64 += (Int64)(value[0]) << 56;
                        break;
                    }
                        
                    case AnaloguePointWidth.FloatThirtyTwo:
                    {
                        // Reverses the big-endian input into BitConverter's order before decoding;
                        // the float is widened to double for storage.
                        byte[] temp = new byte[4];
                        temp[0] = value[3];
                        temp[1] = value[2];
                        temp[2] = value[1];
                        temp[3] = value[0];
                        this.ValueF64 = Convert.ToDouble(BitConverter.ToSingle(temp, 0));
                        break;
                    }

                    case AnaloguePointWidth.FloatSixtyFour:
                    {
                        byte[] temp = new byte[8];
                        temp[0] = value[7];
                        temp[1] = value[6];
                        temp[2] = value[5];
                        temp[3] = value[4];
                        temp[4] = value[3];
                        temp[5] = value[2];
                        temp[6] = value[1];
                        temp[7] = value[0];
                        this.ValueF64 = BitConverter.ToDouble(temp, 0);
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }
            }
        }
    
        /// <summary>
        /// Delegates to AnalogueValueString, so the 13-bit flag markers also appear here.
        /// </summary>
        public override string ToString()
        {
            return AnalogueValueString;
        }
    
        /// <summary>
        /// Holds every integer width, including the 16-bit ones; the float widths leave it alone.
        /// </summary>
        public Int64 ValueI64;
        public double ValueF64;
        /// <summary>
        /// Set by ValueI32 and by decoding, and cleared when the 14-bit bytes are read; the 13-bit
        /// encoding folds both flags into one range bit.
        /// </summary>
        public bool OverRange;
        public bool UnderRange;
        private AnaloguePointWidth width;
    }
}
