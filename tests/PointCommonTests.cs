using System;
using Medina;
using Point = PointCommon.Point;
using LocalizableDescriptionAttribute = PointCommon.LocalizableDescriptionAttribute;
using PointCommon;
using Xunit;

namespace Tests
{
    // Parts of PointCommon that run without the hidden embedded data and without WPF.
    public class PointCommonTests
    {
        private static AnalogueInputPoint NewAnaloguePoint(string name)
        {
            return new AnalogueInputPoint(30, 1, 1, 1, EventClassType.One, name, "", "",
                Point.PointNature.External, new PointScalingLinear(true, 0, 4095, 0.0, 10.0, "V"));
        }

        [Fact]
        public void AnalogueScalingSpreadsFactorsOverTheChannelsRawRange()
        {
            AnalogueScaling scaling = new AnalogueScaling(0, 0, "", 1, 0);

            scaling.SetMultiplierAndOffset(65535, 0, ChannelType.AnalogueInput16Channel);

            Assert.Equal(-32768, scaling.RawMin);
            Assert.Equal(32767, scaling.RawMax);
            Assert.Equal(1f, scaling.Multiplier);
            Assert.Equal(0f, scaling.ConvertRawToScaled(-32768));
            Assert.Equal(65535f, scaling.ConvertRawToScaled(32767));
        }

        [Fact]
        public void AnalogueScalingIgnoresOtherChannelTypes()
        {
            AnalogueScaling scaling = new AnalogueScaling(0, 100, "", 2, 5);

            scaling.SetMultiplierAndOffset(65535, 0, ChannelType.DigitalInput);

            Assert.Equal(0, scaling.RawMin);
            Assert.Equal(100, scaling.RawMax);
            Assert.Equal(205f, scaling.ConvertRawToScaled(100));
        }

        [Fact]
        public void VoltagePointTakesTheRawRangeOfItsChannelType()
        {
            AnalogueInputPoint point = NewAnaloguePoint(PhysicalPoints.Scaling.Vdc);

            Assert.True(point.Scaled);
            Assert.Equal(10000, point.ValueChangeScaling.RawMax);
        }

        [Theory]
        [InlineData(ChannelType.AnalogueVoltagedB, -20000, 20000)]
        [InlineData(ChannelType.AnalogueVoltageDc, -10000, 10000)]
        [InlineData(ChannelType.AnalogueVoltageAc, 0, 32767)]
        public void VoltageChannelTypeSetsRawRangeWithUnitMultiplier(ChannelType type, int rawMin, int rawMax)
        {
            AnalogueInputPoint point = NewAnaloguePoint(PhysicalPoints.Scaling.Vdc);

            point.CorrespondingIoChanneltype = type;

            Assert.Equal(rawMin, point.ValueChangeScaling.RawMin);
            Assert.Equal(rawMax, point.ValueChangeScaling.RawMax);
            Assert.Equal(1f, point.ValueChangeScaling.Multiplier);
        }

        [Fact]
        public void PointScalingFactorsFollowMultiplierAndOffset()
        {
            AnalogueInputPoint point = NewAnaloguePoint(PhysicalPoints.Scaling.Vdc);

            point.SetScalingFactorsFromMultiplierAndOffset(0.001f, 0, ChannelType.AnalogueVoltageDc);

            Assert.Equal(10f, point.UpperScalingFactor, 3);
            Assert.Equal(-10f, point.LowerScalingFactor, 3);
        }

        [Fact]
        public void CopiedPointIsEditedApartFromItsOriginal()
        {
            AnalogueInputPoint point = NewAnaloguePoint(PhysicalPoints.Scaling.Vdc);
            string units = point.ValueChangeUnits;
            point.Scaled = false;
            point.ForceFloat = true;
            point.ValueChangeNoOffset = "2.5";

            AnalogueInputPoint copy = new AnalogueInputPoint(point);
            Assert.Equal(point.ValueChangeNoOffset, copy.ValueChangeNoOffset);
            copy.ValueChangeUnits = units + "x";

            point.Scaled = true;
            Assert.Equal(units, point.ValueChangeUnits);
        }

