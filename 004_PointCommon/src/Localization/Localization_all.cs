/*
 * Backtracking steps that rewrite entries of a PinType array at fixed positions and pass the
 * result to TryMatchNext at index + 2, adding to a cost held in the ref parameter. Each rule tries
 * its candidate changes in a fixed order. The first candidate whose TryMatchNext call returns true
 * ends the method, leaving the array and cost as changed. A failed candidate has its writes and
 * cost undone before the next is tried, so a false return leaves pins and cost as they came in.
 */
using System.Collections.Generic;
using PointCommon;

namespace Lookups
{
    class PinSwapRuleOne : PinMatchStep
    {
        public PinSwapRuleOne() { }
        /// <summary>
        /// Reads pins[1] through pins[3], so the array needs at least four entries or an
        /// IndexOutOfRangeException is thrown. Swaps add no cost. Rewriting pins[3] adds 2 when it
        /// holds 1 or 2, and adds 1 when it holds 3.
        /// </summary>
        internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int index, ref int cost)
        {
            if (1 == (int)pins[1])
            {
                if (2 == (int)pins[2])
                {
                    //Swap Forward
                    pins[1] = (PinType)2;
                    pins[2] = (PinType)1;

                    if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                    //Swap Backward
                    pins[1] = (PinType)1;
                    pins[2] = (PinType)2;
                }
            }

            if (2 == (int)pins[2] && 1 == (int)pins[3])
            {
                //Swap Forward
                pins[2] = (PinType)3;
                pins[3] = (PinType)2;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                //Swap Backward
                pins[2] = (PinType)2;
                pins[3] = (PinType)1;
            }

            // At most one of these three branches runs, chosen by the incoming value of pins[3],
            // because each branch restores that value before the next check.
            if (1 == (int)pins[3])
            {
                //Actual Algo
                pins[3] = (PinType)3;
                cost += 2;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                cost -= 2;

                //Wrong Algo
                pins[3] = (PinType)1;
            }

            if (2 == (int)pins[3])
            {
                //Actual Algo
                pins[3] = (PinType)3;
                cost += 2;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                cost -= 2;

                //Wrong Algo
                pins[3] = (PinType)2;
            }

            if (3 == (int)pins[3])
            {
                //Actual Algo
                pins[3] = (PinType)2;
                cost += 1;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                cost -= 1;

                //Wrong Algo
                pins[3] = (PinType)3;
            }

            return false;
        }
    }

    class PinSwapRuleTwo : PinMatchStep
    {
        public PinSwapRuleTwo() { }
        /// <summary>
        /// Needs at least five entries. For example, pins[3]=2 and pins[4]=3 become 4 and 3 at no
        /// cost, while a pins[4] of 1 becomes 4 at a cost of 2.
        /// </summary>
        internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int index, ref int cost)
        {
            if (2 == (int)pins[3] && 3 == (int)pins[4])
            {
                //Swap Forward
                pins[3] = (PinType)4;
                pins[4] = (PinType)3;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                //Swap Backward
                pins[3] = (PinType)2;
                pins[4] = (PinType)3;
            }
            if (1 == (int)pins[4])
            {
                //Actual Algo
                pins[4] = (PinType)4;
                cost += 2;

                if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                cost -= 2;

                //Wrong Algo
                pins[4] = (PinType)1;
            }
            return false;
        }
    }
    class PinSwapRuleThree : PinMatchStep
    {
        public PinSwapRuleThree() { }
        internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int index, ref int cost)
        {
            if (1 == (int)pins[1])
            {
                if (2 == (int)pins[2])
                {
                    //Swap Forward
                    pins[1] = (PinType)2;
                    pins[2] = (PinType)1;
                    // Unlike the same swap in PinSwapRuleOne, this one charges 2, which is taken
                    // back if the rest of the match fails.
                    cost += 2;

                    if (TryMatchNext(pins, steps, index + 2, ref cost)) return true;

                    //Swap Backward
                    cost -= 2;
                    pins[1] = (PinType)1;
                    pins[2] = (PinType)2;
                }
            }

            return false;
        }
    }
}
