/*
 * Builds, when constructed, a list of every channel-count combination that fits the pin budget and
 * can be given a pin layout, then answers lookups against that list. The constructor sets
 * IsPointGreen and then calls CalculateMaximumPinConfigurations. That method walks the channel
 * types recursively through one shared ChannelCount and, for each full combination, has
 * CalculateMaximumPinConfiguration place pins using the rules from PinChoices. Each accepted
 * combination becomes an IoConfig in ioConfigs. The two Find methods then scan that list in the
 * order it was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;

namespace PointCommon {
	public abstract class AllPossibleIoConfig {
		#region Private Member Variables
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Filled only by the constructor's enumeration; AllPossibleConfig returns this same list
		/// rather than a separate one.
		/// </summary>
		private List<IoConfig> ioConfigs;
		/// <summary>
		/// Must hold its value before enumeration starts, because PinChoices passes it to the
		/// Mainstream and SDI12Multidrop rules. Changing it later does not rebuild ioConfigs.
		/// </summary>
		public bool IsPointGreen;
		#endregion

		#region Public Properties
		public List<IoConfig> AllPossibleConfig { get { return ioConfigs; } }
		#endregion

		#region Constructor
		/// <summary>
		/// The whole enumeration, including calls to the abstract AllocateExtraGrounds, runs inside
		/// this base constructor, before any derived constructor body has executed.
		/// </summary>
		public AllPossibleIoConfig(ChannelCount maxChannels, bool isPointGreen) {
			IsPointGreen = isPointGreen;
			DateTime whenStarted = DateTime.Now;
			ioConfigs = new List<IoConfig>();
			ioConfigs.Clear();
			// The pin budget read here caps the summed channel count of each combination tested at
			// the deepest recursion level.
			int totalPins = Lookups.IntTable.ReadInt32(6419);
			ChannelCount current = new ChannelCount();
			// Recursion starts at type index 0. The returned count equals the number of entries
			// added to ioConfigs.
			int totalConfigurations = CalculateMaximumPinConfigurations(current, maxChannels, totalPins, 0, ioConfigs);
			TimeSpan elapsed = DateTime.Now - whenStarted;
			log.Debug("Number of Configurations: " + elapsed.TotalMilliseconds + " ms. Total configurations: " + totalConfigurations + ". Max Number of Channels: " + maxChannels.ToString());
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Depth-first enumeration over channel types, with pinType as the type index. For two
		/// types with maxima 1 and 2, it visits 2 × 3 = 6 combinations and counts only those that
		/// pass the pin budget and placement.
		/// </summary>
		private int CalculateMaximumPinConfigurations(ChannelCount channelCount, ChannelCount maxChannelCount, int totalPinCount, int pinType, List<IoConfig> configs) {
			int count = 0;
			// Every type except the last fixes its count and recurses. The last type is handled
			// inline, so each full combination is tested exactly once.
			if (pinType < channelCount.Length - 1) {
				for (int channelT = 0; channelT <= maxChannelCount.GetChannelCount((ChannelType) pinType); ++channelT) {
					// The shared ChannelCount is overwritten in place, so deeper levels see the
					// values chosen by every outer level.
					channelCount.SetChannelCount((ChannelType) pinType, channelT);
					count += CalculateMaximumPinConfigurations(channelCount, maxChannelCount, totalPinCount, pinType + 1, configs);
				}
			} else {
				for (int channelT = 0; channelT <= maxChannelCount.GetChannelCount((ChannelType) pinType); ++channelT) {
					channelCount.SetChannelCount((ChannelType) pinType, channelT);
					// Combinations whose total exceeds the pin budget are skipped without trying
					// any placement.
					if (channelCount.GetTotalChannelCount() <= totalPinCount) {
						// A fresh array for each combination, so a failed placement leaves nothing
						// behind for the next attempt. Every third slot, up to the read limit,
						// starts as Ground before any rule runs.
						PinType[] allocatedPins = new PinType[Lookups.IntTable.ReadInt32(5935)];
						for (int i = 0; i < Lookups.IntTable.ReadInt32(5951); i += 3) {
							allocatedPins[i] = PinType.Ground;
						}
						if (CalculateMaximumPinConfiguration(channelCount, allocatedPins)) {
							IoConfig ioConfig = new IoConfig(channelCount, allocatedPins);
							configs.Add(ioConfig);
							++count;
						}
					}
				}
			}
			return count;
		}

		private bool CalculateMaximumPinConfiguration(ChannelCount channelCount, PinType[] pinsAllocated) {
			List<Lookups.PinMatchStep> pinChoices = PinChoices(channelCount);
			if (pinChoices == null) {
				log.Error("Unable to determine pin choices for " + channelCount.ToString());
				return false;
			}
			// A combination with no channels yields no rules and counts as success without calling
			// AllocateExtraGrounds.
			if (pinChoices.Count == 0) {
				return true;
			}
			int currentAllocatedInputs = 0;
			// The first rule receives the full rule list and the next index, 1, so the remaining
			// rules are reached through this one call. The number of allocated inputs comes back
			// by reference.
			bool isSuccess = pinChoices[0].TryMatch(pinsAllocated, pinChoices, 1, ref currentAllocatedInputs);
			if (isSuccess) {
				// Extra grounds are added only after a successful match, using the input count
				// gathered during matching.
				AllocateExtraGrounds(pinsAllocated, currentAllocatedInputs);
			}
			return isSuccess;
		}

		/// <summary>
		/// Builds one rule per channel, or per group of serial channels, in a fixed order of types.
		/// For example, 5 Mainstream channels give rules at i = 0 and 4, which makes two rules.
		/// </summary>
		List<Lookups.PinMatchStep> PinChoices(ChannelCount channelCount) {
			List<Lookups.PinMatchStep> pinChoices = new List<Lookups.PinMatchStep>();

			if (channelCount.GetChannelCount(ChannelType.Digital) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Digital); ++i) {
					pinChoices.Add(new Lookups.FirstPinPatternRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Delay) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Delay); ++i) {
					pinChoices.Add(new Lookups.SecondPinPatternRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Pulse) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Pulse); ++i) {
					pinChoices.Add(new Lookups.ThirdPinPatternRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Analog) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Analog); ++i) {
					pinChoices.Add(new Lookups.GreenPinAllocator());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Counter) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Counter); ++i) {
					pinChoices.Add(new Lookups.PinSwapRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Frequency) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Frequency); ++i) {
					pinChoices.Add(new Lookups.PinSwapRuleB());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Status) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Status); ++i) {
					pinChoices.Add(new Lookups.PinSwapRuleA());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Alarm) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Alarm); ++i) {
					pinChoices.Add(new Lookups.PinSwapRuleThree());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.ModbusRS232) > 0) {
				// Serial types add one rule per pair of channels, rounding up: 3 channels give 2
				// rules. PeldevexCT steps by 3 and Mainstream by 4.
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.ModbusRS232); i += 2) {
					pinChoices.Add(new Lookups.SinglePinRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.ModbusRS485Full) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.ModbusRS485Full); i += 2) {
					pinChoices.Add(new Lookups.DualSwapPinRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.ModbusRS485Half) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.ModbusRS485Half); i += 2) {
					pinChoices.Add(new Lookups.PinSwapRuleTwo());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.SDI12) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.SDI12); i += 2) {
					pinChoices.Add(new Lookups.SwapPinPairsRule());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.DorsaNix) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.DorsaNix); i += 2) {
					pinChoices.Add(new Lookups.PinSwapRuleOne());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.PeldevexCT) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.PeldevexCT); i += 3) {
					pinChoices.Add(new Lookups.PinSwapMatcher());
				}
			}
			if (channelCount.GetChannelCount(ChannelType.Mainstream) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.Mainstream); i += 4) {
					pinChoices.Add(new Lookups.IndexedPinChainRule(IsPointGreen));
				}
			}
			if (channelCount.GetChannelCount(ChannelType.SDI12Multidrop) > 0) {
				for (int i = 0; i < channelCount.GetChannelCount(ChannelType.SDI12Multidrop); i += 2) {
					pinChoices.Add(new Lookups.AltIndexedPinChainRule(IsPointGreen));
				}
			}
			return pinChoices;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Linear scan that returns the first configuration, in enumeration order, whose pin set
		/// matches. It returns null when none matches.
		/// </summary>
		public IoConfig FindMatchingPins(PinType[] pinUse) {
			int i = 0;
			while ((i < ioConfigs.Count) && (!ioConfigs[i].IsMatchingPinSet(pinUse))) {
				++i;
			}
			return (i < ioConfigs.Count) ? ioConfigs[i] : null;
		}

		/// <summary>
		/// Same scan as FindMatchingPins, but it also requires exactly one channel of the given
		/// serial type.
		/// </summary>
		public IoConfig FindMatchingPinsWithSerial(PinType[] pinUse, ChannelType ct) {
			int i = 0;

			switch (ct) {
				case ChannelType.ModbusRS232:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].ModbusRS232Count != 1))) {
					++i;
				}
				break;
			case ChannelType.ModbusRS485Full:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].ModbusRS485FullCount != 1))) {
					++i;
				}
				break;
			case ChannelType.ModbusRS485Half:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].ModbusRS485HalfCount != 1))) {
					++i;
				}
				break;
			case ChannelType.SDI12:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].SDI12Count != 1))) {
					++i;
				}
				break;
			case ChannelType.DorsaNix:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].DorsaNixCount != 1))) {
					++i;
				}
				break;
			case ChannelType.PeldevexCT:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].PeldevexCTCount != 1))) {
					++i;
				}
				break;
			case ChannelType.Mainstream:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].MainstreamCount != 1))) {
					++i;
				}
				break;
			case ChannelType.SDI12Multidrop:
				while ((i < ioConfigs.Count) && ((!ioConfigs[i].IsMatchingPinSet(pinUse)) || (ioConfigs[i].SDI12MultidropCount != 1))) {
					++i;
				}
				break;
			}
			// If ct is not one of the listed cases, no loop runs and i stays 0. The first stored
			// configuration is then returned, or null when the list is empty.
			return (i < ioConfigs.Count) ? ioConfigs[i] : null;
		}
		#endregion

		/// <summary>
		/// Called once for each successful placement, with the input count from matching, so that
		/// derived classes can mark further Ground pins in the same array.
		/// </summary>
		protected abstract void AllocateExtraGrounds(PinType[] pinAllocation, int groundCount);
	}
}
