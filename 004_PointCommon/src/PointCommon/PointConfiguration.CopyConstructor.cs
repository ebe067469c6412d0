/*
 * Builds a new point configuration for a given hardware, stack and modem type by copying an
 * existing configuration and adapting it where the stack or modem changes. Most settings are
 * copied field by field. The ports, GPRS APN list and operator code are chosen from the new stack
 * and modem. A fresh IO configuration is built for the hardware type and refilled with the old
 * configuration's channels. The existing groups are then reused with handlers attached, and every
 * supported point is copied through its type's copy constructor and wired to
 * OnPointPropertyChanged, with the event mode reset when moving onto one stack from another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Medina;
using Localization;

namespace PointCommon
{
	public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
	{
		#region Constructors

		/// <summary>
		/// Constructor which takes the stack type to create the new Point Configuration for.
		/// If an existing Point Configuration is provided which has a different stack type then a conversion will be done.
		/// </summary>
		/// <param name="existingPcc">An Existing Point Configuration whose settings and points are copied.</param>
		/// <param name="hwType">The hardware type for the configuration.</param>
		/// <param name="stack">The new stack type to be used.</param>
		/// <param name="modem">The new modem type to be used.</param>
		public PointConfiguration(PointConfiguration existingPcc, HardwareType hwType, StackType stack, ModemType modem)
		{
			// Convert.ToInt16 parses the builder's text, so text that is not a whole number throws
			// FormatException and a number outside -32768..32767 throws OverflowException.
			PccVersionLatest = Convert.ToInt16(versionBuilder.ToString());

			// The RTU description for the target hardware, used further down only to look up an
			// analogue channel's scale when a plain analogue point is re-scaled.
			Rtu medinaRtu = Rtu.Factory(hwType, EmbeddedDataReader.ReadInt32(8487));

			stackState = stack;
			// The version is taken from the source configuration, not from PccVersionLatest, so
			// the copy keeps the version it was built with.
			pccVersion = existingPcc.pccVersion;
			modemType = modem;

			// Ports depend on both stacks: only when the new stack matches the first read value
			// and the old stack matches the second do the old group and address become the primary
			// and secondary ports.
			if ((int)stackState == EmbeddedDataReader.ReadInt32(8491))
			{
				if ((int)existingPcc.Stack == EmbeddedDataReader.ReadInt32(8495))
				{
					primaryPort = existingPcc.MedinaGroup;
					secondaryPort = existingPcc.MedinaAddress;
				}
				else
				{
					// The new stack matches but the old one does not, so fixed default ports
					// replace the old ones.
					primaryPort = (ushort)EmbeddedDataReader.ReadInt32(8499);
					secondaryPort = (ushort)EmbeddedDataReader.ReadInt32(8503);
				}
			}
			else
			{
				// Any other new stack gets its own pair of fixed ports, whatever the source stack
				// was.
				primaryPort = (ushort)EmbeddedDataReader.ReadInt32(8507);
				secondaryPort = (ushort)EmbeddedDataReader.ReadInt32(8511);
			}

			// Settings from here down are carried over unchanged, whatever the new stack or modem
			// type.
			smsCentreNumber = existingPcc.smsCentreNumber;
			apnName = existingPcc.apnName;
			apnUser = existingPcc.apnUser;
			apnPassword = existingPcc.apnPassword;
			securePassword = existingPcc.securePassword;
			ftpProtocol = existingPcc.ftpProtocol;
			tertiaryPort = existingPcc.tertiaryPort;
			quaternaryPort = existingPcc.quaternaryPort;
			witsVersion = existingPcc.witsVersion;
			bcfType = existingPcc.bcfType;
			isDiscardEnabled = existingPcc.isDiscardEnabled;
			logFilePath = existingPcc.logFilePath;
			ScaleBatteryLowVoltageProperties = existingPcc.ScaleBatteryLowVoltageProperties;
			analogueScalingPrimary = existingPcc.analogueScalingPrimary;
			BatteryLowVoltageThreshold = existingPcc.BatteryLowVoltageThreshold;
			analogueScalingSecondary = existingPcc.analogueScalingSecondary;
			BatteryLowVoltageHysteresis = existingPcc.BatteryLowVoltageHysteresis;
			witsLoggingDiscardMode = existingPcc.witsLoggingDiscardMode;
			retryCount = existingPcc.retryCount;
			connectionRetryLimit = existingPcc.connectionRetryLimit;
			smsRecipients = existingPcc.smsRecipients;
			ftpDirectory = existingPcc.ftpDirectory;
			reconnectInterval = existingPcc.reconnectInterval;
			pollInterval = existingPcc.pollInterval;
			isFtpPassiveMode = existingPcc.isFtpPassiveMode;
			isGprsEnabled = existingPcc.isGprsEnabled;
			lastSyncTime = existingPcc.lastSyncTime;

			// The APN list is rebuilt rather than copied, so its entries depend only on the new
			// modem and stack types.
			gprsApnList = new List<string>();
			gprsApnList.Clear();
			// For the matching modem type the list gets two entries, and the operator code is set
			// to the same string as the first entry.
			if ((int)modemType == EmbeddedDataReader.ReadInt32(8515))
			{
				gprsApnList.Add(EmbeddedStringReader.ReadString(12781));
				gprsApnList.Add(EmbeddedStringReader.ReadString(12804));
				gsmOperatorCode = EmbeddedStringReader.ReadString(12781);
			}
			else
			{
				gprsApnList.Add(EmbeddedStringReader.ReadString(12827));
				// For other modems a second APN entry is added for every stack except the one read
				// here, so one stack ends up with a single entry.
				if ((int)stackState != EmbeddedDataReader.ReadInt32(8519))
				{
					gprsApnList.Add(EmbeddedStringReader.ReadString(12848));
				}

				// The operator code is a separate string for one stack; otherwise it matches the
				// first APN entry.
				if ((int)stackState == EmbeddedDataReader.ReadInt32(8523))
				{
					gsmOperatorCode = EmbeddedStringReader.ReadString(12867);
				}
				else
				{
					gsmOperatorCode = EmbeddedStringReader.ReadString(12827);
				}
			}

			// Remaining network, timing, counter and device settings are copied as they stand.
			gsmNumbers = existingPcc.gsmNumbers;
			gprsNumbers = existingPcc.gprsNumbers;
			remoteEndPoint = existingPcc.remoteEndPoint;
			primaryServerUrl = existingPcc.primaryServerUrl;
			secondaryServerUrl = existingPcc.secondaryServerUrl;
			backupServerUrl = existingPcc.backupServerUrl;
			antennaSelection = existingPcc.antennaSelection;
			signalThreshold = existingPcc.signalThreshold;
			radioBand = existingPcc.radioBand;
			authenticationType = existingPcc.authenticationType;
			simPin = existingPcc.simPin;
			_networkOperatorSelection = existingPcc._networkOperatorSelection;
			txPowerLevel = existingPcc.txPowerLevel;
			rxGainLevel = existingPcc.rxGainLevel;
			maxPacketSize = existingPcc.maxPacketSize;
			minPacketSize = existingPcc.minPacketSize;
			packetRetryLimit = existingPcc.packetRetryLimit;
			bufferSize = existingPcc.bufferSize;
			frameCount = existingPcc.frameCount;
			heartbeatInterval = existingPcc.heartbeatInterval;
			statusInterval = existingPcc.statusInterval;
			sequenceNumber = existingPcc.sequenceNumber;
			dataTimeout = existingPcc.dataTimeout;
			errorCount = existingPcc.errorCount;
			warningCount = existingPcc.warningCount;
			channelCount = existingPcc.channelCount;
			resetCount = existingPcc.resetCount;
			uptimeSeconds = existingPcc.uptimeSeconds;
			maxRetainedRecords = existingPcc.maxRetainedRecords;
			totalBytesSent = existingPcc.totalBytesSent;
			isLoggingEnabled = existingPcc.isLoggingEnabled;
			totalBytesReceived = existingPcc.totalBytesReceived;
			lastMessageTicks = existingPcc.lastMessageTicks;
			retryIntervalTicks = existingPcc.retryIntervalTicks;
			timeoutTicks = existingPcc.timeoutTicks;
			isSessionOpen = existingPcc.isSessionOpen;
			sessionStartTicks = existingPcc.sessionStartTicks;
			sessionEndTicks = existingPcc.sessionEndTicks;
			connectTimeoutTicks = existingPcc.connectTimeoutTicks;
			idleTimeoutTicks = existingPcc.idleTimeoutTicks;
			isCompressionEnabled = existingPcc.isCompressionEnabled;
			keepAliveTicks = existingPcc.keepAliveTicks;
			reconnectDelayTicks = existingPcc.reconnectDelayTicks;
			backoffTicks = existingPcc.backoffTicks;
			pollIntervalTicks = existingPcc.pollIntervalTicks;
			maxWaitTicks = existingPcc.maxWaitTicks;
			sampleIntervalTicks = existingPcc.sampleIntervalTicks;
			archiveIntervalTicks = existingPcc.archiveIntervalTicks;
			flushIntervalTicks = existingPcc.flushIntervalTicks;
			checkpointTicks = existingPcc.checkpointTicks;
			hostName = existingPcc.hostName;
			userName = existingPcc.userName;
			deviceIdentifier = existingPcc.deviceIdentifier;
			alarmRecipients = existingPcc.alarmRecipients;
			deviceLabel = existingPcc.deviceLabel;
			analogueChannelCount = existingPcc.analogueChannelCount;
			quinaryPort = existingPcc.quinaryPort;
			alarmCheckValue = existingPcc.alarmCheckValue;
			bootLoopEnabled = existingPcc.bootLoopEnabled;
			batteryWarningLevel = existingPcc.batteryWarningLevel;
			isTimeSynchronized = existingPcc.isTimeSynchronized;
			isAutoRestart = existingPcc.isAutoRestart;
			timeAdjustmentMethod = existingPcc.timeAdjustmentMethod;

			// The hardware type is offset from a read base value, so 0, 1 and 2 pick the three IO
			// configuration classes; for example, a type one above the base gives 1 and so
			// IoConfigurationBlue.
			switch ((int)hwType - EmbeddedDataReader.ReadInt32(8527))
			{
				case 0:
					{
						ioConfiguration = new IoConfigurationOrange();
						break;
					}
				case 1:
					{
						ioConfiguration = new IoConfigurationBlue();
						break;
					}
				case 2:
					{
						ioConfiguration = new IoConfigurationGreen();
						break;
					}
			}

			// The handler is attached before any channel is added, so changes raised while
			// channels are added and filled in reach OnChildChanged.
			ioConfiguration.ChannelSpecificsUpdated += OnChildChanged;

			// Channels are rebuilt by channel type from the old allocation rather than copied as
			// objects, so settings held only on the old channel objects are not carried over.
			foreach (IoChannel channel in existingPcc.IoConfiguration.AllocatedIoConfig.Channels)
			{
				// Serial channels are kept only when the protocol they need is listed in
				// ProtocolTypes; all other channels are always added.
				if (channel is SerialIoChannel)
				{
					// Offsets 0 to 2 share one protocol check, offsets 3 to 7 each check their own
					// protocol name, and any other offset is dropped.
					switch ((int)(channel as SerialIoChannel).ChannelType - EmbeddedDataReader.ReadInt32(8531))
					{
						case 0:
						case 1:
						case 2:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(10082)))
								{
									// continue here skips to the next channel of the foreach, so
									// an unsupported serial channel is never added.
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						case 3:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(10095)))
								{
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						case 4:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(10129)))
								{
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						case 5:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(12874)))
								{
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						case 6:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(10108)))
								{
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						case 7:
							{
								if (!ProtocolTypes.Contains(EmbeddedStringReader.ReadString(10156)))
								{
									continue;
								}
								ioConfiguration.AddIo(channel.ChannelType);
								break;
							}
						default:
							{
								// Serial channel types outside the known range are not carried
								// over.
								continue;
							}
					}
				}
				else
				{
					ioConfiguration.AddIo(channel.ChannelType);
				}
			}

			// Called only after every channel has been added, so it sees the complete channel set.
			ioConfiguration.FillInChannelSpecifics();

			// The groups are taken from the source configuration instead of being rebuilt, and the
			// five groups below are looked up by fixed ids.
			groups = existingPcc.groups;

			Group basicGroup = GetGroup(EmbeddedDataReader.ReadInt32(8535));
			Group allGroup = GetGroup(EmbeddedDataReader.ReadInt32(8539));
			Group stackGroup = GetGroup(EmbeddedDataReader.ReadInt32(8543));
			Group securityGroup = GetGroup(EmbeddedDataReader.ReadInt32(8547));
			Group vaGroup = GetGroup(EmbeddedDataReader.ReadInt32(8551));

			//Put Property Changed events in so tat the ui is updated suitably
			basicGroup.PropertyChanged += OnPointPropertyChanged;
			// Every one of the five groups, not just the basic group, forwards its changes to the
			// same handler as the points.
			allGroup.PropertyChanged += OnPointPropertyChanged;
			stackGroup.PropertyChanged += OnPointPropertyChanged;
			securityGroup.PropertyChanged += OnPointPropertyChanged;
			vaGroup.PropertyChanged += OnPointPropertyChanged;

			// Points are copied one by one; a point that is none of binary, analogue, counter or
			// string is not copied.
			points = new List<Point>();
			points.Clear();
			// Subclass tests come before the base class copy, because a Modbus or SDI-12 point
			// would also pass the base type test and lose its subtype if copied as the base type.
			foreach (Point point in existingPcc.Points)
			{
				if (point is BinaryInputPoint)
				{
					if (point is ModbusBinaryInputPoint)
					{
						ModbusBinaryInputPoint modPointCopyBin = new ModbusBinaryInputPoint(point as ModbusBinaryInputPoint);
						modPointCopyBin.PropertyChanged += OnPointPropertyChanged;
						// Event mode is reset only when moving onto the one stack from a different
						// stack; a point already on that stack keeps its mode.
						if ((int)stackState == EmbeddedDataReader.ReadInt32(8555) && (int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8559))
						{
							modPointCopyBin.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8563);
						}
						points.Add(modPointCopyBin);
					}
					else
					{
						BinaryInputPoint pointCopyBin = new BinaryInputPoint(point as BinaryInputPoint);
						pointCopyBin.PropertyChanged += OnPointPropertyChanged;
						// Same rule as the Modbus binary copy, written as two nested tests instead
						// of one combined condition.
						if ((int)stackState == EmbeddedDataReader.ReadInt32(8567))
						{
							if ((int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8571))
							{
								pointCopyBin.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8575);
							}
						}

						points.Add(pointCopyBin);
					}
				}
				else if (point is AnalogueInputPoint)
				{
					if (point is ModbusAnalogueInputPoint)
					{
						ModbusAnalogueInputPoint modPointCopyAna = new ModbusAnalogueInputPoint(point as ModbusAnalogueInputPoint);
						modPointCopyAna.PropertyChanged += OnPointPropertyChanged;
						// Analogue copies of every kind follow the same event mode rule as the
						// binary points.
						if ((int)stackState == EmbeddedDataReader.ReadInt32(8579))
						{
							if ((int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8583))
							{
								modPointCopyAna.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8587);
							}
						}

						points.Add(modPointCopyAna);
					}
					else if (point is SDI12MultidropAnaloguePoint)
					{
						SDI12MultidropAnaloguePoint sdiPointCopyAna = new SDI12MultidropAnaloguePoint(point as SDI12MultidropAnaloguePoint);
						sdiPointCopyAna.PropertyChanged += OnPointPropertyChanged;
						if ((int)stackState == EmbeddedDataReader.ReadInt32(8591))
						{
							if ((int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8595))
							{
								sdiPointCopyAna.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8599);
							}
						}

						points.Add(sdiPointCopyAna);
					}
					else
					{
						AnalogueInputPoint pointCopyAna = new AnalogueInputPoint(point as AnalogueInputPoint);
						pointCopyAna.PropertyChanged += OnPointPropertyChanged;
						if ((int)stackState == EmbeddedDataReader.ReadInt32(8603))
						{
							if ((int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8607))
							{
								pointCopyAna.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8611);
							}
						}

						// Only plain analogue points of nature 0 are re-scaled, using the scale of
						// the RTU analogue at the point's number on the new hardware.
						if (point.Nature == 0)
						{
							// The last argument is a flag read as an integer, where any value
							// other than 0 means true.
							pointCopyAna.SetupInternalScaling
							(
								point.Name,
								point.Nature,
								medinaRtu.Analogues[point.Number].Scale,
								EmbeddedDataReader.ReadInt32(8615) != 0
							);
							// These two values are set after SetupInternalScaling, so the copy
							// ends up with the source's deadband and value change whatever the
							// scaling call set.
							pointCopyAna.LevelChange.LevelDeadbandNoOffset = (point as AnalogueInputPoint).LevelChange.LevelDeadbandNoOffset;
							pointCopyAna.ValueChangeNoOffset = (point as AnalogueInputPoint).ValueChangeNoOffset;
						}

						points.Add(pointCopyAna);
					}
				}
				else if (point is CounterInputPoint)
				{
					if (point is ModbusCounterInputPoint)
					{
						ModbusCounterInputPoint modPointCopyCnt = new ModbusCounterInputPoint(point as ModbusCounterInputPoint);
						modPointCopyCnt.PropertyChanged += OnPointPropertyChanged;
						// Counters reset their event mode on either of two transitions: onto the
						// first stack from another, or onto the second stack from another.
						if (((int)stackState == EmbeddedDataReader.ReadInt32(8619) && (int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8623)) || ((int)stackState == EmbeddedDataReader.ReadInt32(8627) && (int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8631)))
						{
							modPointCopyCnt.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8635);
						}
						points.Add(modPointCopyCnt);
					}
					else
					{
						CounterInputPoint pointCopyCnt = new CounterInputPoint(point as CounterInputPoint);
						pointCopyCnt.PropertyChanged += OnPointPropertyChanged;
						if (((int)stackState == EmbeddedDataReader.ReadInt32(8639) && (int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8643)) || ((int)stackState == EmbeddedDataReader.ReadInt32(8647) && (int)existingPcc.Stack != EmbeddedDataReader.ReadInt32(8651)))
						{
							pointCopyCnt.EventMode = (PointEventModeType)EmbeddedDataReader.ReadInt32(8655);
						}
						points.Add(pointCopyCnt);
					}
				}
				else if (point is StringPoint)
				{
					// String points are copied with no event mode change for any stack.
					if (point is ModbusStringPoint)
					{
						ModbusStringPoint modPointCopyStr = new ModbusStringPoint(point as ModbusStringPoint);
						modPointCopyStr.PropertyChanged += OnPointPropertyChanged;
						points.Add(modPointCopyStr);
					}
					else
					{
						StringPoint pointCopyStr = new StringPoint(point as StringPoint);
						pointCopyStr.PropertyChanged += OnPointPropertyChanged;
						points.Add(pointCopyStr);
					}
				}

			}

			// The dirty flag is set from a read value as the last step, after all the copying
			// above, with any value other than 0 meaning dirty.
			Dirty = EmbeddedDataReader.ReadInt32(8659) != 0;
		}
		#endregion
	}
}
