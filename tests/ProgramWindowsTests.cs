using System.Linq;
using PointCommon;
using Solmevex;
using Xunit;

namespace Tests
{
    // Parts of the program's windows that run without WPF.
    public class ProgramWindowsTests
    {
        // GPRS routes window: its operator list comes from the shipped MCC/MNC resource. The window
        // selects NetworkOperators[0] first and later finds the stored operator by MCC+MNC, and every
        // window opening reads the list again.
        [Fact]
        public void NetworkOperatorListIsReadOnceEachTimeWithDistinctCodes()
        {
            NetworkOperatorProvider.PopulateNetworkProviders();
            int count = NetworkOperatorProvider.NetworkOperators.Count;
            NetworkOperatorProvider.PopulateNetworkProviders();

            Assert.True(count > 0);
            Assert.Equal(count, NetworkOperatorProvider.NetworkOperators.Count);
            Assert.Equal(count, NetworkOperatorProvider.NetworkOperators.Select(o => o.MCC + o.MNC).Distinct().Count());
            Assert.All(NetworkOperatorProvider.NetworkOperators, o => Assert.False(string.IsNullOrEmpty(o.Name)));
        }

        // Battery life calculator: a known variant gets its capacity, derated by the battery
        // efficiency with integer truncation; the Quectel modem and unknown variants get none.
        [Fact]
        public void BatteryConstantsFollowVariantAndModem()
        {
            BattCalcsConstants blue = new BattCalcsConstants("Solmevex+Blue", ModemType.ThreeG);
            Assert.Equal(26696, blue.EffectiveInternal);
            Assert.Equal(80088, blue.EffectiveInternalPlusFour);

            Assert.Equal(0, new BattCalcsConstants("Solmevex+Blue", ModemType.Quectelm95).EffectiveInternal);
            Assert.Equal(0, new BattCalcsConstants("Solmevex+Green", ModemType.ThreeG).EffectiveInternal);
            Assert.Equal(94, new BattCalcsConstants("Solmevex+Green", ModemType.ThreeG).BatteryEfficiency);
        }
    }
}
