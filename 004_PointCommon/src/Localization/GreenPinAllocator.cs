/*
 * Acts as one step in a chain of PinMatchStep objects. TryMatch compares four entries of the pin
 * allocation with expected values, and when all agree it writes four entries, raises matchCount
 * and passes control to TryMatchNext for a later step. If the later steps fail, it lowers
 * matchCount and writes four entries again before returning. Every index, expected value, amount
 * and result comes from EmbeddedDataReader at a fixed offset.
 */
namespace Lookups {
	using Localization;
	internal class GreenPinAllocator : PinMatchStep {
		public GreenPinAllocator () {
		}
		internal override bool TryMatch (PointCommon.PinType[] pinAllocation, System.Collections.Generic.List<PinMatchStep> steps, int stepIndex, ref int matchCount) {
			if (EmbeddedDataReader.ReadInt32 (480) == (int)pinAllocation [EmbeddedDataReader.ReadInt32 (484)]) {
				// All three further checks must hold; evaluation stops at the first mismatch, and
				// an index read from the data that falls outside the array throws.
				if (EmbeddedDataReader.ReadInt32 (488) == (int)pinAllocation [EmbeddedDataReader.ReadInt32 (492)] && EmbeddedDataReader.ReadInt32 (496) == (int)pinAllocation [EmbeddedDataReader.ReadInt32 (500)] && EmbeddedDataReader.ReadInt32 (504) == (int)pinAllocation [EmbeddedDataReader.ReadInt32 (508)]) {
					pinAllocation [EmbeddedDataReader.ReadInt32 (512)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (516);
					pinAllocation [EmbeddedDataReader.ReadInt32 (520)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (524);
					pinAllocation [EmbeddedDataReader.ReadInt32 (528)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (532);
					pinAllocation [EmbeddedDataReader.ReadInt32 (536)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (540);
					matchCount += EmbeddedDataReader.ReadInt32 (544);
					// Later steps see the writes above because they receive the same array.
					if (TryMatchNext (pinAllocation, steps, stepIndex + EmbeddedDataReader.ReadInt32 (548), ref matchCount)) {
						return EmbeddedDataReader.ReadInt32 (552) != 0;
					}
					matchCount -= EmbeddedDataReader.ReadInt32 (556);
					pinAllocation [EmbeddedDataReader.ReadInt32 (560)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (564);
					pinAllocation [EmbeddedDataReader.ReadInt32 (568)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (572);
					pinAllocation [EmbeddedDataReader.ReadInt32 (576)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (580);
					pinAllocation [EmbeddedDataReader.ReadInt32 (584)] = (PointCommon.PinType)EmbeddedDataReader.ReadInt32 (588);
				}
			}
			// Reached when any check fails or when the later steps did not succeed.
			return EmbeddedDataReader.ReadInt32 (592) != 0;
		}
	}
}
