/*
 * Writes the point part of a configuration as INI-style text: one numbered [POINTn] section of
 * KEY=value lines for each selected point that is configured, or for each selected message point
 * whether configured or not. What goes into a section depends on the configuration's Stack and on
 * the point's concrete type and event mode. Medina and DNP3 get protocol keys, Modbus and SDI-12
 * point types get register or sensor keys, every stack but Standalone gets event keys and bit
 * masks, and points with current trending get trend keys. Enums and booleans are written as
 * integers. The method writes to the given StreamWriter and does not open, flush or close it; an
 * unknown event mode throws partway through, leaving the sections already written in the writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.IO.Ports;
using Medina;
namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        // Section for writing configs
        //----------------------------
        private static void WritePointReport(StreamWriter file, PointConfiguration theConfiguration)
        {
            // Numbers only the sections actually written, so skipped points leave no gaps: if only
            // points 0 and 2 qualify, they become [POINT1] and [POINT2].
            int counter = 0;
            for (int i = 0; i < theConfiguration.Points.Count; i++)
            {
                if (theConfiguration.Points[i].IsSelectedForUse)
                {
                    // Digital, analogue and counter natures need IsConfigured; a MSG point is
                    // written whenever it is selected. A point of any other nature gets no
                    // section.
                    if ((theConfiguration.Points[i].Nature == PointNatureType.DI && theConfiguration.Points[i].IsConfigured) ||
                        (theConfiguration.Points[i].Nature == PointNatureType.DO && theConfiguration.Points[i].IsConfigured) ||
                        (theConfiguration.Points[i].Nature == PointNatureType.AI && theConfiguration.Points[i].IsConfigured) ||
                        (theConfiguration.Points[i].Nature == PointNatureType.AO && theConfiguration.Points[i].IsConfigured) ||
                        (theConfiguration.Points[i].Nature == PointNatureType.CI && theConfiguration.Points[i].IsConfigured) ||
                        theConfiguration.Points[i].Nature == PointNatureType.MSG)
                    {
                        // Prefix increment makes the first section [POINT1] rather than [POINT0].
                        file.WriteLine("[POINT" + ++counter + "]");
                        file.WriteLine("GROUP=" + theConfiguration.Points[i].GroupNumber);
                        file.WriteLine("POINT_NUMBER=" + theConfiguration.Points[i].Number);
                        // The group is only read by the default comparisons in the Medina/DNP3
                        // block below.
                        Group theGroup = theConfiguration.GetGroup(theConfiguration.Points[i].GroupNumber);
                        // Variation and class keys are written only when the point differs from
                        // its group's default, so a missing key means the point matches its group.
                        if (theConfiguration.Stack == StackType.Medina || theConfiguration.Stack == StackType.DNP3)
                        {
                            if (theGroup.DefaultVariation != theConfiguration.Points[i].DefaultVariation)
                            {
                                file.WriteLine("VARIATION=" + theConfiguration.Points[i].DefaultVariation);
                            }
                            // DNP3 never gets EVENT_VARIATION; only Medina writes it here.
                            if (theConfiguration.Stack != StackType.DNP3)
                            {
                                if (theGroup.DefaultEventVariation != theConfiguration.Points[i].DefaultEventVariation)
                                {
                                    file.WriteLine("EVENT_VARIATION=" + theConfiguration.Points[i].DefaultEventVariation);
                                }
                            }
                            if (theGroup.DefaultEventClass != theConfiguration.Points[i].DefaultEventClass)
                            {
                                // Counter input points on DNP3 never get EVENT_CLASS, even when
                                // their class differs from the group's.
                                if (!(theConfiguration.Stack == StackType.DNP3 && theConfiguration.Points[i] is CounterInputPoint))
                                {
                                    // The event class is written as its integer enum value.
                                    file.WriteLine("EVENT_CLASS=" + (int)theConfiguration.Points[i].DefaultEventClass);
                                }
                            }
                            if (theConfiguration.Stack == StackType.DNP3)
                            {
                                file.WriteLine("ON_SCAN=" + (theConfiguration.Points[i].OnScan ? "1" : "0"));
                            }

                        }
						// Analogue input, analogue output and counter input points all have their
						// DataFormat read through an AnalogueInputPoint cast.
						if (theConfiguration.Points[i].Nature == PointNatureType.AI || theConfiguration.Points[i].Nature == PointNatureType.AO || theConfiguration.Points[i].Nature == PointNatureType.CI)
						{
							file.WriteLine("POINT_DATA_FORMAT=" + (int)((AnalogueInputPoint)theConfiguration.Points[i]).DataFormat);
						}
						// Only the first matching type in this chain writes its keys, so the order
						// of the tests decides which keys a point gets if it matches more than
						// one.
						if (theConfiguration.Points[i] is SDI12MultidropAnaloguePoint)
						{
							file.WriteLine("SENSOR_ADDRESS=" + ((SDI12MultidropAnaloguePoint)theConfiguration.Points[i]).SensorAddress);
							file.WriteLine("VALUE_INDEX=" + ((SDI12MultidropAnaloguePoint)theConfiguration.Points[i]).ValueIndex);
							file.WriteLine("SENSOR_REQUIRES_CRC=" + (((SDI12MultidropAnaloguePoint)theConfiguration.Points[i]).SensorRequiresCrc ? "1" : "0"));
							// ADDIT_MEAS_INDEX is written only when ADDIT_MEAS is 1; a reader sees
							// no index line for ADDIT_MEAS=0.
							if (((SDI12MultidropAnaloguePoint)theConfiguration.Points[i]).AdditMeas)
							{
								file.WriteLine("ADDIT_MEAS=1");
								file.WriteLine("ADDIT_MEAS_INDEX=" + ((SDI12MultidropAnaloguePoint)theConfiguration.Points[i]).AdditMeasIndex);
							}
							else
							{
								file.WriteLine("ADDIT_MEAS=0");
							}
						}
						else if (theConfiguration.Points[i] is ModbusAnalogueInputPoint)
						{
							file.WriteLine("REGISTER_1=" + ((ModbusAnalogueInputPoint)theConfiguration.Points[i]).RegisterOne);
							file.WriteLine("REGISTER_2=" + ((ModbusAnalogueInputPoint)theConfiguration.Points[i]).RegisterTwo);
							file.WriteLine("REGISTER_TYPE=" + (int)((ModbusAnalogueInputPoint)theConfiguration.Points[i]).RegisterType);
							file.WriteLine("POINT_DATA_FORMAT=" + (int)((ModbusAnalogueInputPoint)theConfiguration.Points[i]).DataFormat);
							file.WriteLine("ENDIANNESS=" + (int)((ModbusAnalogueInputPoint)theConfiguration.Points[i]).ModbusEndian);
						}
						else if (theConfiguration.Points[i] is ModbusBinaryInputPoint)
						{
							file.WriteLine("REGISTER_1=" + ((ModbusBinaryInputPoint)theConfiguration.Points[i]).RegisterOne);
							file.WriteLine("REGISTER_TYPE=" + (int)((ModbusBinaryInputPoint)theConfiguration.Points[i]).RegisterType);
						}
						else if (theConfiguration.Points[i] is ModbusCounterInputPoint)
						{
							file.WriteLine("REGISTER_1=" + ((ModbusCounterInputPoint)theConfiguration.Points[i]).RegisterOne);
							file.WriteLine("REGISTER_2=" + ((ModbusCounterInputPoint)theConfiguration.Points[i]).RegisterTwo);
							file.WriteLine("REGISTER_TYPE=" + (int)((ModbusCounterInputPoint)theConfiguration.Points[i]).RegisterType);
							// The three Modbus stacks take the format from DataFormatNoFloat;
							// every other stack uses DataFormat.
							if (theConfiguration.Stack == StackType.RtuModbus ||
							   theConfiguration.Stack == StackType.AsciiModbus ||
							   theConfiguration.Stack == StackType.TcpServerModbus)
							{
								file.WriteLine("POINT_DATA_FORMAT=" + (int)((ModbusCounterInputPoint)theConfiguration.Points[i]).DataFormatNoFloat);
							}
							else
							{
								file.WriteLine("POINT_DATA_FORMAT=" + (int)((ModbusCounterInputPoint)theConfiguration.Points[i]).DataFormat);
							}
							file.WriteLine("ENDIANNESS=" + (int)((ModbusCounterInputPoint)theConfiguration.Points[i]).ModbusEndian);
						}
						else if (theConfiguration.Points[i] is ModbusStringPoint)
						{
							// A string point with a length of zero or less gets no register or
							// endianness keys at all.
							if (((ModbusStringPoint)theConfiguration.Points[i]).LengthInChars > 0)
							{
								file.WriteLine("REGISTER_1=" + ((ModbusStringPoint)theConfiguration.Points[i]).RegisterOne);
								file.WriteLine("REGISTER_2=" + ((ModbusStringPoint)theConfiguration.Points[i]).RegisterTwo);
								file.WriteLine("REGISTER_TYPE=" + (int)((ModbusStringPoint)theConfiguration.Points[i]).RegisterType);
								file.WriteLine("ENDIANNESS=" + (int)((ModbusStringPoint)theConfiguration.Points[i]).ModbusEndian);
							}
						}
						// Everything up to the end of this block is skipped for Standalone, so
						// standalone sections hold only the header, type-specific keys,
						// status-change keys and trend keys.
						if (theConfiguration.Stack != StackType.Standalone)
						{
							// These masks start at zero for each point, so bits set for one point
							// never carry into the next.
							byte overrangeFlagFields = 0;
							byte hiHiFlagFields = 0;
							byte underrangeFlagFields = 0;
							bool scaledState = false;
							if (theConfiguration.Stack == StackType.Medina)
							{
								// Medina writes ACTION_ON_ONLINE_FLAG for every point nature.
								file.WriteLine("ACTION_ON_ONLINE_FLAG=" + (int)theConfiguration.Points[i].WitsActionOnOnlineFlag);
								if (theConfiguration.Points[i].Nature == PointNatureType.DI ||
									theConfiguration.Points[i].Nature == PointNatureType.DO ||
									theConfiguration.Points[i].Nature == PointNatureType.CI ||
									theConfiguration.Points[i].Nature == PointNatureType.MSG)
								{
									// String points are left out of ACTION_ON_COMM_LOST even
									// though MSG nature is in the list above.
									if (!(theConfiguration.Points[i] is StringPoint))
									{
										file.WriteLine("ACTION_ON_COMM_LOST=" + (int)theConfiguration.Points[i].WitsActionOnCommLostFlag);
									}
								}
								if (theConfiguration.Points[i] is AnalogueInputPoint)
								{
									file.WriteLine("ACTION_ON_OVERRANGE=" + (int)theConfiguration.Points[i].WitsActionOnOverrangeFlag);

								}
								else if (theConfiguration.Points[i] is BinaryInputPoint)
								{
									BinaryInputPoint currentPoint = theConfiguration.Points[i] as BinaryInputPoint;
									// The deadbands are multiplied by 1000 here, so a stored 2 is
									// written as 2000; the Primary block below writes them
									// unmultiplied.
									file.WriteLine("ON_TIME_DEADBAND=" + (currentPoint.OnTimeDeadband * 1000));
									file.WriteLine("OFF_TIME_DEADBAND=" + (currentPoint.OffTimeDeadband * 1000));
									// DEV_TRND_ACTION and WITS_ACTION_DI are both written from the
									// same WitsActionDi value.
									file.WriteLine("DEV_TRND_ACTION=" + (int)currentPoint.WitsActionDi);
									file.WriteLine("WITS_ACTION_DI=" + (int)currentPoint.WitsActionDi);
								}
							}
							if (theConfiguration.Stack == StackType.Standalone && (theConfiguration.Points[i] is AnalogueInputPoint))
							{
								theConfiguration.Points[i].EventMode = PointEventModeType.LevelChange;
							}
							// The event mode picks which event keys follow; any mode not listed
							// throws InvalidDataException naming both the mode and the point.
							switch (theConfiguration.Points[i].EventMode)
							{
								// No event keys are written for NoEvent here; a Primary binary
								// point still gets its deadbands in the block after the switch.
								case PointEventModeType.NoEvent:
								{
									if (theConfiguration.Stack == StackType.Standalone)
									{
										if (theConfiguration.Points[i] is AnalogueInputPoint)
										{
											AnalogueInputPoint scaledPoint = new AnalogueInputPoint(theConfiguration.Points[i] as AnalogueInputPoint);
											if (!(scaledPoint is ModbusAnalogueInputPoint))
											{
												scaledState = scaledPoint.Scaled;
												scaledPoint.Scaled = false;
											}
											file.WriteLine("OVER_RANGE=" + scaledPoint.LevelChange.OverrangeLevel);
											file.WriteLine("UNDER_RANGE=" + scaledPoint.LevelChange.UnderrangeLevel);
											if (!(scaledPoint is ModbusAnalogueInputPoint))
											{
												scaledPoint.Scaled = scaledState;
											}
											scaledPoint = null;
										}
									}
									break;
								}
								case PointEventModeType.ValueChange:
								{
									// EVENT_MODE is the integer value of the enum.
									file.WriteLine("EVENT_MODE=" + (int)theConfiguration.Points[i].EventMode);

									// A new AnalogueInputPoint is built from the point and its
									// Scaled flag is turned off while values are read, then
									// restored from scaledState; Modbus analogue points keep
									// Scaled as it is.
									AnalogueInputPoint scaledPoint = new AnalogueInputPoint(theConfiguration.Points[i] as AnalogueInputPoint);
									if (!(scaledPoint is ModbusAnalogueInputPoint))
									{
										scaledState = scaledPoint.Scaled;
										scaledPoint.Scaled = false;
									}
									file.WriteLine("EVENT_DEADBAND=" + scaledPoint.ValueChangeNoOffset);
									// EV_ENAB is 1 or 0 here, unlike the level-change mask form
									// below.
									file.WriteLine("EV_ENAB=" + (scaledPoint.ValueCausesContact ? "1" : "0"));
									if (!(scaledPoint is ModbusAnalogueInputPoint))
									{
										scaledPoint.Scaled = scaledState;
									}
									scaledPoint = null;
									break;
								}
								case PointEventModeType.LevelChange:
								{
									// The same copy-and-unscale step as for ValueChange is used,
									// so the level values below are read with Scaled false on the
									// copy.
									AnalogueInputPoint scaledPoint = new AnalogueInputPoint(theConfiguration.Points[i] as AnalogueInputPoint);
									if (!(scaledPoint is ModbusAnalogueInputPoint))
									{
										scaledState = scaledPoint.Scaled;
										scaledPoint.Scaled = false;
									}
									file.WriteLine("EVENT_MODE=" + (int)scaledPoint.EventMode);
									if (theConfiguration.Stack != StackType.Standalone)
									{
										// Primary has overrange and underrange switched off before
										// any test, so it never gets OVER_RANGE, UNDER_RANGE or
										// their bits in the masks below.
										if (theConfiguration.Stack == StackType.Primary)
										{
											scaledPoint.LevelChange.OverrangeEnabled = false;
											scaledPoint.LevelChange.UnderrangeEnabled = false;
										}
										// Each level key is written only when that level is
										// enabled.
										if (scaledPoint.LevelChange.OverrangeEnabled)
										{
											file.WriteLine("OVER_RANGE=" + scaledPoint.LevelChange.OverrangeLevel);
										}
										if (scaledPoint.LevelChange.HiHiEnabled)
										{
											file.WriteLine("HI_HI_LIMIT=" + scaledPoint.LevelChange.HiHiLevel);
										}
										if (scaledPoint.LevelChange.HiEnabled)
										{
											file.WriteLine("HI_LIMIT=" + scaledPoint.LevelChange.HiLevel);
										}
										if (scaledPoint.LevelChange.LoEnabled)
										{
											file.WriteLine("LO_LIMIT=" + scaledPoint.LevelChange.LoLevel);
										}
										if (scaledPoint.LevelChange.LoLoEnabled)
										{
											file.WriteLine("LOLO_LIMIT=" + scaledPoint.LevelChange.LoLoLevel);
										}
										if (scaledPoint.LevelChange.UnderrangeEnabled)
										{
											file.WriteLine("UNDER_RANGE=" + scaledPoint.LevelChange.UnderrangeLevel);
										}
										// Medina writes one WITS action per enabled hi/lo level;
										// the other stacks instead build the three bit masks
										// below.
										if (theConfiguration.Stack == StackType.Medina)
										{
											if (scaledPoint.LevelChange.HiHiEnabled)
											{
												file.WriteLine("WITS_ACTION_HIHI=" + (int)scaledPoint.LevelChange.HiHiWitsAction);
											}
											if (scaledPoint.LevelChange.HiEnabled)
											{
												file.WriteLine("WITS_ACTION_HI=" + (int)scaledPoint.LevelChange.HiWitsAction);
											}
											if (scaledPoint.LevelChange.LoEnabled)
											{
												file.WriteLine("WITS_ACTION_LO=" + (int)scaledPoint.LevelChange.LoWitsAction);
											}
											if (scaledPoint.LevelChange.LoLoEnabled)
											{
												file.WriteLine("WITS_ACTION_LOLO=" + (int)scaledPoint.LevelChange.LoLoWitsAction);
											}
										}
										else
										{
											// Mask layout shared by all three masks: 1 overrange,
											// 2 hi-hi, 4 hi, 8 lo, 16 lo-lo, 32 underrange. A
											// level adds its bit only if it is enabled and its
											// flag is set; for example, hi-hi and lo both causing
											// contact give 2 | 8 = 10, written as EV_ENAB=10.
											byte piResultStatus = 0;
											if (scaledPoint.LevelChange.OverrangeEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.OverrangeCausesContact ? 1 : 0);
											}
											if (scaledPoint.LevelChange.HiHiEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.HiHiCausesContact ? 2 : 0);
											}
											if (scaledPoint.LevelChange.HiEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.HiCausesContact ? 4 : 0);
											}
											if (scaledPoint.LevelChange.LoEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.LoCausesContact ? 8 : 0);
											}
											if (scaledPoint.LevelChange.LoLoEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.LoLoCausesContact ? 16 : 0);
											}
											if (scaledPoint.LevelChange.UnderrangeEnabled)
											{
												piResultStatus |= (byte)(scaledPoint.LevelChange.UnderrangeCausesContact ? 32 : 0);
											}
											// A zero mask writes no key at all rather than
											// EV_ENAB=0.
											if (piResultStatus != 0)
											{
												file.WriteLine("EV_ENAB=" + piResultStatus);
											}

											// Same bit layout, taken from the dynamic dial-in
											// flags and written as GIVE_TRND_DIN.
											byte dynamicDialinEvents = 0;
											if (scaledPoint.LevelChange.OverrangeEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.OverrangeCausesDynamicDialin ? 1 : 0);
											}
											if (scaledPoint.LevelChange.HiHiEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.HiHiCausesDynamicDialin ? 2 : 0);
											}
											if (scaledPoint.LevelChange.HiEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.HiCausesDynamicDialin ? 4 : 0);
											}
											if (scaledPoint.LevelChange.LoEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.LoCausesDynamicDialin ? 8 : 0);
											}
											if (scaledPoint.LevelChange.LoLoEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.LoLoCausesDynamicDialin ? 16 : 0);
											}
											if (scaledPoint.LevelChange.UnderrangeEnabled)
											{
												dynamicDialinEvents |= (byte)(scaledPoint.LevelChange.UnderrangeCausesDynamicDialin ? 32 : 0);
											}
											if (dynamicDialinEvents != 0)
											{
												file.WriteLine("GIVE_TRND_DIN=" + dynamicDialinEvents);
											}

											// Same bit layout, taken from the dynamic trending
											// flags; it is written only if current trending is
											// also enabled on the point.
											byte dynamicTrendEvents = 0;
											if (scaledPoint.LevelChange.OverrangeEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.OverrangeCausesDynamicTrending ? 1 : 0);
											}
											if (scaledPoint.LevelChange.HiHiEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.HiHiCausesDynamicTrending ? 2 : 0);
											}
											if (scaledPoint.LevelChange.HiEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.HiCausesDynamicTrending ? 4 : 0);
											}
											if (scaledPoint.LevelChange.LoEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.LoCausesDynamicTrending ? 8 : 0);
											}
											if (scaledPoint.LevelChange.LoLoEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.LoLoCausesDynamicTrending ? 16 : 0);
											}
											if (scaledPoint.LevelChange.UnderrangeEnabled)
											{
												dynamicTrendEvents |= (byte)(scaledPoint.LevelChange.UnderrangeCausesDynamicTrending ? 32 : 0);
											}
											if (dynamicTrendEvents != 0)
											{
												if (scaledPoint.CurrentTrend.Enabled)
												{
													file.WriteLine("DEV_TRND_ACTION=" + dynamicTrendEvents);
												}
											}
										}
									}
									else
									{
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.OverrangeCausesDynamicTrending ? 1 : 0);
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.HiHiCausesDynamicTrending ? 2 : 0);
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.HiCausesDynamicTrending ? 4 : 0);
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.LoCausesDynamicTrending ? 8 : 0);
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.LoLoCausesDynamicTrending ? 16 : 0);
										underrangeFlagFields |= (byte)(scaledPoint.LevelChange.UnderrangeCausesDynamicTrending ? 32 : 0);
										if (underrangeFlagFields != 0)
										{
											file.WriteLine("DEV_TRND_ACTION=" + underrangeFlagFields);
										}
									}
									if (theConfiguration.Stack != StackType.Standalone)
									{
										if (theConfiguration.Stack == StackType.Medina)
										{
											// The TimeSpan arguments are days, hours, minutes,
											// seconds and milliseconds, so the frequency is taken
											// as minutes; Ticks / 10000 turns it into
											// milliseconds, for example 5 gives 300000.
											TimeSpan emergencyTrendDelay = new TimeSpan(0, 0, (int)scaledPoint.LevelChange.RegularTrendingFrequencyMedina, 0, 0);
											file.WriteLine("EMERGENCY_TREND_DELAY_TICKS=" + (emergencyTrendDelay.Ticks / 10000));
										}
										else if (scaledPoint.CurrentTrend.Enabled)
										{
											// The cast to uint drops any fraction of a second, so
											// 15 minutes is written as 900.
											uint intervalInSeconds = (uint)scaledPoint.LevelChange.DynamicTrendingFrequency.TotalSeconds;
											file.WriteLine("TREND_INTERVAL=" + intervalInSeconds);
										}
									}
									if (theConfiguration.Stack != StackType.Standalone)
									{
										// These deadbands are written for every non-standalone
										// level-change point, whatever levels are enabled.
										file.WriteLine("LEVEL_DEADBAND=" + scaledPoint.LevelChange.LevelDeadbandNoOffset);
										file.WriteLine("RAISE_TIME_DEADBAND=" + scaledPoint.LevelChange.RaiseTimeDeadband);
										file.WriteLine("CLEAR_TIME_DEADBAND=" + scaledPoint.LevelChange.ClearTimeDeadband);
										if (!(scaledPoint is ModbusAnalogueInputPoint))
										{
											// Puts back on the copy the Scaled value saved before
											// the levels were read.
											scaledPoint.Scaled = scaledState;
										}
									}
									scaledPoint = null;
									break;
								}
								case PointEventModeType.StateChange:
								{
									// A Standalone binary point writes its deadbands and its two
									// masks here, using bit 1 for on and 2 for off.
									if (theConfiguration.Stack == StackType.Standalone)
									{
										BinaryInputPoint sPoint = theConfiguration.Points[i] as BinaryInputPoint;
										file.WriteLine("ON_TIME_DEADBAND=" + sPoint.OnTimeDeadband);
										file.WriteLine("OFF_TIME_DEADBAND=" + sPoint.OffTimeDeadband);
										overrangeFlagFields |= (byte)(sPoint.OnCausesContact ? 1 : 0);
										overrangeFlagFields |= (byte)(sPoint.OffCausesContact ? 2 : 0);
										if (overrangeFlagFields != 0)
										{
											file.WriteLine("EV_ENAB=" + overrangeFlagFields);
										}

										hiHiFlagFields |= (byte)(sPoint.OnCausesDynamicDialin ? 1 : 0);
										hiHiFlagFields |= (byte)(sPoint.OffCausesDynamicDialin ? 2 : 0);
										if (hiHiFlagFields != 0)
										{
											file.WriteLine("GIVE_TRND_DIN=" + hiHiFlagFields);
										}
									}
									else if (theConfiguration.Stack == StackType.Primary)
									{
										// For Primary only EVENT_MODE is written here; the
										// deadbands and masks come from the block after the
										// switch.
										BinaryInputPoint sPoint = theConfiguration.Points[i] as BinaryInputPoint;
										file.WriteLine("EVENT_MODE=" + (int)sPoint.EventMode);
									}
									break;
								}
								case PointEventModeType.RolloverChange:
								{
									// Only a true flag is written; false writes no
									// ROLLOVER_CAUSES_CONTACT line at all.
									if (((theConfiguration.Points[i] as CounterInputPoint).RolloverCausesContact))
									{
										file.WriteLine("ROLLOVER_CAUSES_CONTACT=1");
									}
									break;
								}
								default:
								{
									throw new InvalidDataException(
										"Unrecognised Event Mode: " +
											theConfiguration.Points[i].EventMode +
											"\r\nfor Point: " +
											theConfiguration.Points[i].ToString() + ".");
								}
							}
							// For Primary binary points the deadbands are written when there is no
							// event mode or when they are above zero, so a zero deadband is left
							// out for a point with events.
							if (theConfiguration.Stack == StackType.Primary)
							{

								if (theConfiguration.Points[i] is BinaryInputPoint || theConfiguration.Points[i] is ModbusBinaryInputPoint)
								{
									BinaryInputPoint sPoint = theConfiguration.Points[i] as BinaryInputPoint;
									if (sPoint.EventMode == PointEventModeType.NoEvent || sPoint.OnTimeDeadband > 0)
									{
										file.WriteLine("ON_TIME_DEADBAND=" + sPoint.OnTimeDeadband);
									}
									if (sPoint.EventMode == PointEventModeType.NoEvent || sPoint.OffTimeDeadband > 0)
									{
										file.WriteLine("OFF_TIME_DEADBAND=" + sPoint.OffTimeDeadband);
									}
									// Bit 1 is on and bit 2 is off: on causing contact alone gives
									// EV_ENAB=1, and both on and off causing dial-in give
									// GIVE_TRND_DIN=3.
									overrangeFlagFields |= (byte)(sPoint.OnCausesContact ? 1 : 0);
									overrangeFlagFields |= (byte)(sPoint.OffCausesContact ? 2 : 0);
									if (overrangeFlagFields != 0)
									{
										file.WriteLine("EV_ENAB=" + overrangeFlagFields);
									}

									hiHiFlagFields |= (byte)(sPoint.OnCausesDynamicDialin ? 1 : 0);
									hiHiFlagFields |= (byte)(sPoint.OffCausesDynamicDialin ? 2 : 0);
									if (hiHiFlagFields != 0)
									{
										file.WriteLine("GIVE_TRND_DIN=" + hiHiFlagFields);
									}
								}
							}
						}	// end if not a standalone system
						// Group 2 keys are written for every stack but Medina, and only for
						// digital and counter input natures.
						if (theConfiguration.Points[i].GroupNumber == 2) // Status Change
						{
							if (theConfiguration.Stack != StackType.Medina)
							{
								if (theConfiguration.Points[i].Nature == PointNatureType.DI || theConfiguration.Points[i].Nature == PointNatureType.CI)
								{
									// INVERT comes from the point's Scaled flag, read through an
									// AnalogueInputPoint cast.
									file.WriteLine("INVERT=" + (((theConfiguration.Points[i] as AnalogueInputPoint).Scaled) ? "1" : "0"));
									if (theConfiguration.Points[i].Nature == PointNatureType.CI)
									{
										if ((theConfiguration.Points[i] as AnalogueInputPoint).Scaled)
										{
											// Standalone leaves out MULTIPLIER and OFFSET but
											// still writes the raw and range limits and the units.
											if (theConfiguration.Stack != StackType.Standalone)
											{
												file.WriteLine("MULTIPLIER=" + (theConfiguration.Points[i] as AnalogueInputPoint).ValueChangeScaling.Multiplier);
												file.WriteLine("OFFSET=" + (theConfiguration.Points[i] as AnalogueInputPoint).ValueChangeScaling.Offset);
											}
											file.WriteLine("RAW_MIN=" + (theConfiguration.Points[i] as AnalogueInputPoint).ValueChangeScaling.RawMin);
											file.WriteLine("RAW_MAX=" + (theConfiguration.Points[i] as AnalogueInputPoint).ValueChangeScaling.RawMax);
											file.WriteLine("RANGE_MIN=" + (theConfiguration.Points[i] as AnalogueInputPoint).LowerScalingFactor);
											file.WriteLine("RANGE_MAX=" + (theConfiguration.Points[i] as AnalogueInputPoint).UpperScalingFactor);
											file.WriteLine("VALUE_CHANGE_UNITS=" + (theConfiguration.Points[i] as AnalogueInputPoint).ValueChangeUnits);
										}
									}
								}
							}
						}	// end if status change group
						// IsConfigured is checked again here, so a message point that is not
						// configured gets no trend keys even when its trend is enabled.
						if (theConfiguration.Points[i].CurrentTrend.Enabled && theConfiguration.Points[i].IsConfigured)
						{
							// The period is truncated to whole seconds by the uint cast.
							uint trendingInterval = (uint)theConfiguration.Points[i].CurrentTrend.Period.TotalSeconds;
							file.WriteLine("TREND_INTERVAL=" + trendingInterval);
							// Stacks not listed here, Primary and the Modbus stacks among them,
							// write no TIMED_ALIGNMENT.
							switch (theConfiguration.Stack)
							{
								case StackType.Any:
								case StackType.Medina:
								case StackType.DNP3:
								case StackType.FTP:
								{
									// The alignment is converted with
									// AlignmentMode.SecondsSince1970 and cast to uint.
									file.WriteLine("TIMED_ALIGNMENT=" + (uint)ConvertDateTimeToTicks(theConfiguration.Points[i].CurrentTrend.Alignment, AlignmentMode.SecondsSince1970));
									break;
								}
								case StackType.Standalone:
								{
									// Standalone aligns to the current local time at the moment of
									// writing, not to the point's stored alignment.
									file.WriteLine("TIMED_ALIGNMENT=" + (uint)ConvertDateTimeToTicks(DateTime.Now, AlignmentMode.SecondsSince1970));
									break;
								}
							}
							// Primary adds the trend event class as an integer and the default
							// trend variation.
							if (theConfiguration.Stack == StackType.Primary)
							{
								file.WriteLine("CUR_TRND_CLASS=" + (int)theConfiguration.Points[i].CurrentTrend.EventClass);
								file.WriteLine("CUR_TRND_DEF=" + theConfiguration.Points[i].CurrentTrend.DefaultTrendVariation);
							}
						}	// end if current trending enabled
					}	// end if not not configured
				}
			}	// end for each point
		}
    }
}
