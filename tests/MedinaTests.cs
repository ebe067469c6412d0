using System;
using System.IO;
using System.Linq;
using Medina;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The parts of the Medina protocol library that run without the hidden data: the data link
    /// framing of LowLevel, the list it works on, the point array of an RTU, the configuration
    /// reply's hardware mapping, and the linear scaling the monitor shows analogue values through.
    /// Every message class reads hidden constants when it is built, so none is tested here.
    /// </summary>
    public class MedinaTests
    {
        private static DoubleLinkedListArray<BufferEntry> Received(byte[] frame, DateTime start, int gapMilliseconds)
        {
            DoubleLinkedListArray<BufferEntry> entries = new DoubleLinkedListArray<BufferEntry>();
            for (int i = 0; i < frame.Length; i++)
            {
                entries.Add(new BufferEntry(frame[i], start.AddMilliseconds(i * gapMilliseconds)));
            }
            return entries;
        }

        [Fact]
        public void EncodedFrameDecodesBackToTheSameBytes()
        {
            byte[] data = { 0x30, 0x05, 0x41, 0x10, 0x3A, 0xFF };
            LowLevel lowLevel = new LowLevel();

            DecodeReturnValue result = lowLevel.DecodeData(Received(LowLevel.EncodeData(data), DateTime.Now, 1));

            Assert.Equal(DecodeReturnValue.SOD, result);
            Assert.Equal(data, lowLevel.LastDecodedDataBuffer.ToArray().Select(e => e.data).ToArray());
        }

        [Fact]
        public void FrameIsMarkedEscapedAndChecksummed()
        {
            byte[] frame = LowLevel.EncodeData(new byte[] { 0x41, 0x05 });

            Assert.Equal(LowLevel.SOH, frame[0]);
            Assert.Equal(LowLevel.ETX, frame[frame.Length - 1]);
            // A control byte goes out as DLE and the byte plus 0x20; a letter goes out as it is.
            Assert.Equal(new byte[] { 0x41, LowLevel.DLE, 0x25 }, frame.Skip(1).Take(3).ToArray());
            byte checksum = LowLevel.CalculateChecksum(new byte[] { 0x41, 0x05 }, 0, 1);
            byte[] sentChecksum = frame.Skip(4).Take(frame.Length - 5).ToArray();
            Assert.Equal(checksum, sentChecksum.Length == 2 ? (byte)(sentChecksum[1] - LowLevel.DLE_OFFSET) : sentChecksum[0]);
        }

        [Fact]
        public void FrameWithBadChecksumIsReportedAndNotTakenAsData()
        {
            byte[] frame = LowLevel.EncodeData(new byte[] { 0x41, 0x42 });
            // The checksum sits just before ETX; change it without making it an escape.
            frame[frame.Length - 2] ^= 0x80;
            LowLevel lowLevel = new LowLevel();

            DecodeReturnValue result = lowLevel.DecodeData(Received(frame, DateTime.Now, 1));

            Assert.Equal(DecodeReturnValue.BadData, result);
            Assert.StartsWith("Checksum mismatch", lowLevel.LastErrorMessage);
        }

        [Fact]
        public void ChecksumIsTheStandardCrc8()
        {
            Assert.Equal(0xF4, LowLevel.CalculateChecksum(System.Text.Encoding.ASCII.GetBytes("123456789"), 0, 8));
        }

        [Theory]
        [InlineData(new byte[] { LowLevel.ETX }, 1)]
        [InlineData(new byte[] { LowLevel.SOH, 0x41 }, 2000)]
        public void OneByteFrameIsReportedEmpty(byte[] bytes, int gapMilliseconds)
        {
            LowLevel lowLevel = new LowLevel();

            Assert.Equal(DecodeReturnValue.SOD, lowLevel.DecodeData(Received(bytes, DateTime.Now, gapMilliseconds)));
            Assert.Equal("Invalid data: null", lowLevel.LastErrorMessage);
        }

        [Fact]
        public void TrendExportHeaderNamesEveryColumnOfARow()
        {
            Trend trend = new Trend(new PulseCounterPoint(0, true, "C0", "", "", 0, PointNature.External), TrendStatisticType.CurrentValue, 60);
            trend.AddTrendDataCounter(new[] { new TrendDataEntry<uint>(new DateTime(2024, 1, 1), 7) });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

            new TrendExport().Export(file, new TrendLists(new[] { trend }), "S1", false, 0);
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(lines[1].Split(',').Length, lines[0].Split(',').Length);
        }

        [Theory]
        [InlineData(AnaloguePointWidth.SignedThirteen, 5)]
        [InlineData(AnaloguePointWidth.SignedThirteen, -5000)]
        [InlineData(AnaloguePointWidth.SignedFourteen, 100)]
        [InlineData(AnaloguePointWidth.SignedFourteen, -10)]
        public void WireBytesReadBackAsTheValue(AnaloguePointWidth width, int number)
        {
            AnalogueValue value = new AnalogueValue(width) { ValueI32 = number };
            bool underRange = value.UnderRange;
            AnalogueValue read = new AnalogueValue(width) { ValueByte = value.ValueByte };

            Assert.Equal(number, read.ValueI64);
            Assert.False(read.OverRange);
            Assert.Equal(underRange, read.UnderRange);
        }

        [Fact]
        public void NumberSearchLooksOnlyAtFilledSlots()
        {
            PointArray<DigitalPoint> points = new PointArray<DigitalPoint>(3);
            DigitalPoint point = new DigitalPoint(5, true, "DI5", "", "", 0, null, PointNature.Internal, PointDirection.Read);
            points[0] = point;

            Assert.Same(point, points.Number(5));
            Assert.Null(points.Number(6));
        }

        [Fact]
        public void ListKeepsOrderAndBackLinksThroughInsertAndRemove()
        {
            DoubleLinkedListArray<int> list = new DoubleLinkedListArray<int>();
            list.Add(1);
            list.Add(3);
            list.Insert(0, 0);
            list.Insert(2, 2);
            list.Add(4);
            list.Remove(4);
            list.Remove(0);

            Assert.Equal(new[] { 1, 2, 3 }, list.ToArray());
            Assert.Equal(new[] { 3, 2, 1 }, list.TailToHead.ToArray());
        }

        [Fact]
        public void ConfigurationReplyMapsPointHardwareAndVersion()
        {
            RtuConfigInfo orange = new RtuConfigInfo((byte)HardwareType.PointOrange, 6, 0x1234, 0x1121, null);
            RtuConfigInfo unknown = new RtuConfigInfo(0xFE, 6, 0x1234, 0x1121, null);

            // The byte of a Point unit gives the type ResolveHardwareVariant builds its Rtu from.
            Assert.Equal(HardwareType.Orange3g, orange.HardwareTypeAsEnum);
            Assert.Equal(HardwareType.UNKNOWN, unknown.HardwareTypeAsEnum);
            Assert.Equal(0xFE, unknown.HardwareTypeAsValue);
            Assert.Equal("123.4", orange.SoftwareVersionAsString);
            Assert.Equal("1121", orange.ConfigNumberAsString.Substring(0, 4));
        }

        [Fact]
        public void LinearScalingShowsEngineeringValueWithUnits()
        {
            PointScalingLinear scaling = new PointScalingLinear(true, 0, 1000, 0, 10, "V");

            Assert.Equal("5 V", scaling.GetScaledValueString(500L));
            Assert.Equal(500, scaling.GetRawValue(5.0));
            Assert.Equal(0, scaling.LowerRawScaling);
            Assert.Equal(1000, scaling.UpperRawScaling);
        }
    }
}
