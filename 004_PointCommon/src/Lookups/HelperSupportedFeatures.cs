/*
 * Holds three backtracking steps for a pin-matching chain and a static helper that decides which
 * features a connected controller supports and whether a point configuration suits it. Each pin
 * rule compares table-read values against entries of the shared pins array. On a match it writes
 * three pins, adds to the shared assigned counter and hands control to the next step through
 * TryMatchNext. If that hand-off fails, it adjusts the counter and pins again before returning.
 * ConfigValidForConnectedRtu calls IsFeatureSupported for each check in turn, and every failing
 * check overwrites the tooltip, so the last failure decides the message.
 */
using System.Collections.Generic;
using Localization;
using Lookups;
using PointCommon;

namespace Lookups
{
	internal class FirstPinPatternRule : PinMatchStep
	{
		public FirstPinPatternRule()
		{
		}

		/// <summary>
		/// Every index, expected value, increment and return flag here comes from
		/// EmbeddedDataReader, so the step only has meaning together with that data. The pins array
		/// and assigned are shared with the other steps in the list and are changed in place.
		/// </summary>
		internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int stepIndex, ref int assigned)
		{
			if (EmbeddedDataReader.ReadInt32(204) == (int)pins[EmbeddedDataReader.ReadInt32(208)])
			{
				if (EmbeddedDataReader.ReadInt32(212) == (int)pins[EmbeddedDataReader.ReadInt32(216)] && EmbeddedDataReader.ReadInt32(220) == (int)pins[EmbeddedDataReader.ReadInt32(224)])
				{
					pins[EmbeddedDataReader.ReadInt32(228)] = (PinType)EmbeddedDataReader.ReadInt32(232);
					pins[EmbeddedDataReader.ReadInt32(236)] = (PinType)EmbeddedDataReader.ReadInt32(240);
					pins[EmbeddedDataReader.ReadInt32(244)] = (PinType)EmbeddedDataReader.ReadInt32(248);
					assigned += EmbeddedDataReader.ReadInt32(252);
					// Control passes to a later step in the same list, offset from stepIndex by a
					// table value, and this step's result follows from that call. If the call
					// fails, execution falls through to the lines that subtract from assigned and
					// rewrite pins.
					if (TryMatchNext(pins, steps, stepIndex + EmbeddedDataReader.ReadInt32(256), ref assigned))
					{
						return EmbeddedDataReader.ReadInt32(260) != 0;
					}
					// Runs only after the later steps reported failure, so the pins array and
					// counter change again before the shared final return.
					assigned -= EmbeddedDataReader.ReadInt32(264);
					pins[EmbeddedDataReader.ReadInt32(268)] = (PinType)EmbeddedDataReader.ReadInt32(272);
					pins[EmbeddedDataReader.ReadInt32(276)] = (PinType)EmbeddedDataReader.ReadInt32(280);
					pins[EmbeddedDataReader.ReadInt32(284)] = (PinType)EmbeddedDataReader.ReadInt32(288);
				}
			}
			return EmbeddedDataReader.ReadInt32(292) != 0;
		}
	}

	internal class SecondPinPatternRule : PinMatchStep
	{
		public SecondPinPatternRule()
		{
		}

		/// <summary>
		/// Uses the same match, write, hand-off and rewrite sequence as the rule above, with its
		/// own table offsets. Here the two-condition test comes first and the single test second.
		/// </summary>
		internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int stepIndex, ref int assigned)
		{
			if (EmbeddedDataReader.ReadInt32(296) == (int)pins[EmbeddedDataReader.ReadInt32(300)] && EmbeddedDataReader.ReadInt32(304) == (int)pins[EmbeddedDataReader.ReadInt32(308)])
			{
				if (EmbeddedDataReader.ReadInt32(312) == (int)pins[EmbeddedDataReader.ReadInt32(316)])
				{
					pins[EmbeddedDataReader.ReadInt32(320)] = (PinType)EmbeddedDataReader.ReadInt32(324);
					pins[EmbeddedDataReader.ReadInt32(328)] = (PinType)EmbeddedDataReader.ReadInt32(332);
					pins[EmbeddedDataReader.ReadInt32(336)] = (PinType)EmbeddedDataReader.ReadInt32(340);
					assigned += EmbeddedDataReader.ReadInt32(344);
					if (TryMatchNext(pins, steps, stepIndex + EmbeddedDataReader.ReadInt32(348), ref assigned))
					{
						return EmbeddedDataReader.ReadInt32(352) != 0;
					}
					assigned -= EmbeddedDataReader.ReadInt32(356);
					pins[EmbeddedDataReader.ReadInt32(360)] = (PinType)EmbeddedDataReader.ReadInt32(364);
					pins[EmbeddedDataReader.ReadInt32(368)] = (PinType)EmbeddedDataReader.ReadInt32(372);
					pins[EmbeddedDataReader.ReadInt32(376)] = (PinType)EmbeddedDataReader.ReadInt32(380);
				}
			}
			return EmbeddedDataReader.ReadInt32(384) != 0;
		}
	}

	internal class ThirdPinPatternRule : PinMatchStep
	{
		public ThirdPinPatternRule()
		{
		}

		/// <summary>
		/// Same sequence as the first rule, reading a later block of table offsets.
		/// </summary>
		internal override bool TryMatch(PinType[] pins, List<PinMatchStep> steps, int stepIndex, ref int assigned)
		{
			if (EmbeddedDataReader.ReadInt32(388) == (int)pins[EmbeddedDataReader.ReadInt32(392)])
			{
				if (EmbeddedDataReader.ReadInt32(396) == (int)pins[EmbeddedDataReader.ReadInt32(400)] && EmbeddedDataReader.ReadInt32(404) == (int)pins[EmbeddedDataReader.ReadInt32(408)])
				{
					pins[EmbeddedDataReader.ReadInt32(412)] = (PinType)EmbeddedDataReader.ReadInt32(416);
					pins[EmbeddedDataReader.ReadInt32(420)] = (PinType)EmbeddedDataReader.ReadInt32(424);
					pins[EmbeddedDataReader.ReadInt32(428)] = (PinType)EmbeddedDataReader.ReadInt32(432);
					assigned += EmbeddedDataReader.ReadInt32(436);
					if (TryMatchNext(pins, steps, stepIndex + EmbeddedDataReader.ReadInt32(440), ref assigned))
					{
						return EmbeddedDataReader.ReadInt32(444) != 0;
					}
					assigned -= EmbeddedDataReader.ReadInt32(448);
					pins[EmbeddedDataReader.ReadInt32(452)] = (PinType)EmbeddedDataReader.ReadInt32(456);
					pins[EmbeddedDataReader.ReadInt32(460)] = (PinType)EmbeddedDataReader.ReadInt32(464);
					pins[EmbeddedDataReader.ReadInt32(468)] = (PinType)EmbeddedDataReader.ReadInt32(472);
				}
			}
			return EmbeddedDataReader.ReadInt32(476) != 0;
		}
	}
}

