using System.Collections.Generic;
using PointCommon;

namespace Lookups
{
    // The pin-matching steps for the serial channel types below are named by
    // AllPossibleIoConfig.PinChoices but their pin patterns are not in the repository (their
    // siblings read theirs from the hidden embedded data). Each one claims no pins and hands on to
    // the next step of the chain, so a layout is still searched for the other channel types.

    /// <summary>A step whose pin pattern is not in the repository: it hands on to the next step.</summary>
    internal abstract class UnknownPinRule : PinMatchStep
    {
        internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int stepIndex, ref int assigned)
        {
            return TryMatchNext(pins, steps, stepIndex + 1, ref assigned);
        }
    }

    /// <summary>Step for a ModbusRS232 channel pair.</summary>
    internal class SinglePinRule : UnknownPinRule
    {
    }

    /// <summary>Step for a ModbusRS485Full channel pair.</summary>
    internal class DualSwapPinRule : UnknownPinRule
    {
    }

    /// <summary>Step for an SDI-12 channel pair.</summary>
    internal class SwapPinPairsRule : UnknownPinRule
    {
    }

    /// <summary>Step for a group of four Mainstream channels.</summary>
    internal class IndexedPinChainRule : UnknownPinRule
    {
        public IndexedPinChainRule(bool isPointGreen)
        {
        }
    }

    /// <summary>Step for an SDI-12 multidrop channel pair.</summary>
    internal class AltIndexedPinChainRule : UnknownPinRule
    {
        public AltIndexedPinChainRule(bool isPointGreen)
        {
        }
    }
}
