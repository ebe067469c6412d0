/*
 * Reads the per-channel point blocks of a point configuration file, line by line, into the
 * matching points of a PointConfiguration. A single cursor, tempIndex, walks the lines array. Each
 * ReadCapturedValue call takes it by reference, and IsEnabledSetting tests on lines[tempIndex]
 * decide whether an optional line is read, so the reads must follow the file's line order exactly.
 * For each channel number held in count, the group and index are read, the point is found with
 * GetPoint, and then variations, Modbus register data, SDI12 multidrop fields, WITS actions,
 * event-mode settings, per-group settings and trending are filled in. Which fields are read
 * depends on io.Stack, io.PccVersion and the point's runtime type. Points that are not found are
 * logged and skipped up to the next channel number, invalid values throw
 * ConfigFileFormatException, and the final cursor position is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Medina;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        /// <summary>
        /// Fills out the remainder of the variables for each IO
        /// channel within the <see cref="PointConfiguration"/>.
        /// </summary>
        /// <param name="lines">
        /// The content of the point configuration file.
        /// </param>
        /// <param name="index">
        /// The current position of the <paramref name="lines"/> array,
        /// pointing at the channel name line.
        /// </param>
        /// <param name="io">
        /// The target <see cref="PointConfiguration"/> to save the data to.
        /// </param>
        /// <returns>
        /// The new value of the <paramref name="index"/> posn in <paramref name="lines"/>,
        /// post-reading of group data.
        /// </returns>
        private static int ReadPointBlock(
            String[] lines, int index, PointConfiguration io)
        {
            // Working cursor into lines. The index argument itself is never changed; this copy is
            // what the method returns once the channel blocks are consumed.
            int tempIndex = index;
            // Holds a remembered line so that ConfigFileFormatException and similar messages can
            // quote it. It is refreshed only at the assignments below, not on every read.
            String line;
            // The channel counter starts from the integer held in the resource string keyed
            // obj_channel. It is appended to the block_channel key to build the setting name that
            // each channel line must match, and it also appears in warning and error messages.
            int count = Lex.ToInt(ResourceRead.ReadString("obj_channel"));
            // The outer loop runs while the current line still contains the block_channelPrefix
            // text. Once the cursor reaches a line without it, the method stops and returns that
            // position.
            while (lines[tempIndex].Contains(ResourceRead.ReadString("block_channelPrefix")))
            {
                // Leaves the loop at once when the line already carries the setting for the
                // current count, before count is stepped. After the inner loop has run, this same
                // test has just failed on the same line and count, so in practice it can fire only
                // on the first pass.
                if (IsPresentSetting(lines[tempIndex], ResourceRead.ReadString("block_channel") + count))
                {
                    break;
                }
                // Steps count by the integer held under idx_pointGroupNumber before channel
                // matching starts. If the current line still does not match the new count, the
                // inner loop is skipped and the outer loop returns to the same line, stepping
                // count again by the same amount.
                count += Lex.ToInt(ResourceRead.ReadString("idx_pointGroupNumber"));
                // The inner loop consumes one channel block per pass. count rises by one at the
                // end of each pass, so channel numbers must follow one another in the file, and
                // the first gap ends this loop.
                while (IsPresentSetting(lines[tempIndex],
                    ResourceRead.ReadString("block_channel") + count))
                {
                    // Requires the section header built from block_channelStart, the channel
                    // number and obj_pointIndex at the cursor. ExpectSection takes the cursor by
                    // reference, so the reads below start from wherever it leaves it.
                    ExpectSection(
                        lines, ref tempIndex,
                        ResourceRead.ReadString("block_channelStart") + count +
                        ResourceRead.ReadString("obj_pointIndex"));
                    // Remembers the group line for error reporting before the read moves the
                    // cursor.
                    line = lines[tempIndex];
                    // The first captured value is the point's group number. Convert.ToInt32 throws
                    // FormatException on text that is not an integer, so a malformed header aborts
                    // the whole load.
                    int group = Convert.ToInt32(ReadCapturedValue(
                        lines, ref tempIndex,
                        ResourceRead.ReadString("block_channelEnd"),
                        ResourceRead.ReadString("data_rt")));
                    line = lines[tempIndex];
                    // The index of the point inside its group. Together with group, it is the key
                    // passed to every GetPoint call in this block.
                    int index2 = Convert.ToInt32(ReadCapturedValue(
                        lines, ref tempIndex,
                        ResourceRead.ReadString("block_channel"),
                        ResourceRead.ReadString("data_rt")));

                    // A null result means the configuration has no point at this group and index.
                    // The block is then skipped by the else branch at the end rather than parsed.
                    if (io.GetPoint(group, index2) != null)
                    {
                        // Every point found in the file is marked as selected. The flag comes from
                        // converting the integer stored under key_on, where any non-zero value
                        // gives true.
                        io.GetPoint(group, index2).IsSelectedForUse = Convert.ToBoolean(
                            Lex.ToInt(ResourceRead.ReadString("key_on")));
                        // Variation, event variation and event class are read from the file only
                        // for the Micro, ReducedMicro and Outstation stacks. Replay copies them
                        // from the group below, and any other stack leaves the point's existing
                        // values in place.
                        if (io.Stack == StackType.Micro || io.Stack == StackType.ReducedMicro ||
                            io.Stack == StackType.Outstation)
                        {
                            // The variation line is optional. IsEnabledSetting does not take the
                            // cursor by reference, so when it rejects the line nothing is consumed
                            // and the group default is copied instead.
                            if (IsEnabledSetting(lines[tempIndex], ResourceRead.ReadString("idx_variation")))
                            {
                                io.GetPoint(group, index2).DefaultVariation = Convert.ToInt32(
                                    ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_variation"),
                                        ResourceRead.ReadString("data_rt")));
                            }
                            else
                            {
                                // Falling back to the group default gives a point on these stacks
                                // a variation even when the file has no line for it.
                                io.GetPoint(group, index2).DefaultVariation =
                                    io.GetGroup(group).DefaultVariation;
                            }
                            // The event variation check is not made at all for Outstation, so that
                            // stack leaves the point's event variation as it was.
                            if (io.Stack != StackType.Outstation)
                            {
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_eventVariation")))
                                {
                                    io.GetPoint(group, index2).DefaultEventVariation = Convert.ToInt32(
                                        ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_eventVariation"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else
                                {
                                    io.GetPoint(group, index2).DefaultEventVariation =
                                        io.GetGroup(group).DefaultEventVariation;
                                }
                            }
                            // The captured integer is cast straight to EventClassType. C# enum
                            // casts do not validate, so an undefined number is stored as is.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_eventClass")))
                            {
                                io.GetPoint(group, index2).DefaultEventClass =
                                    (EventClassType)Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_eventClass"),
                                    ResourceRead.ReadString("data_rt")));
                            }
                            else
                            {
                                io.GetPoint(group, index2).DefaultEventClass =
                                    io.GetGroup(group).DefaultEventClass;
                            }
                            // OnScan is read without an IsEnabledSetting check, so an Outstation
                            // block must always contain this line. The flag is true only when the
                            // text captured with the data_rtFlag pattern equals the resource
                            // string keyed forward_slash_zero; the outer Convert.ToBoolean only
                            // passes the comparison result through.
                            if (io.Stack == StackType.Outstation)
                            {
                                io.GetPoint(group, index2).OnScan =
                                Convert.ToBoolean(
                                ResourceRead.ReadString("forward_slash_zero") ==
                                ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_onScan"),
                                    ResourceRead.ReadString("data_rtFlag")));
                            }
                        }
                        else if (io.Stack == StackType.Replay)
                        {
                            // Replay points take all three values from their group and consume no
                            // lines here.
                            io.GetPoint(group, index2).DefaultVariation =
                                        io.GetGroup(group).DefaultVariation;
                            io.GetPoint(group, index2).DefaultEventVariation =
                                        io.GetGroup(group).DefaultEventVariation;
                            io.GetPoint(group, index2).DefaultEventClass =
                            io.GetGroup(group).DefaultEventClass;
                        }
                        // Files with a PccVersion below 34 store Modbus register settings in the
                        // older layout handled in this branch. From 34 on, the else branch reads
                        // the newer layout, which has explicit data format and endianness lines.
                        if (io.PccVersion < 34)
                        {
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_registerOne")))
                            {
                                // In the older layout, an analogue point's format and byte order
                                // are inferred from two register numbers: the first under
                                // idx_registerOne and a second under idx_lengthInChars. Binary
                                // Modbus points in this layout read only the first register.
                                if (io.GetPoint(group, index2) is
                                    ModbusAnalogueInputPoint)
                                {
                                    ((ModbusAnalogueInputPoint)io.GetPoint(group, index2)).RegisterOne
                                                    = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_registerOne"),
                                        ResourceRead.ReadString("data_rt")));
                                    // The second register of the pair is compared with RegisterOne
                                    // to choose between a one-register value and a two-register
                                    // value.
                                    int regTwo = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_lengthInChars"),
                                        ResourceRead.ReadString("data_rt")));
                                    // Two different registers mean a two-register Float value. For
                                    // example, registers 40002 and 40001 differ, so DataFormat
                                    // becomes Float; since 40002 is greater, ModbusEndian becomes
                                    // MostSignificantFirst and RegisterOne is lowered to 40001.
                                    // Registers 40001 and 40002 keep RegisterOne at 40001 and
                                    // leave ModbusEndian unchanged.
                                    if (((ModbusAnalogueInputPoint)io.GetPoint(
                                        group, index2)).RegisterOne != regTwo)
                                    {
                                        ((ModbusAnalogueInputPoint)io.GetPoint(
                                            group, index2)).DataFormat = DataFormatType.Float;
                                        // A descending pair is the only case that sets
                                        // most-significant-first order. After this block,
                                        // RegisterOne holds the lower of the two registers.
                                        if (((ModbusAnalogueInputPoint)io.GetPoint(
                                            group, index2)).RegisterOne > regTwo)
                                        {
                                            ((ModbusAnalogueInputPoint)io.GetPoint(
                                                group, index2)).ModbusEndian =
                                                ModbusEndianType.MostSignificantFirst;
                                            ((ModbusAnalogueInputPoint)io.GetPoint(
                                                group, index2)).RegisterOne = regTwo;
                                        }
                                    }
                                    else
                                    {
                                        ((ModbusAnalogueInputPoint)io.GetPoint(group, index2)).DataFormat =
                                            DataFormatType.SixteenBitInteger;
                                    }
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusBinaryInputPoint)
                                {
                                    ((ModbusBinaryInputPoint)io.GetPoint(
                                        group, index2)).RegisterOne = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    ((ModbusCounterInputPoint)io.GetPoint(
                                        group, index2)).RegisterOne = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                    // Counters use the same two-register test as analogue points,
                                    // but which format property they set depends on the stack.
                                    int regTwo = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_lengthInChars"),
                                        ResourceRead.ReadString("data_rt")));
                                    if (((ModbusCounterInputPoint)io.GetPoint(
                                        group, index2)).RegisterOne != regTwo)
                                    {
                                        // Micro, ReducedMicro and Outstation stacks use
                                        // DataFormatNoFloat, which has no float option, so a
                                        // two-register counter becomes ThirtyTwoBitInteger there.
                                        // Other stacks record Float in DataFormat.
                                        if (io.Stack == StackType.Micro ||
                                            io.Stack == StackType.ReducedMicro ||
                                            io.Stack == StackType.Outstation)
                                        {
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                                group, index2)).DataFormatNoFloat =
                                                DataFormatTypeNoFloat.ThirtyTwoBitInteger;
                                        }
                                        else
                                        {
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                                group, index2)).DataFormat =
                                                DataFormatType.Float;
                                        }
                                        // This is the same descending-pair rule as for analogue
                                        // points: MostSignificantFirst is set and RegisterOne is
                                        // lowered to the second register.
                                        if (((ModbusCounterInputPoint)io.GetPoint(
                                            group, index2)).RegisterOne > regTwo)
                                        {
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                                group, index2)).ModbusEndian =
                                                ModbusEndianType.MostSignificantFirst;
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                                group, index2)).RegisterOne = regTwo;
                                        }
                                    }
                                    else
                                    {
                                        // Equal registers on the no-float stacks still give
                                        // ThirtyTwoBitInteger, so these three stacks never record
                                        // a sixteen-bit counter in this layout. Other stacks
                                        // record SixteenBitInteger.
                                        if (io.Stack == StackType.Micro ||
                                            io.Stack == StackType.ReducedMicro ||
                                            io.Stack == StackType.Outstation)
                                        {
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                            group, index2)).DataFormatNoFloat =
                                            DataFormatTypeNoFloat.ThirtyTwoBitInteger;
                                        }
                                        else
                                        {
                                            ((ModbusCounterInputPoint)io.GetPoint(
                                                group, index2)).DataFormat =
                                                DataFormatType.SixteenBitInteger;
                                        }
                                    }
                                }
                            }
                            // The register type follows the register lines. Binary points take the
                            // single-bit register enum, while analogue, counter and string points
                            // take the sixteen-bit one. A point of any other type consumes nothing
                            // here.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_registerType")))
                            {
                                if (io.GetPoint(group, index2) is
                                    ModbusAnalogueInputPoint)
                                {
                                    ((ModbusAnalogueInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusBinaryInputPoint)
                                {
                                    ((ModbusBinaryInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSingleBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    ((ModbusCounterInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusStringPoint)
                                {
                                    ((ModbusStringPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                            }
                        }

                        else
                        {
                            // In the newer layout, each Modbus point type reads its first register
                            // from the idx_registerOne line, and string points also read an end
                            // register to size their text.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_registerOne")))
                            {
                                if (io.GetPoint(group, index2) is
                                    ModbusAnalogueInputPoint)
                                {
                                    ((ModbusAnalogueInputPoint)io.GetPoint(group, index2)).RegisterOne
                                        = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusBinaryInputPoint)
                                {
                                    ((ModbusBinaryInputPoint)io.GetPoint(group, index2)).RegisterOne
                                        = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    ((ModbusCounterInputPoint)io.GetPoint(group, index2)).RegisterOne
                                        = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusStringPoint)
                                {
                                    // A local reference lets the string point's fields be set in
                                    // several steps.
                                    ModbusStringPoint m
                                        = (ModbusStringPoint)io.GetPoint(group, index2);
                                    m.RegisterOne = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerOne"),
                                            ResourceRead.ReadString("data_rt")));
                                    // The length in characters is derived from the end register
                                    // captured under idx_lengthInChars, counting both ends and two
                                    // characters per register. For example, RegisterOne 100 and an
                                    // end register of 104 give (104 - 100 + 1) * 2 = 10
                                    // characters.
                                    m.LengthInChars = (Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_lengthInChars"),
                                            ResourceRead.ReadString("data_rt")))
                                            - m.RegisterOne
                                            + 1) * 2;
                                    // Moves the cursor back two lines after the two reads. String
                                    // points are not binary points, so the step forward of one
                                    // below also applies, giving a net move of one line back from
                                    // where the second read left it.
                                    tempIndex -= 2;
                                }
                                // Every point type except binary inputs moves the cursor one more
                                // line forward after an accepted register line. This includes
                                // points that matched none of the branches above and read nothing.
                                if ((!(io.GetPoint(group, index2) is
                                    ModbusBinaryInputPoint)))
                                {
                                    tempIndex += 1;
                                }
                            }
                            // The register type is assigned exactly as in the older layout.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_registerType")))
                            {
                                if (io.GetPoint(group, index2) is
                                    ModbusAnalogueInputPoint)
                                {
                                    ((ModbusAnalogueInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusBinaryInputPoint)
                                {
                                    ((ModbusBinaryInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSingleBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    ((ModbusCounterInputPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusStringPoint)
                                {
                                    ((ModbusStringPoint)io.GetPoint(
                                        group, index2)).RegisterType = (RegisterTypeSixteenBit)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_registerType"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                            }

                            // The data format is read explicitly in the newer layout. For an
                            // AnalogueInputPoint, the captured integer is cast to DataFormatType
                            // without validation.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_dataFormat")))
                            {
                                if (io.GetPoint(group, index2) is
                                    AnalogueInputPoint)
                                {
                                    ((AnalogueInputPoint)io.GetPoint(
                                        group, index2)).DataFormat = (DataFormatType)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_dataFormat"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    // On the Micro, ReducedMicro and Outstation stacks, a
                                    // counter's format goes to DataFormatNoFloat, and elsewhere to
                                    // DataFormat. This is the same split as in the older layout.
                                    if (io.Stack == StackType.Micro ||
                                        io.Stack == StackType.ReducedMicro ||
                                        io.Stack == StackType.Outstation)
                                    {
                                        ((ModbusCounterInputPoint)io.GetPoint(group, index2))
                                            .DataFormatNoFloat = (DataFormatTypeNoFloat)
                                            Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_dataFormat"),
                                                ResourceRead.ReadString("data_rt")));
                                    }
                                    else
                                    {
                                        ((ModbusCounterInputPoint)io.GetPoint(group, index2))
                                            .DataFormat = (DataFormatType)
                                            Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_dataFormat"),
                                                ResourceRead.ReadString("data_rt")));
                                    }
                                }
                            }
                            // Byte order is set only for analogue, string and counter Modbus
                            // points. An endian line for any other point type is left unread.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_modbusEndian")))
                            {
                                if (io.GetPoint(group, index2) is
                                    ModbusAnalogueInputPoint)
                                {
                                    ((ModbusAnalogueInputPoint)io.GetPoint(
                                        group, index2)).ModbusEndian = (ModbusEndianType)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_modbusEndian"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusStringPoint)
                                {
                                    ((ModbusStringPoint)io.GetPoint(
                                        group, index2)).ModbusEndian = (ModbusEndianType)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_modbusEndian"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                else if (io.GetPoint(group, index2) is
                                    ModbusCounterInputPoint)
                                {
                                    ((ModbusCounterInputPoint)io.GetPoint(
                                        group, index2)).ModbusEndian = (ModbusEndianType)
                                        Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_modbusEndian"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                            }
                            // A sensor address line calls SetConfiguredFlagAndRenameSerialPoints
                            // on io before this point is filled in, and the call repeats for every
                            // point that has such a line. The direct cast throws
                            // InvalidCastException unless the point is an
                            // SDI12MultidropAnaloguePoint, and the address is stored as captured
                            // text.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_sensorAddress")))
                            {
                                io.SetConfiguredFlagAndRenameSerialPoints();
                                ((SDI12MultidropAnaloguePoint)io.GetPoint(group, index2))
                                    .SensorAddress = ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_sensorAddress"),
                                        ResourceRead.ReadString("forward_slash_forward_slash"));
                            }
                            // The value index is converted with Convert.ToUInt16, so negative text
                            // or a value above 65535 throws OverflowException. The same cast
                            // requirement as for the sensor address applies.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_valueIndex")))
                            {
                                ((SDI12MultidropAnaloguePoint)io.GetPoint(group, index2))
                                    .ValueIndex = Convert.ToUInt16(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_valueIndex"),
                                        ResourceRead.ReadString("data_rt")));
                            }
                            // Flag lines for SDI12 multidrop points are true only when the
                            // captured text equals the resource string keyed forward_slash_zero;
                            // any other text gives false.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_sensorRequiresCrc")))
                            {
                                ((SDI12MultidropAnaloguePoint)io.GetPoint(group, index2))
                                    .SensorRequiresCrc = Convert.ToBoolean(
                                    ResourceRead.ReadString("forward_slash_zero") ==
                                    ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_sensorRequiresCrc"),
                                        ResourceRead.ReadString("data_rtFlag")));
                            }
                            // The additional-measurement flag is parsed the same way. The index
                            // line below is checked whether or not this flag is set.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_additMeas")))
                            {
                                ((SDI12MultidropAnaloguePoint)io.GetPoint(group, index2))
                                    .AdditMeas = Convert.ToBoolean(
                                    ResourceRead.ReadString("forward_slash_zero") ==
                                    ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_additMeas"),
                                        ResourceRead.ReadString("data_rtFlag")));
                            }
                            // The additional measurement index also goes through Convert.ToUInt16,
                            // with the same overflow limit.
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_additMeasIndex")))
                            {
                                ((SDI12MultidropAnaloguePoint)io.GetPoint(group, index2))
                                    .AdditMeasIndex = Convert.ToUInt16(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_additMeasIndex"),
                                        ResourceRead.ReadString("data_rt")));
                            }
                        }
                        // Outstation blocks always carry the online-flag WITS action line. It is
                        // read without a presence check, so the line is required.
                        if (io.Stack == StackType.Outstation)
                        {
                            io.GetPoint(group, index2).WitsActionOnOnlineFlag =
                               (WitsActionType)Convert.ToInt32(ReadCapturedValue(
                                   lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_witsActionOnOnlineFlag"),
                                    ResourceRead.ReadString("data_rt")));
                            // The comm-lost action applies to binary, analogue, counter and string
                            // natures, but the inner test excludes StringPoint instances. For
                            // those instances, and for any other nature, nothing is read.
                            if (io.GetPoint(group, index2).Nature.Equals(
                                PointNatureType.Binary) ||
                                io.GetPoint(group, index2).Nature.Equals(
                                PointNatureType.Analogue) ||
                                io.GetPoint(group, index2).Nature.Equals(
                                PointNatureType.Counter) ||
                                io.GetPoint(group, index2).Nature.Equals(
                                PointNatureType.String))
                            {
                                if (!(io.GetPoint(group, index2) is StringPoint))
                                {
                                    io.GetPoint(group, index2).WitsActionOnCommLostFlag =
                                        (WitsActionType)Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_witsActionOnCommLostFlag"),
                                    ResourceRead.ReadString("data_rt")));
                                }
                            }
                            // Only analogue input points carry the overrange WITS action, which is
                            // also read without a presence check.
                            if (io.GetPoint(group, index2) is AnalogueInputPoint)
                            {
                                io.GetPoint(group, index2).WitsActionOnOverrangeFlag =
                                    (WitsActionType)Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_witsActionOnOverrangeFlag"),
                                    ResourceRead.ReadString("data_rt")));
                            }
                        }

                        // On the Micro stack, every analogue input point is marked unscaled first.
                        // Overrange and underrange levels are then read as raw text with the
                        // dummyString pattern and stored unparsed.
                        if (io.Stack == StackType.Micro)
                        {
                            if (io.GetPoint(group, index2) is AnalogueInputPoint)
                            {
                                // The as cast cannot give null here, because the is test above has
                                // passed.
                                AnalogueInputPoint ai
                                    = io.GetPoint(group, index2) as AnalogueInputPoint;
                                ai.Scaled = false;
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_overrangeLevel")))
                                {
                                    string level = ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_overrangeLevel"),
                                    ResourceRead.ReadString("dummyString"));
                                    ai.LevelChange.OverrangeLevel = level;
                                    // Either level being present records that the range limits
                                    // were set for WITS. An absent line leaves both the level and
                                    // the flag untouched.
                                    ai.OverrangeAndUnderrangeSetWits = true;
                                }
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_underrangeLevel")))
                                {
                                    string level = ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_underrangeLevel"),
                                    ResourceRead.ReadString("dummyString"));
                                    ai.LevelChange.UnderrangeLevel = level;
                                    ai.OverrangeAndUnderrangeSetWits = true;
                                }
                            }
                        }

                        // The event mode line is optional. Without it, the point keeps its
                        // existing EventMode and the whole switch is skipped.
                        if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_eventMode")))
                        {
                            line = lines[tempIndex];
                            // The captured integer is cast to PointEventModeType without
                            // validation. Any number that is not one of the five handled members
                            // falls to the default case and throws.
                            io.GetPoint(group, index2).EventMode =
                                (PointEventModeType)Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_eventMode"),
                                    ResourceRead.ReadString("data_rt")));
                            switch (io.GetPoint(group, index2).EventMode)
                            {
                                // NoEvent still reads timing lines for binary inputs on the Micro
                                // stack. For other stacks or point types, nothing is consumed.
                                case PointEventModeType.NoEvent:
                                    if (io.Stack == StackType.Micro &&
                                    io.GetPoint(group, index2) is BinaryInputPoint)
                                    {
                                        BinaryInputPoint b =
                                            io.GetPoint(group, index2) as BinaryInputPoint;
                                        // setTime and resetTime values are divided by
                                        // ONE_SECOND_IN_MILLISECONDS with integer division, so
                                        // they are truncated; a value one below that constant
                                        // becomes 0. Both lines are read without presence checks.
                                        b.OnTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_setTime"),
                                            ResourceRead.ReadString("data_rt")))
                                            / Station.ONE_SECOND_IN_MILLISECONDS;

                                        b.OffTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_resetTime"),
                                            ResourceRead.ReadString("data_rt")))
                                            / Station.ONE_SECOND_IN_MILLISECONDS;

                                        // On Micro, NoEvent binary inputs never cause a contact,
                                        // whatever the file holds.
                                        b.OnCausesContact = false;

                                        b.OffCausesContact = false;
                                    }
                                    break;
                                // StateChange handling depends on the stack. Micro reads deadbands
                                // and an optional contact mask, Outstation rewrites the mode to
                                // ChangeEvent, and other stacks consume nothing.
                                case PointEventModeType.StateChange:
                                    if (io.Stack == StackType.Micro)
                                    {
                                        // The as cast gives null for points that are not binary
                                        // inputs, so the point must be a BinaryInputPoint here, or
                                        // the next assignment throws NullReferenceException.
                                        BinaryInputPoint b =
                                            io.GetPoint(group, index2) as BinaryInputPoint;

                                        // Unlike the NoEvent case, these deadbands are stored as
                                        // read, without division. They come from the
                                        // setTimeDeadband and resetTimeDeadband keys and have no
                                        // presence checks.
                                        b.OnTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_setTimeDeadband"),
                                                ResourceRead.ReadString("data_rt")));

                                        b.OffTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_resetTimeDeadband"),
                                                ResourceRead.ReadString("data_rt")));
                                        // The contact flags are cleared first, so that without an
                                        // output contact line neither transition causes a contact.
                                        b.OnCausesContact = false;

                                        b.OffCausesContact = false;

                                        if (IsEnabledSetting(lines[tempIndex],
                                                ResourceRead.ReadString("idx_outputContact")))
                                        {
                                            // line is refreshed here so that the exception below
                                            // quotes the contact line itself.
                                            line = lines[tempIndex];
                                            int outputValue = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_outputContact"),
                                            ResourceRead.ReadString("data_rt")));

                                            // The output contact mask for a binary input must be 0
                                            // to 3, with bit 1 driving OffCausesContact and bit 0
                                            // driving OnCausesContact. For example, 2 sets only
                                            // OffCausesContact, 3 sets both, and 4 or -1 throws.
                                            if ((outputValue < 0) || (outputValue > 3))
                                            {
                                                // invalid value
                                                throw new ConfigFileFormatException(
                                                    ResourceRead.ReadString(
                                                        "exception_line_invalid_data_start") +
                                                        count +
                                                        ResourceRead.ReadString(
                                                        "exception_line_invalid_data_end"),
                                                        line);
                                            }
                                            // OffCausesContact is bit 1 of outputValue
                                            b.OffCausesContact =
                                            ((uint)(outputValue & 0x02)) > 0x00;
                                            // OnCausesContact is bit 0 of outputValue
                                            b.OnCausesContact =
                                            ((uint)(outputValue & 0x01)) > 0x00;
                                        }
                                    }
                                    else if (io.Stack == StackType.Outstation)
                                    {
                                        (io.GetPoint(group, index2) as BinaryInputPoint)
                                            .EventMode = PointEventModeType.ChangeEvent;
                                    }
                                    break;
                                // RolloverChange accepts an output contact line only if its value
                                // equals Station.BINARY_INPUT_EVENT_IN_TIME; any other value
                                // throws.
                                case PointEventModeType.RolloverChange:
                                    if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_outputContact")))
                                    {
                                        line = lines[tempIndex];
                                        // The value read is used only for this check.
                                        // RolloverCausesContact then comes from whether the
                                        // constant itself is greater than zero, and it is false
                                        // when no contact line is present. The as cast requires a
                                        // CounterInputPoint.
                                        if (Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_outputContact"),
                                            ResourceRead.ReadString("data_rt")))
                                            != Station.BINARY_INPUT_EVENT_IN_TIME)
                                        {
                                            // The message uses the ending keyed
                                            // exception_line_invalid_data_end_no_change, and line
                                            // holds the contact line remembered just above.
                                            throw new ConfigFileFormatException(
                                                ResourceRead.ReadString(
                                                    "exception_line_invalid_data_start") +
                                                count +
                                                ResourceRead.ReadString(
                                                "exception_line_invalid_data_end_no_change"),
                                                line);
                                        }
                                        (io.GetPoint(group, index2) as CounterInputPoint)
                                            .RolloverCausesContact =
                                            ((uint)(Station.BINARY_INPUT_EVENT_IN_TIME)) > 0x00;
                                    }
                                    else
                                    {
                                        (io.GetPoint(group, index2) as CounterInputPoint)
                                            .RolloverCausesContact = false;
                                    }
                                    break;

                                // ValueChange requires an AnalogueInputPoint because of the as
                                // cast. The change amount is read as raw text with the dummyString
                                // pattern, with no presence check, and stored unparsed.
                                case PointEventModeType.ValueChange:
                                    AnalogueInputPoint a =
                                        io.GetPoint(group, index2) as AnalogueInputPoint;
                                    // Value change points are marked unscaled before the change
                                    // amount is stored.
                                    a.Scaled = false;
                                    a.ValueChangeNoOffset = ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_change"),
                                        ResourceRead.ReadString("dummyString"));

                                    // The optional value-change contact is a single flag, true
                                    // only when the captured text equals the forward_slash_zero
                                    // resource string. When the line is absent, ValueCausesContact
                                    // keeps its previous value.
                                    if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_outputContact")))
                                    {
                                        a.ValueCausesContact = Convert.ToBoolean(
                                            ResourceRead.ReadString(
                                            "forward_slash_zero") == ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_outputContact"),
                                                ResourceRead.ReadString("data_rtFlag")));
                                    }
                                    break;
                                // LevelChange reads six optional level lines in a fixed order:
                                // overrange, hi-hi, hi, lo, lo-lo, underrange. A present line
                                // stores its raw text, and an absent one clears the matching
                                // Enabled flag; this code does not itself set that flag for a
                                // present line.
                                case PointEventModeType.LevelChange:
                                    AnalogueInputPoint p =
                                        io.GetPoint(group, index2) as AnalogueInputPoint;
                                    p.Scaled = false;
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_overrangeLevel")))
                                    {
                                        p.LevelChange.OverrangeLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_overrangeLevel"),
                                            ResourceRead.ReadString("dummyString"));

                                        // On the Outstation stack, having an overrange or
                                        // underrange level marks the limits as set for WITS.
                                        if (io.Stack == StackType.Outstation)
                                        {
                                            p.OverrangeAndUnderrangeSetWits = true;
                                        }
                                    }
                                    else
                                    {
                                        // Clearing only the Enabled flag leaves any earlier level
                                        // value on the point as it was.
                                        p.LevelChange.OverrangeEnabled = false;
                                    }
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_hiHiLevel")))
                                    {
                                        p.LevelChange.HiHiLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_hiHiLevel"),
                                            ResourceRead.ReadString("dummyString"));
                                    }
                                    else
                                    {
                                        p.LevelChange.HiHiEnabled = false;
                                    }
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_hiLevel")))
                                    {
                                        p.LevelChange.HiLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_hiLevel"),
                                            ResourceRead.ReadString("dummyString"));
                                    }
                                    else
                                    {
                                        p.LevelChange.HiEnabled = false;
                                    }
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_loLevel")))
                                    {
                                        p.LevelChange.LoLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_loLevel"),
                                            ResourceRead.ReadString("dummyString"));
                                    }
                                    else
                                    {
                                        p.LevelChange.LoEnabled = false;
                                    }
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_loLoLevel")))
                                    {
                                        p.LevelChange.LoLoLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_loLoLevel"),
                                            ResourceRead.ReadString("dummyString"));
                                    }
                                    else
                                    {
                                        p.LevelChange.LoLoEnabled = false;
                                    }
                                    if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_underrangeLevel")))
                                    {
                                        p.LevelChange.UnderrangeLevel = ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_underrangeLevel"),
                                            ResourceRead.ReadString("dummyString"));

                                        if (io.Stack == StackType.Outstation)
                                        {
                                            p.OverrangeAndUnderrangeSetWits = true;
                                        }
                                    }
                                    else
                                    {
                                        p.LevelChange.UnderrangeEnabled = false;
                                    }
                                    // Outstation points take one WITS action per level from
                                    // optional lines. Other stacks instead read bitmasks for
                                    // contact, dial-in and trending.
                                    if (io.Stack == StackType.Outstation)
                                    {
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_hiHiWitsAction")))
                                        {
                                            p.LevelChange.HiHiWitsAction =
                                                (WitsActionType)Convert.ToInt32(
                                                    ReadCapturedValue(
                                                        lines, ref tempIndex,
                                                        ResourceRead.ReadString(
                                                            "idx_hiHiWitsAction"),
                                                        ResourceRead.ReadString("data_rt")));
                                        }
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_hiWitsAction")))
                                        {
                                            p.LevelChange.HiWitsAction =
                                                (WitsActionType)Convert.ToInt32(
                                                    ReadCapturedValue(
                                                        lines, ref tempIndex,
                                                        ResourceRead.ReadString(
                                                            "idx_hiWitsAction"),
                                                        ResourceRead.ReadString("data_rt")));
                                        }
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_loWitsAction")))
                                        {
                                            p.LevelChange.LoWitsAction =
                                                (WitsActionType)Convert.ToInt32(
                                                    ReadCapturedValue(
                                                        lines, ref tempIndex,
                                                        ResourceRead.ReadString(
                                                            "idx_loWitsAction"),
                                                        ResourceRead.ReadString("data_rt")));
                                        }
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_loLoWitsAction")))
                                        {
                                            p.LevelChange.LoLoWitsAction =
                                                (WitsActionType)Convert.ToInt32(
                                                    ReadCapturedValue(
                                                        lines, ref tempIndex,
                                                        ResourceRead.ReadString(
                                                            "idx_loLoWitsAction"),
                                                        ResourceRead.ReadString("data_rt")));
                                        }
                                    }
                                    else
                                    {
                                        // The contact mask has one bit per level, from bit 5 for
                                        // overrange down to bit 0 for underrange. For example, 36
                                        // (0x24) sets only OverrangeCausesContact and
                                        // LoCausesContact. No range check is made, so bits above 5
                                        // are ignored.
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_outputContact")))
                                        {
                                            int outputValue = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_outputContact"),
                                                ResourceRead.ReadString("data_rt")));
                                            // OverrangeCausesContact is bit 5 of outputValue
                                            p.LevelChange.OverrangeCausesContact =
                                            ((uint)(outputValue & 0x20)) > 0x00;
                                            // HiHiCausesContact is bit 4 of outputValue
                                            p.LevelChange.HiHiCausesContact =
                                            ((uint)(outputValue & 0x10)) > 0x00;
                                            // HiCausesContact is bit 3 of outputValue
                                            p.LevelChange.HiCausesContact
                                            = ((uint)(outputValue & 0x08)) > 0x00;
                                            // LoCausesContact is bit 2 of outputValue
                                            p.LevelChange.LoCausesContact
                                            = ((uint)(outputValue & 0x04)) > 0x00;
                                            // LoLoCausesContact is bit 1 of outputValue
                                            p.LevelChange.LoLoCausesContact
                                            = ((uint)(outputValue & 0x02)) > 0x00;
                                            // UnderrangeCausesContact is bit 0 of outputValue
                                            p.LevelChange.UnderrangeCausesContact
                                            = ((uint)(outputValue & 0x01)) > 0x00;
                                        }
                                        // The dial-in mask uses the same bit layout as the contact
                                        // mask, from 0x20 for overrange through 0x01 for
                                        // underrange.
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_dialinTo")))
                                        {
                                            int dialinToValue = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_dialinTo"),
                                                ResourceRead.ReadString("data_rt")));
                                            // OverrangeCausesDynamicDialin is bit 5 of dialinToValue
                                            p.LevelChange.OverrangeCausesDynamicDialin =
                                                ((uint)(dialinToValue & 0x20)) > 0x00;
                                            // HiHiCausesDynamicDialin is bit 4 of dialinToValue
                                            p.LevelChange.HiHiCausesDynamicDialin =
                                                ((uint)(dialinToValue & 0x10)) > 0x00;
                                            // HiCausesDynamicDialin is bit 3 of dialinToValue
                                            p.LevelChange.HiCausesDynamicDialin
                                                = ((uint)(dialinToValue & 0x08)) > 0x00;
                                            // LoCausesDynamicDialin is bit 2 of dialinToValue
                                            p.LevelChange.LoCausesDynamicDialin
                                                = ((uint)(dialinToValue & 0x04)) > 0x00;
                                            // LoLoCausesDynamicDialin is bit 1 of dialinToValue
                                            p.LevelChange.LoLoCausesDynamicDialin
                                                = ((uint)(dialinToValue & 0x02)) > 0x00;
                                            // UnderrangeCausesDynamicDialin is bit 0 of dialinToValue
                                            p.LevelChange.UnderrangeCausesDynamicDialin
                                                = ((uint)(dialinToValue & 0x01)) > 0x00;
                                        }
                                        // A trend-to line enables the point's current trend before
                                        // its mask is decoded, using the same six-bit layout.
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_trendTo")))
                                        {
                                            p.CurrentTrend.Enabled = true;
                                            int trendToValue = Convert.ToInt32(
                                                ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_trendTo"),
                                                ResourceRead.ReadString("data_rt")));

                                            // OverrangeCausesDynamicTrending is bit 5 of trendToValue
                                            p.LevelChange.OverrangeCausesDynamicTrending =
                                                ((uint)(trendToValue & 0x20)) > 0x00;
                                            // HiHiCausesDynamicTrending is bit 4 of trendToValue
                                            p.LevelChange.HiHiCausesDynamicTrending =
                                                ((uint)(trendToValue & 0x10)) > 0x00;
                                            // HiCausesDynamicTrending is bit 3 of trendToValue
                                            p.LevelChange.HiCausesDynamicTrending
                                                = ((uint)(trendToValue & 0x08)) > 0x00;
                                            // LoCausesDynamicTrending is bit 2 of trendToValue
                                            p.LevelChange.LoCausesDynamicTrending
                                                = ((uint)(trendToValue & 0x04)) > 0x00;
                                            // LoLoCausesDynamicTrending is bit 1 of trendToValue
                                            p.LevelChange.LoLoCausesDynamicTrending
                                                = ((uint)(trendToValue & 0x02)) > 0x00;
                                            // UnderrangeCausesDynamicTrending is bit 0 of trendToValue
                                            p.LevelChange.UnderrangeCausesDynamicTrending
                                                = ((uint)(trendToValue & 0x01)) > 0x00;
                                        }
                                    }
                                    // The trend frequency line is handled differently on the Micro
                                    // stack. There it selects a regular trending frequency member;
                                    // elsewhere it sets a dynamic trending period and enables the
                                    // trend.
                                    if (io.Stack == StackType.Micro)
                                    {
                                        if (IsEnabledSetting(lines[tempIndex],
                                            ResourceRead.ReadString("idx_trendFrequency")))
                                        {
                                            // The product of ONE_MINUTE_IN_SECONDS and the file
                                            // value is taken as a number of seconds. TotalMinutes
                                            // is then truncated by the int cast and used as the
                                            // enum member.
                                            p.LevelChange.RegularTrendingFrequencyMedina =
                                                (MedinaRegularTrendingFrequencyType)(int)
                                                TimeSpan.FromSeconds(
                                                Station.ONE_MINUTE_IN_SECONDS * (Convert.ToInt64(
                                                ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_trendFrequency"),
                                                ResourceRead.ReadString("data_rt"))))).TotalMinutes;
                                            // This break leaves the whole switch. On the Micro
                                            // stack, a present trend frequency line therefore
                                            // means the deadband lines below are not read for this
                                            // point; without that line, Micro continues to them.
                                            break;
                                        }
                                    }
                                    else if (IsEnabledSetting(lines[tempIndex],
                                        ResourceRead.ReadString("idx_trendFrequency")))
                                    {
                                        // On stacks other than Micro, including Outstation, a
                                        // present trend frequency also enables the current trend.
                                        p.CurrentTrend.Enabled = true;

                                        // The file value is used directly as seconds here, unlike
                                        // the Micro branch, which multiplies it by
                                        // ONE_MINUTE_IN_SECONDS.
                                        p.LevelChange.DynamicTrendingFrequency =
                                                TimeSpan.FromSeconds(Convert.ToInt64(
                                                ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_trendFrequency"),
                                                ResourceRead.ReadString("data_rt"))));
                                    }
                                    // Except on Outstation, the level deadband text and the raise
                                    // and clear time deadbands are read in this order, without
                                    // presence checks.
                                    if (io.Stack != StackType.Outstation)
                                    {
                                        p.LevelChange.LevelDeadbandNoOffset = ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_change"),
                                                ResourceRead.ReadString("dummyString"));

                                        // The raise and clear deadbands are stored as read,
                                        // without any division.
                                        p.LevelChange.RaiseTimeDeadband = Convert.ToInt32(
                                            ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_setTimeDeadband"),
                                            ResourceRead.ReadString("data_rt")));

                                        p.LevelChange.ClearTimeDeadband = Convert.ToInt32(
                                            ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_resetTimeDeadband"),
                                            ResourceRead.ReadString("data_rt")));
                                    }
                                    break;
                                // Any other event mode value throws, quoting the channel number
                                // and the mode. line still holds the event mode line, set just
                                // before the mode was read.
                                default:
                                    throw new ConfigFileFormatException(
                                        ResourceRead.ReadString(
                                            "exception_line_invalid_data_start") + count +
                                            ResourceRead.ReadString(
                                            "exception_line_invalid_data_unknown") +
                                            io.GetPoint(group, index2).EventMode, line);
                            }
                        }
                        // After the event mode, settings specific to the point's group are read.
                        // The group number is compared with the NatureType members for binary,
                        // counter and analogue inputs.
                        if (io.GetPoint(group, index2).GroupNumber ==
                            (int)NatureType.BinaryInput)
                        {
                            // The as cast requires binary-input group points to be
                            // BinaryInputPoint instances.
                            BinaryInputPoint bin = io.GetPoint(group, index2) as BinaryInputPoint;
                            // Outstation binary inputs always end with ChangeEvent, overriding any
                            // mode from the file's event mode line.
                            if (io.Stack == StackType.Outstation)
                            {
                                bin.EventMode = PointEventModeType.ChangeEvent;
                            }
                            // Stacks other than Outstation take optional deadbands, a contact mask
                            // and a dial-in mask. Outstation reads required timing lines and an
                            // output time range instead.
                            if (io.Stack != StackType.Outstation)
                            {
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_setTimeDeadband")))
                                {
                                    bin.OnTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_setTimeDeadband"),
                                            ResourceRead.ReadString("data_rt")));
                                }
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_resetTimeDeadband")))
                                {
                                    bin.OffTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_resetTimeDeadband"),
                                        ResourceRead.ReadString("data_rt")));
                                }
                                // Both contact flags are cleared here. Any values decoded earlier
                                // in the StateChange case are overwritten unless another output
                                // contact line follows at this point.
                                bin.OnCausesContact = false;
                                bin.OffCausesContact = false;
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_outputContact")))
                                {
                                    line = lines[tempIndex];
                                    int outputValue = Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_outputContact"),
                                    ResourceRead.ReadString("data_rt")));

                                    // This is the same 0 to 3 contact rule as in the StateChange
                                    // case: bit 1 for off and bit 0 for on.
                                    if ((outputValue < 0) || (outputValue > 3))
                                    {
                                        // invalid value
                                        throw new ConfigFileFormatException(
                                            ResourceRead.ReadString(
                                                "exception_line_invalid_data_start") +
                                                count +
                                                ResourceRead.ReadString(
                                                "exception_line_invalid_data_end"),
                                                line);
                                    }
                                    // OffCausesContact is bit 1 of outputValue
                                    bin.OffCausesContact =
                                    ((uint)(outputValue & 0x02)) > 0x00;
                                    // OnCausesContact is bit 0 of outputValue
                                    bin.OnCausesContact =
                                    ((uint)(outputValue & 0x01)) > 0x00;
                                }
                                // The binary dial-in mask uses bit 1 for off and bit 0 for on.
                                // Unlike the contact mask, it is not range checked, so higher bits
                                // are ignored.
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_dialinTo")))
                                {
                                    line = lines[tempIndex];
                                    int outputValue = Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_dialinTo"),
                                    ResourceRead.ReadString("data_rt")));
                                    // OffCausesDynamicDialin is bit 1 of outputValue
                                    bin.OffCausesDynamicDialin =
                                    ((uint)(outputValue & 0x02)) > 0x00;
                                    // OnCausesDynamicDialin is bit 0 of outputValue
                                    bin.OnCausesDynamicDialin =
                                    ((uint)(outputValue & 0x01)) > 0x00;
                                }
                            }
                            else
                            {
                                // On Outstation, the setTime and resetTime lines are required and
                                // are truncated by integer division by ONE_SECOND_IN_MILLISECONDS,
                                // as in the Micro NoEvent case.
                                bin.OnTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                            lines, ref tempIndex,
                                            ResourceRead.ReadString("idx_setTime"),
                                            ResourceRead.ReadString("data_rt")))
                                            / Station.ONE_SECOND_IN_MILLISECONDS;
                                bin.OffTimeDeadband = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_resetTime"),
                                        ResourceRead.ReadString("data_rt")))
                                        / Station.ONE_SECOND_IN_MILLISECONDS;
                                // Outstation binary inputs never drive a contact; only the dial-in
                                // mask is decoded for them.
                                bin.OnCausesContact = false;
                                bin.OffCausesContact = false;
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_dialinTo")))
                                {
                                    line = lines[tempIndex];
                                    int dialinValue = Convert.ToInt32(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_dialinTo"),
                                    ResourceRead.ReadString("data_rt")));
                                    // OffCausesDynamicDialin is bit 1 of dialinValue
                                    bin.OffCausesDynamicDialin =
                                    ((uint)(dialinValue & 0x02)) > 0x00;
                                    // OnCausesDynamicDialin is bit 0 of dialinValue
                                    bin.OnCausesDynamicDialin =
                                    ((uint)(dialinValue & 0x01)) > 0x00;
                                }
                                // The minimum and maximum output times are both required lines.
                                // Each must lie within PointCollection's minimum and maximum
                                // response wait limits, and values equal to a limit pass.
                                int duration = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_minTon"),
                                        ResourceRead.ReadString("data_rt")));
                                int maxDuration = Convert.ToInt32(ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_maxTon"),
                                        ResourceRead.ReadString("data_rt")));
                                if (maxDuration > PointCollection.MAX_RESPONSE_WAIT_MILLISECONDS
                                    || duration > PointCollection.MAX_RESPONSE_WAIT_MILLISECONDS
                                    || maxDuration < PointCollection.MIN_RESPONSE_WAIT_MILLISECONDS
                                    || duration < PointCollection.MIN_RESPONSE_WAIT_MILLISECONDS)
                                {
                                    // The message names the point and quotes the line remembered
                                    // last.
                                    throw new ConfigFileFormatException(
                                        ResourceRead.ReadString(
                                            "exception_line_invalid_output_time_start") +
                                        bin.Name +
                                        ResourceRead.ReadString(
                                            "exception_line_invalid_output_time_range"),
                                        line);
                                }
                                // The larger of the two times is stored, cast to WitsActionType.
                                // For example, a minimum of 200 and a maximum of 500 store 500,
                                // while 700 and 500 store 700.
                                if (duration > maxDuration)
                                {
                                    bin.WitsActionDi =
                                        (WitsActionType)duration;
                                }
                                else
                                {
                                    bin.WitsActionDi =
                                        (WitsActionType)maxDuration;
                                }
                            }
                        }
                        else if (io.GetPoint(group, index2).GroupNumber ==
                            (int)NatureType.CounterInput)
                        {
                            // Counter inputs start with RolloverCausesContact cleared. This
                            // overwrites any value set in the RolloverChange case unless an output
                            // contact line follows here.
                            CounterInputPoint c = io.GetPoint(group, index2) as CounterInputPoint;
                            c.RolloverCausesContact = false;
                            // Outstation and MicroForContinuity counters always end with
                            // ChangeEvent.
                            if ((io.Stack == StackType.Outstation) ||
                                (io.Stack == StackType.MicroForContinuity))
                            {
                                c.EventMode = PointEventModeType.ChangeEvent;
                            }
                            if (IsEnabledSetting(lines[tempIndex],
                                ResourceRead.ReadString("idx_outputContact")))
                            {
                                line = lines[tempIndex];
                                int outputValue = Convert.ToInt32(ReadCapturedValue(
                                lines, ref tempIndex,
                                ResourceRead.ReadString("idx_outputContact"),
                                ResourceRead.ReadString("data_rt")));

                                // A counter contact value must be 0 or 1: 1 sets
                                // RolloverCausesContact, 0 leaves it false, and 2 throws.
                                if ((outputValue < 0) || (outputValue > 1))
                                {
                                    // invalid value
                                    throw new ConfigFileFormatException(
                                        ResourceRead.ReadString(
                                            "exception_line_invalid_data_start") +
                                            count +
                                            ResourceRead.ReadString(
                                            "exception_line_invalid_data_end_no_change"),
                                            line);
                                }
                                c.RolloverCausesContact =
                                    ((uint)(outputValue & 0x01)) > 0x00;
                            }
                        }
                        else if (io.GetPoint(group, index2).GroupNumber ==
                            (int)NatureType.AnalogueInput)
                        {
                            // The as cast requires analogue-input group points to be
                            // AnalogueInputPoint instances. What follows depends on the point's
                            // Nature.
                            AnalogueInputPoint a =
                                    io.GetPoint(group, index2) as AnalogueInputPoint;
                            // MicroReplayState points take Scaled straight from the optional
                            // scaled flag line.
                            if (io.GetPoint(group, index2).Nature ==
                                PointNatureType.MicroReplayState)
                            {
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_scaled")))
                                {
                                    a.Scaled = Convert.ToBoolean(
                                        ResourceRead.ReadString("forward_slash_zero") ==
                                        ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_scaled"),
                                        ResourceRead.ReadString("data_rtFlag")));
                                }
                            }
                            else if (io.GetPoint(group, index2).Nature ==
                                PointNatureType.MicroReplayFlag)
                            {
                                // MicroReplayFlag points start as scaled. When the scaled line is
                                // present and its flag is true, the scaling lines are read and
                                // Scaled is reset to false at the end; a false flag leaves Scaled
                                // true.
                                a.Scaled = true;
                                if (IsEnabledSetting(lines[tempIndex], ResourceRead.ReadString("idx_scaled")))
                                {
                                    // The captured flag is true only when it equals the
                                    // forward_slash_zero resource string.
                                    bool savedScaled = Convert.ToBoolean(
                                        ResourceRead.ReadString("forward_slash_zero") ==
                                        ReadCapturedValue(
                                        lines, ref tempIndex,
                                        ResourceRead.ReadString("idx_scaled"),
                                        ResourceRead.ReadString("data_rtFlag")));

                                    // Before any scaling is applied, every AnalogueInputPoint with
                                    // Nature AnalogueInput takes the ChannelType of each allocated
                                    // IO channel whose PdbName equals the point's Name. If several
                                    // channels match, the last one in the list wins. This pass
                                    // runs again for each MicroReplayFlag point that has a scaled
                                    // line.
                                    int pointIndex = 0;
                                    while (pointIndex < io.Points.Count)
                                    {
                                        foreach (IoChannel channel
                                            in io.IoConfiguration.AllocatedIoConfig.Channels)
                                        {
                                            if (io.Points[pointIndex].Nature == PointNatureType.AnalogueInput)
                                            {
                                                if (io.Points[pointIndex] is AnalogueInputPoint)
                                                {
                                                    if (channel.PdbName == io.Points[pointIndex].Name)
                                                    {
                                                        (io.Points[pointIndex] as AnalogueInputPoint).CorrespondingIoChanneltype
                                                            = channel.ChannelType;
                                                    }
                                                }
                                            }
                                        }
                                        pointIndex += 1;
                                    }
                                    // Scaling lines are read only when the captured flag is true;
                                    // otherwise nothing more is read for this point in this step.
                                    if (savedScaled)
                                    {
                                        if (io.Stack == StackType.Micro)
                                        {
                                            // On Micro, a scaled point is switched to ValueChange
                                            // before the scaling is stored, so the ValueChange
                                            // branches below are the ones taken.
                                            a.EventMode = PointEventModeType.ValueChange;
                                        }
                                        // Older files outside the Replay stack describe scaling by
                                        // multiplier, offset and units. Otherwise the raw range
                                        // and engineering limits are read.
                                        if (io.PccVersion < PointCollection.LEVEL_CHANGE_UNITS_FOR_PCC_VER_34
                                            && io.Stack != StackType.Replay)
                                        {
                                            // Convert.ToSingle parses with the current culture, so
                                            // the decimal separator in the file must match it.
                                            float multiplier = Convert.ToSingle(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_rawMultiplier"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            float offset = Convert.ToSingle(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_rawOffset"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            string units = ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_valueChangeUnits"),
                                                ResourceRead.ReadString("dummyStringScaling"));
                                            // SetScalingFactorsFromMultiplierAndOffset receives
                                            // this point's CorrespondingIoChanneltype as it stands
                                            // at this moment.
                                            a.SetScalingFactorsFromMultiplierAndOffset(
                                                multiplier, offset,
                                                a.CorrespondingIoChanneltype);
                                            a.ValueChangeUnits = units;
                                            // The multiplier, offset and units are copied into
                                            // whichever scaling holder the event mode uses. For
                                            // other modes, only the point's own factors and
                                            // ValueChangeUnits are set.
                                            if (a.EventMode == PointEventModeType.ValueChange)
                                            {
                                                a.ValueChangeScaling.Multiplier = multiplier;
                                                a.ValueChangeScaling.Offset = offset;
                                                a.ValueChangeScaling.SetUnits(units);
                                            }
                                            else if (a.EventMode == PointEventModeType.LevelChange)
                                            {
                                                // In LevelChange mode, the level change holder also
                                                // gets the multiplier, offset and units and is
                                                // marked scaled.
                                                a.LevelChange.SetMultiplierAndOffset(
                                                    multiplier, offset);
                                                a.LevelChange.SetUnits(units);
                                                a.LevelChange.SetScaled(true);
                                            }
                                        }
                                        else
                                        {
                                            // From the LEVEL_CHANGE_UNITS_FOR_PCC_VER_34 version
                                            // on, outside Replay, one line is skipped before the
                                            // raw range. Replay files and older files take no
                                            // skip.
                                            if (io.PccVersion >= PointCollection.LEVEL_CHANGE_UNITS_FOR_PCC_VER_34
                                                && io.Stack != StackType.Replay)
                                            {
                                                tempIndex += 1;
                                            }
                                            // The raw minimum and maximum, then the lower and
                                            // upper scaling factors from the eml and emu lines,
                                            // then the units are read in this fixed order, all
                                            // without presence checks.
                                            a.ValueChangeScaling.RawMin = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_rawMin"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            a.ValueChangeScaling.RawMax = Convert.ToInt32(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_rawMax"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            a.LowerScalingFactor = Convert.ToSingle(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_eml"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            a.UpperScalingFactor = Convert.ToSingle(ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_emu"),
                                                ResourceRead.ReadString("dummyStringScaling")));
                                            string units = ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString("idx_valueChangeUnits"),
                                                ResourceRead.ReadString("dummyStringScaling"));
                                            // The units are kept on the point and, for ValueChange
                                            // or LevelChange, passed to that mode's holder. Only
                                            // LevelChange is also marked scaled.
                                            a.ValueChangeUnits = units;
                                            if (a.EventMode == PointEventModeType.ValueChange)
                                            {
                                                a.ValueChangeScaling.SetUnits(units);
                                            }
                                            else if (a.EventMode == PointEventModeType.LevelChange)
                                            {
                                                a.LevelChange.SetUnits(units);
                                                a.LevelChange.SetScaled(true);
                                            }
                                            // Only the Micro stack derives level change values
                                            // from the raw scaling factors just stored.
                                            if (io.Stack == StackType.Micro)
                                            {
                                                a.LevelChange.SetValuesFromRawScalingFactors();
                                            }
                                        }
                                        // This line is reached only when the captured scaled flag
                                        // was true.
                                        a.Scaled = false;
                                    }
                                }
                            }
                        }
                        // The trend line is optional. When it is present, the trend is enabled and
                        // its period set; when it is absent, the trend is disabled below.
                        if (IsEnabledSetting(lines[tempIndex],
                            ResourceRead.ReadString("idx_trend")))
                        {
                            io.GetPoint(group, index2).CurrentTrend.Enabled = true;

                            // The trend period is parsed as a 64-bit integer, and Convert.ToInt64
                            // throws on text that is not an integer.
                            long trendPeriod = Convert.ToInt64(ReadCapturedValue(
                                    lines, ref tempIndex,
                                    ResourceRead.ReadString("idx_trend"),
                                    ResourceRead.ReadString("data_rt")));
                            // The period is built as a number of seconds, using
                            // ONE_MINUTE_IN_SECONDS times the file value.
                            io.GetPoint(group, index2).CurrentTrend.Period = TimeSpan.FromSeconds(
                                Station.ONE_MINUTE_IN_SECONDS * trendPeriod);
                            // Every stack except Outstation reads the alignment as an offset from
                            // midnight through ConvertTicksToDateTime. This line has no presence
                            // check.
                            if (io.Stack != StackType.Outstation)
                            {
                                long trendOffsetFromMidnight = Convert.ToInt64(ReadCapturedValue(
                                lines, ref tempIndex,
                                ResourceRead.ReadString("idx_trendOffsetFromMidnight"),
                                ResourceRead.ReadString("data_rt")));
                                io.GetPoint(group, index2).CurrentTrend.Alignment =
                                ConvertTicksToDateTime(trendOffsetFromMidnight,
                                    AlignmentMode.OffsetFromMidnight);
                            }
                            // Micro points also read a trend event class, cast to
                            // TrendEventClassType without validation, and an optional default
                            // trend variation from the idx_defaultEventVariation line.
                            if (io.Stack == StackType.Micro)
                            {
                                io.GetPoint(group, index2).CurrentTrend.EventClass =
                                    (TrendEventClassType)Convert.ToInt32(
                                    ReadCapturedValue(
                                lines, ref tempIndex,
                                ResourceRead.ReadString("idx_trendEventClass"),
                                ResourceRead.ReadString("data_rt")));
                                if (IsEnabledSetting(lines[tempIndex],
                                    ResourceRead.ReadString("idx_defaultEventVariation")))
                                {
                                    io.GetPoint(group, index2).CurrentTrend.DefaultTrendVariation =
                                        Convert.ToInt32(
                                            ReadCapturedValue(
                                                lines, ref tempIndex,
                                                ResourceRead.ReadString(
                                                    "idx_defaultEventVariation"),
                                                ResourceRead.ReadString("data_rt")));
                                }
                            }
                        }
                        else
                        {
                            // Without a trend line, the trend is disabled. This also clears an
                            // Enabled flag set earlier from trend-to or trend frequency lines in
                            // the LevelChange case.
                            io.GetPoint(
                                group,
                                index2).CurrentTrend.Enabled = false;
                        }
                    }
                    else
                    {
                        // Points not found in the configuration are logged with their channel
                        // number and skipped rather than failing the load.
                        logger.Warn(ResourceRead.ReadString("exception_point_not_recognized") + count +
                            ResourceRead.ReadString("exception_point_not_recognized_backwards_slash_forwards_slash"));
                        // Skips forward until the setting for the next channel number is found.
                        // There is no end-of-array test, so the lines must contain that next
                        // channel, or indexing past the end throws IndexOutOfRangeException.
                        while (!IsPresentSetting(lines[tempIndex],
                            ResourceRead.ReadString("block_channel") + (count + 1)))
                        {
                            tempIndex += 1;
                        }
                    }
                    // Moves on to the next channel number. The inner loop continues only if the
                    // cursor now sits on that channel's line.
                    count += 1;
                }
            }
            // Returned after the outer loop ends, either on a line without the channel prefix or,
            // through the early break, on a matching channel line.
            return tempIndex;
        }
    }
}