namespace PointCommon
{
	using PointNature = Point.PointNature;

	/// <summary>
	/// Model and firmware checks that decide whether a feature, or a whole point configuration, can
	/// be used on the connected unit.
	/// </summary>
	public static class HelperSupportedFeatures
    {
        /// <summary>
        /// SignedStatus has no case in IsFeatureSupported, so any TalnoVelRtu reports it as
        /// supported.
        /// </summary>
        public enum FeatureType
        {
            FTP,
            Standalone,
            ThirtyTwoBitAIs,
            DynamicTrending,
            NBIoT,
            twoGthreeG,
            SignedStatus
        }

        /// <summary>
        /// Anything that is not a controller (TalnoVelRtu) supports no feature at all. Every other
        /// unit starts at supported, and each case only turns the result off, so an unlisted model
        /// or feature counts as supported.
        /// </summary>
        public static bool IsFeatureSupported(this Medina.Rtu connectedRtu, FeatureType feature)
        {
            // MMU and very early conrollers do not support standalone at all (MR49)
            if (!(connectedRtu is Medina.TalnoVelRtu))
            {
                return false;
            }

            // Starts as true and is only ever set to false by the switch cases below.
            var res = true;

            switch (feature)
            {


                case FeatureType.FTP:
                    if (connectedRtu is Medina.PointGreen3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumGreen3gFirmware)
                            res = false;
                    }
                    else if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumOrange3gFirmware)
                            res = false;
                    }
                    // This check runs after, and independently of, the minimum-firmware check
                    // above. For example, an Orange unit on firmware 12300 that meets the minimum
                    // but reads a SignalQuality analogue of 0 is still refused. Firmware of
                    // exactly 12200 skips the signal test.
                    if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort > 12200)
                        {
                            if (connectedRtu.Analogues[(int)Medina.Rtu.SystemAnalogues.SignalQuality].Value == 0)
                                res = false;
                        }
                    }
                    break;

                case FeatureType.Standalone:
                    if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumOrange3gFirmware)
                            res = false;
                    }
                    break;

                case FeatureType.ThirtyTwoBitAIs:
                    if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumThirtyTwoBitAIsFirmware)
                            res = false;
                    }
                    break;

                case FeatureType.DynamicTrending:
                    if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
                    {
                        if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumDynamicTrendingFirmware)
                            res = false;
                    }
                    break;
                case FeatureType.NBIoT:
                    // Only the IoT Orange model passes; every other TalnoVelRtu is refused.
                    if (!(connectedRtu is Medina.PointOrangeIoTRtu))
                        res = false;
                    break;
                case FeatureType.twoGthreeG:
                    // Type pattern with discards. The three listed models turn the feature off,
                    // and any other model keeps the default true.
                    switch (connectedRtu)
                    {
                        case Medina.PointOrangeIoTRtu _:
                        case Medina.PointYellowRtu _:
                        case Medina.MmimRtu _:
                            res = false;
                            break;
                    }

                    break;

            }

            return res;
        }

        /// <summary>
        /// Result pair. ToolTip holds the message from the last failing check, or stays empty while
        /// Valid is true.
        /// </summary>
        public struct ConfigValid
        {
            public bool Valid;
            public string ToolTip;
        }

        // if any of the points are not supported return false
        public static ConfigValid ConfigValidForConnectedRtu(Medina.Rtu connectedRtu, PointConfiguration pointConfig)
        {
            var res = new ConfigValid
            {
                Valid = true,
                ToolTip = ""
            };

            // single shot
            if (pointConfig.Modem == ModemType.UndialableOrange && !connectedRtu.IsFeatureSupported(FeatureType.Standalone))
            {
                res.Valid = false;
                res.ToolTip = CommonResources.ttMessageSingleShotInvalid;
            }
            // nbiot
            else if (pointConfig.Modem == ModemType.NBIoT && !connectedRtu.IsFeatureSupported(FeatureType.NBIoT))
            {
                // An NBIoT modem paired with the UndialablePinpoint stack is accepted even when
                // the unit lacks NBIoT.
                if (pointConfig.Stack != StackType.UndialablePinpoint)
                {
                    res.Valid = false;
                    res.ToolTip = CommonResources.ttMessageNbiotInvalid;
                }
            }
            // single shot    
            else if (pointConfig.Stack == StackType.UndialableOrange && !connectedRtu.IsFeatureSupported(FeatureType.Standalone))
            {
                res.Valid = false;
                res.ToolTip = CommonResources.ttMessageSingleShotInvalidStack;
            }

            // The stack value, the feature to test and the message are all read from tables rather
            // than named constants.
            if ((int)pointConfig.Stack == IntTable.ReadInt32(116))
            {
                if (!connectedRtu.IsFeatureSupported((FeatureType)IntTable.ReadInt32(120)))
                {
                    res.Valid = false;
                    res.ToolTip = StringTable.ReadString(455);
                }
            }

            // 32 bit ais
            if (pointConfig.Stack == StackType.Pinpoint || pointConfig.Stack == StackType.UndialablePinpoint)
            {
                if (!connectedRtu.IsFeatureSupported(FeatureType.ThirtyTwoBitAIs))
                {
                    foreach (var point in pointConfig.Points)
                    {
                        if (point.IsConfigured && (point.Nature == PointNature.Analogue_Input ||
                                                   point.Nature == PointNature.Analogue_Input_Totalised ||
                                                   point.Nature == PointNature.Environmental_Analogue))
                        {
                            res.Valid = false;
                            res.ToolTip = CommonResources.ttMessage32BitAisInvalid;
                            // Stops at the first offending point, since one is enough to reject
                            // the configuration.
                            break;
                        }
                    }
                }
            }

            // dynamic analogue trending
            if (pointConfig.Stack != StackType.Pinpoint && pointConfig.Stack != StackType.UndialablePinpoint)
            {
                foreach (var point in pointConfig.Points)
                {

                    // Any AnalogueInputPoint is tested here without an IsConfigured check. The
                    // point needs both its current trend and the level-change dynamic trending
                    // flag enabled.
                    if (point is AnalogueInputPoint)
                    {
                        if (point.CurrentTrend.Enabled && ((AnalogueInputPoint)point).LevelChange.DynamicTrendingEnabled)
                        {
                            if (!connectedRtu.IsFeatureSupported(FeatureType.DynamicTrending))
                            {
                                res.Valid = false;
                                res.ToolTip = CommonResources.ttMessageDynamicTrendingInvalid;
                                break;
                            }
                        }
                    }
                }
            }
            // these point natures need a minimum firmware version
            if (connectedRtu is Medina.PointOrange3gRtu || connectedRtu is Medina.PointBlue3gRtu)
            {
                // Both firmware comparisons sit inside the loop, although they do not depend on
                // the point.
                foreach (var point in pointConfig.Points)
                {
                    if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumGireadingsOrangeFirmware)
                        if (point.IsConfigured && (point.Nature == PointNature.Watl ||
                                                   point.Nature == PointNature.AtmPressureMBar ||
                                                   point.Nature == PointNature.AtmPressureInHg))
                        {
                            res.Valid = false;
                            res.ToolTip = CommonResources.ttMessageGireadingInvalid;
                            // The break leaves the whole loop, so later points are not examined
                            // for the InFusion check either.
                            break;
                        }

                    if (connectedRtu.FirmwareVersionShort < Medina.Rtu.MinimumGireadingOrangeFirmware)
                        if (point.IsConfigured && (point.Nature == PointNature.InFusion))
                        {
                            res.Valid = false;
                            res.ToolTip = CommonResources.ttMessageGireadingInvalid2;
                            break;
                        }
                }
            }

            // Checks run in a fixed order and each failure overwrites ToolTip, so Valid is false
            // if any check failed. The message shown is that of the last check that failed.
            return res;
        }
    }
}
