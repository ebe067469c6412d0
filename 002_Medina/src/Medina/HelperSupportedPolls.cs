/*
 * Decides, from the concrete RTU class and its short firmware version, whether a poll type is
 * supported and whether analog inputs need several reads. Every check uses the same rule: Green 3G
 * and Orange IoT units always qualify, while Orange 3G and Blue 3G units qualify only with
 * firmware above 311.
 */
using Medina;

namespace Medina
{
	public static class HelperSupportedPolls
	{
		public enum PollType
		{
			OpGetOperationalState = 0,
			OpFileExists = 1,
			// Names the program asks by
			OperationalState = OpGetOperationalState,
			HardForced = OpFileExists
		}

		public static bool IsPollSupported(this Rtu connectedRtu, PollType poll)
		{
			switch (poll)
			{
				case PollType.OpGetOperationalState:
					{
						// Example: an Orange 3G unit reporting 311 gets false, and one reporting
						// 312 gets true. Any other RTU class gets false.
						if (connectedRtu is PointGreen3gRtu || connectedRtu is PointOrangeIoTRtu || ((connectedRtu is PointOrange3gRtu || connectedRtu is PointBlue3gRtu) && connectedRtu.FirmwareVersionShort > 311))
						{
							return true;
						}
						return false;
					}
				case PollType.OpFileExists:
					{
						if (connectedRtu is PointGreen3gRtu || connectedRtu is PointOrangeIoTRtu || ((connectedRtu is PointOrange3gRtu || connectedRtu is PointBlue3gRtu) && connectedRtu.FirmwareVersionShort > 311))
						{
							return true;
						}
						return false;
					}
			}
			// Poll values other than the two listed cases fall through to false.
			return false;
		}

		public static bool RtuRequiresMultipleAiReads(Rtu connectedRtu)
		{
			if (connectedRtu is PointGreen3gRtu)
			{
				return true;
			}
			if (connectedRtu is PointOrangeIoTRtu || ((connectedRtu is PointOrange3gRtu || connectedRtu is PointBlue3gRtu) && connectedRtu.FirmwareVersionShort > 311))
			{
				return true;
			}
			return false;
		}
	}
}