        [Theory]
        [InlineData(Point.PointNature.External, "Flow Perspective", "0", "0.00288")]
        [InlineData(Point.PointNature.Internal, "512 +5V 1", "4.0", "6.0")]
        [InlineData(Point.PointNature.Internal, "SPARE", "", "")]
        public void WitsRangeDefaultsFollowThePointName(Point.PointNature nature, string name, string lower, string upper)
        {
            AnalogueInputPoint point = new AnalogueInputPoint(30, 1, 1, 1, EventClassType.One, name, "", "",
                nature, new PointScalingLinear(true, 0, 4095, 0.0, 10.0, "V"));

            Assert.Equal(Tuple.Create(lower, upper), PointConfiguration.OverrangeUnderrangeDefaultsWits(point));
        }

        [Fact]
        public void EventFormatsAreThoseOfTheMatchingEventGroup()
        {
            var analogueEvents = GroupAndVariation.GetMatchingEventGroupsAndVariations(30);

            Assert.Equal(8, analogueEvents.Count);
            Assert.All(analogueEvents, gv => Assert.Equal(32, gv.Group));
            Assert.Empty(GroupAndVariation.GetMatchingEventGroupsAndVariations(31));
        }

        [Fact]
        public void PinNumbersAndIndexesMapBothWays()
        {
            for (int index = IoConfig.MinPinIndex; index <= IoConfig.MaxPinIndex; index++)
            {
                Assert.Equal(index, IoConfig.GetPinIndex(IoConfig.GetPinNumber(index)));
            }
            Assert.Equal(4, IoConfig.GetPinNumber(IoConfig.Pin4));
            Assert.Equal(0, IoConfig.GetPinNumber(IoConfig.NumberOfPins));
        }

        [Fact]
        public void ProposedLayoutMatchesOnlyEqualChannelCounts()
        {
            ChannelCount required = new ChannelCount();
            required.DiCount = 2;
            PinType[] pins = new PinType[IoConfig.NumberOfPins];
            IoConfig config = new IoConfig(required, pins);

            Assert.True(config.IsProposedIoConfigMatch(required));
            Assert.True(config.IsMatchingPinSet(pins));
            required.CiCount = 1;
            Assert.False(config.IsProposedIoConfigMatch(required));
            pins[IoConfig.Pin11] = PinType.CounterInput;
            Assert.False(config.IsMatchingPinSet(pins));
        }

        [Fact]
        public void DialInOnAStateResetsItsContactToTheDefault()
        {
            BinaryInputPoint point = new BinaryInputPoint(1, 1, 1, 2, EventClassType.One, "DI1", "", "",
                Point.PointNature.External);
            point.OnCausesContact = true;

            point.OnCausesDynamicDialin = true;

            Assert.False(point.OnCausesContact);
        }

        [Fact]
        public void ContactOnALevelClearsItsDialIn()
        {
            LevelChangeEvent levels = NewAnaloguePoint(PhysicalPoints.Scaling.Vdc).LevelChange;
            levels.HiCausesDynamicDialin = true;

            levels.HiCausesContact = true;

            Assert.False(levels.HiCausesDynamicDialin);
        }

        [Fact]
        public void ForcedFloatRawValueReadsBackAsEntered()
        {
            AnalogueScaling scaling = new AnalogueScaling(0, 100, "", 2, 5);

            scaling.SetValue("2", false, true);

            Assert.Equal(2f.ToString("F2"), scaling.GetValue(false, true));
            Assert.Equal(9f.ToString("F2"), scaling.GetValue(true, true));
            scaling.SetValue("19", true, true);
            Assert.Equal(7f.ToString("F2"), scaling.GetValue(false, true));
        }

        [Fact]
        public void CounterRejectsEventModesOtherThanStaticOrTimeOfOccurrence()
        {
            CounterInputPoint point = new CounterInputPoint(20, 1, 1, 5, EventClassType.One, "CI1", "", "",
                Point.PointNature.External);

            point.EventMode = PointEventModeType.SAME_AS_STATIC;
            Assert.Equal(PointEventModeType.SAME_AS_STATIC, point.EventMode);
            Assert.Throws<ArgumentException>(() => point.EventMode = PointEventModeType.LevelChange);
            Assert.Equal(PointEventModeType.SAME_AS_STATIC, point.EventMode);
        }

        [Fact]
        public void EnumDescriptionsComeFromTheStringTable()
        {
            LocalizableDescriptionAttribute attribute = (LocalizableDescriptionAttribute)typeof(ChannelType)
                .GetField(nameof(ChannelType.DigitalInput))
                .GetCustomAttributes(typeof(LocalizableDescriptionAttribute), false)[0];

            Assert.Equal("Digital input", attribute.Description);
        }
    }
}
