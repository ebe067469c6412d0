/*
 * Backtracking rewrite steps over a pin array. Each rule tests three positions of pins against
 * values read from embedded data; on a match it writes three positions, adds to swapCount and
 * passes the array on through TryMatchNext. If the later steps fail, it subtracts from swapCount
 * and writes three positions again before returning. Every index, value, increment and result
 * comes from EmbeddedDataReader.ReadInt32, so that data sets what each rule does.
 */
namespace Lookups {
    using Localization;
    using System.Collections.Generic;

    internal class PinSwapRuleA : PinMatchStep {
        public PinSwapRuleA() {
        }

        /// <summary>
        /// pins is changed in place and shared with the later steps in steps, and swapCount is
        /// passed by ref, so each accepted rewrite is visible to them and to the caller.
        /// </summary>
        internal override bool TryMatch(PointCommon.PinType[] pins, List<PinMatchStep> steps, int index, ref int swapCount) {
            // The outer test and both inner tests must hold before anything is written; otherwise
            // pins and swapCount are left as they were.
            if (EmbeddedDataReader.ReadInt32(1120) == (int)pins[EmbeddedDataReader.ReadInt32(1124)]) {
                if (EmbeddedDataReader.ReadInt32(1128) == (int)pins[EmbeddedDataReader.ReadInt32(1132)]
                    && EmbeddedDataReader.ReadInt32(1136) == (int)pins[EmbeddedDataReader.ReadInt32(1140)]) {
                    pins[EmbeddedDataReader.ReadInt32(1144)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1148);
                    pins[EmbeddedDataReader.ReadInt32(1152)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1156);
                    pins[EmbeddedDataReader.ReadInt32(1160)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1164);
                    swapCount += EmbeddedDataReader.ReadInt32(1168);

                    // Success in the remaining steps returns at once and keeps the writes above.
                    if (TryMatchNext(pins, steps, index + EmbeddedDataReader.ReadInt32(1172), ref swapCount)) {
                        return EmbeddedDataReader.ReadInt32(1176) != 0;
                    }

                    // These writes and the subtraction mirror the ones above at their own stored
                    // offsets, so a failed branch can hand pins and swapCount back for another
                    // alternative.
                    swapCount -= EmbeddedDataReader.ReadInt32(1180);
                    pins[EmbeddedDataReader.ReadInt32(1184)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1188);
                    pins[EmbeddedDataReader.ReadInt32(1192)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1196);
                    pins[EmbeddedDataReader.ReadInt32(1200)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1204);
                }
            }

            // Reached when a test fails or the later steps fail; a nonzero stored value reads as
            // true.
            return EmbeddedDataReader.ReadInt32(1208) != 0;
        }
    }

    internal class PinSwapRuleB : PinMatchStep {
        public PinSwapRuleB() {
        }

        /// <summary>
        /// Same test, write, recurse and undo sequence as PinSwapRuleA, using its own range of
        /// offsets.
        /// </summary>
        internal override bool TryMatch(PointCommon.PinType[] pins, List<PinMatchStep> steps, int index, ref int swapCount) {
            if (EmbeddedDataReader.ReadInt32(1212) == (int)pins[EmbeddedDataReader.ReadInt32(1216)]) {
                if (EmbeddedDataReader.ReadInt32(1220) == (int)pins[EmbeddedDataReader.ReadInt32(1224)]
                    && EmbeddedDataReader.ReadInt32(1228) == (int)pins[EmbeddedDataReader.ReadInt32(1232)]) {
                    pins[EmbeddedDataReader.ReadInt32(1236)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1240);
                    pins[EmbeddedDataReader.ReadInt32(1244)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1248);
                    pins[EmbeddedDataReader.ReadInt32(1252)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1256);
                    swapCount += EmbeddedDataReader.ReadInt32(1260);

                    if (TryMatchNext(pins, steps, index + EmbeddedDataReader.ReadInt32(1264), ref swapCount)) {
                        return EmbeddedDataReader.ReadInt32(1268) != 0;
                    }

                    swapCount -= EmbeddedDataReader.ReadInt32(1272);
                    pins[EmbeddedDataReader.ReadInt32(1276)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1280);
                    pins[EmbeddedDataReader.ReadInt32(1284)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1288);
                    pins[EmbeddedDataReader.ReadInt32(1292)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32(1296);
                }
            }

            return EmbeddedDataReader.ReadInt32(1300) != 0;
        }
    }
}
