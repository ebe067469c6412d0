/*
 * Builds a complete default point configuration from the stack type, modem type and hardware type
 * passed to the constructor. Many defaults are read by numeric key from Lookups.IntTable and
 * Lookups.StringTable, and the rest are literals, some of them chosen by stack or modem. The
 * constructor then hooks change notifications from the IO configuration, the five group
 * descriptors and every point it creates. It builds one point per digital, analogue, pulse-counter
 * and string channel of the Rtu made for the hardware type, and finally clears Dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Medina;
using System.Net;

namespace PointCommon
{
    public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Order matters here: the group descriptors get their default variations before the point
        /// loops read them, and Dirty is cleared last. ioConfiguration must not be null, because
        /// its ChannelSpecificsUpdated event is subscribed further down.
        /// </summary>
        public PointConfiguration(IoConfiguration ioConfiguration, StackType stack, HardwareType hwType, ModemType modem)
        {
            // Convert.ToInt16 throws if the text in versionBuilder is not a whole number in the
            // Int16 range of -32768 to 32767.
            PccVersionLatest = Convert.ToInt16(versionBuilder.ToString());
            pccVersion = Lookups.IntTable.ReadInt32(8663);
            stackState = stack;
            // Medina is the only stack that gets two different ports; every other stack uses the
            // same number for both primary and secondary port.
            if (stackState == StackType.Medina)
            {
                primaryPort = 43866;
                secondaryPort = 1079;
            }
            else
            {
                primaryPort = 20000;
                secondaryPort = 20000;
            }
            modemType = modem;
            smsCentreNumber = Lookups.StringTable.ReadString(12901);
            apnName = Lookups.StringTable.ReadString(12918);
            apnUser = Lookups.StringTable.ReadString(12918);
            apnPassword = Lookups.StringTable.ReadString(12921);
            // FtpPassword starts as an empty SecureString, so no password is held until one is
            // appended.
            FtpPassword = new System.Security.SecureString();
            FtpPassword.Clear();
            ftpProtocol = FtpProtocolType.Active;
            tertiaryPort = 20;
            quaternaryPort = 21;
            witsVersion = WitsVersionType.Wits1987;
            bcfType = BcfTypeType.Standard;
            isDiscardEnabled = false;
            logFilePath = Lookups.StringTable.ReadString(1770);
            ScaleBatteryLowVoltageProperties = false;
            // Both scalings use the same linear definition with unit "V"; only the second
            // AnalogueScaling argument differs, read from two different integer keys.
            analogueScalingPrimary = new AnalogueScaling(new PointScalingLinear(false, 58, 165, 0.0, 1.0, "V"), Lookups.IntTable.ReadInt32(8743));
            double VLT = 11.0;
            // The thresholds are stored as text. 11.0.ToString() gives "11" and 10.0.ToString()
            // gives "10", with no decimal part, and the formatting follows the current culture.
            BatteryLowVoltageThreshold = VLT.ToString();
            analogueScalingSecondary = new AnalogueScaling(new PointScalingLinear(false, 58, 165, 0.0, 1.0, "V"), Lookups.IntTable.ReadInt32(8783));
            double VLH = 10.0;
            BatteryLowVoltageHysteresis = VLH.ToString();
            witsLoggingDiscardMode = WitsLoggingDiscardModeType.DiscardNewest;
            retryCount = 100;
            connectionRetryLimit = 5;
            // The SMS recipient list starts with three fixed entries, in this order.
            smsRecipients = new List<string>();
            smsRecipients.Add("statistic");
            smsRecipients.Add("BatteryLowVoltageProperties");
            smsRecipients.Add("device_properties");
            

            ftpDirectory = "statistic";
            // The reconnect interval is three days (days, hours, minutes, seconds) and the poll
            // interval is five minutes.
            reconnectInterval = new TimeSpan(3, 0, 0, 0);
            pollInterval = new TimeSpan(0, 0, 5, 0);
            isFtpPassiveMode = true;
            isGprsEnabled = false;
            DateTime now = DateTime.UtcNow;
            // The current UTC time is truncated to the whole hour, so 14:37:12 becomes 14:00:00.
            // The DateTime built this way has Kind Unspecified, not Utc.
            lastSyncTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
            gprsApnList = new List<string>();
            gprsApnList.Clear();
            // With no modem, the APN list holds two entries and the operator code is a literal.
            // With a modem, "ChannelSpecifics" always comes first, "GsmNumbers" is added for every
            // stack except FTP, and only FTP reads its operator code from the string table.
            if (modemType == ModemType.None)
            {
                gprsApnList.Add("CommsStopped");
                gprsApnList.Add("Date");
                this.gsmOperatorCode = "CommsStopped";
            }
            else
            {
                gprsApnList.Add("ChannelSpecifics");
                if (stackState != StackType.FTP)
                {
                    gprsApnList.Add("GsmNumbers");
                }
                if (stackState == StackType.FTP)
                {
                    this.gsmOperatorCode = Lookups.StringTable.ReadString(12867);
                }
                else
                {
                    this.gsmOperatorCode = "ChannelSpecifics";
                }
            }
            gsmNumbers = new GsmNumberCollection();
            gsmNumbers.Clear();
            gprsNumbers = new GprsNumberCollection();
            gprsNumbers.Clear();
            // IPAddress.Parse throws FormatException on text that is not an IP address. The
            // primary server URL, by contrast, is kept as a host:port string and is not parsed
            // here.
            remoteEndPoint = new IPEndPoint(IPAddress.Parse("203.0.113.10"), 10001);
            primaryServerUrl = "203.0.113.20:2010";
            secondaryServerUrl = Lookups.StringTable.ReadString(13027);
            backupServerUrl = Lookups.StringTable.ReadString(13036);
            antennaSelection = AntennaSelectionType.Internal;
            // The modem enum is compared by its integer value with a table entry. A match selects
            // one threshold key and any other modem selects the other; either value is cast to
            // uint.
            if ((int) modem == Lookups.IntTable.ReadInt32(8875))
            {
                signalThreshold = (uint) Lookups.IntTable.ReadInt32(8879);
            }
            else
            {
                signalThreshold = (uint) Lookups.IntTable.ReadInt32(8883);
            }
            radioBand = RadioBandType.Gsm900;
            authenticationType = AuthenticationType.None;
            simPin = "";
            _networkOperatorSelection = NetworkOperatorSelectionType.Automatic;
            txPowerLevel = 300;
            rxGainLevel = 12980;
            maxPacketSize = 0;
            minPacketSize = 0;
            packetRetryLimit = 0;
            bufferSize = 0;
            frameCount = (uint) Lookups.IntTable.ReadInt32(8923);
            // The heartbeat is one second short of a full day, the status interval is 15 minutes
            // and the data timeout is one minute.
            heartbeatInterval = new TimeSpan(23, 59, 59);
            statusInterval = new TimeSpan(0, 15, 0);
            sequenceNumber = 120;
            dataTimeout = new TimeSpan(0, 1, 0);
            errorCount = 60;
            // This switches on the Modem property rather than the modem argument, and it runs
            // after modemType has been assigned. With a modem present, Medina gets 20, the five
            // listed stacks get 15, and any other stack value falls to the default of 60.
            switch (Modem)
            {
                case ModemType.None:
                    warningCount = 0;
                    break;

                default:
                    switch (stackState)
                    {
                        case StackType.Any:
                        case StackType.DNP3:
                        case StackType.FTP:
                        case StackType.Standalone:
                        case StackType.WITS:
                            warningCount = 15;
                            break;

                        case StackType.Medina:
                            warningCount = 20;
                            break;

                        default:
                            warningCount = 60;
                            break;
                    }
                    break;
            }
            channelCount = 60;
            resetCount = 1;
            uptimeSeconds = 50;
            maxRetainedRecords = 0;
            // Each value is read as Int32 and cast to ulong. In the default unchecked context a
            // negative entry such as -1 becomes 18446744073709551615.
            totalBytesSent = (ulong) Lookups.IntTable.ReadInt32(9007);
            // A boolean default is true for any non-zero table value and false only for zero.
            isLoggingEnabled = Lookups.IntTable.ReadInt32(9011) != 0;
            totalBytesReceived = (ulong) Lookups.IntTable.ReadInt32(9015);
            lastMessageTicks = (ulong) Lookups.IntTable.ReadInt32(9019);
            retryIntervalTicks = (ulong) Lookups.IntTable.ReadInt32(9023);
            timeoutTicks = (ulong) Lookups.IntTable.ReadInt32(9027);
            isSessionOpen = Lookups.IntTable.ReadInt32(9031) != 0;
            sessionStartTicks = (ulong) Lookups.IntTable.ReadInt32(9035);
            sessionEndTicks = (ulong) Lookups.IntTable.ReadInt32(9039);
            connectTimeoutTicks = (ulong) Lookups.IntTable.ReadInt32(9043);
            idleTimeoutTicks = (ulong) Lookups.IntTable.ReadInt32(9047);
            isCompressionEnabled = Lookups.IntTable.ReadInt32(9051) != 0;
            keepAliveTicks = (ulong) Lookups.IntTable.ReadInt32(9055);
            reconnectDelayTicks = (ulong) Lookups.IntTable.ReadInt32(9059);
            backoffTicks = (ulong) Lookups.IntTable.ReadInt32(9063);
            pollIntervalTicks = (ulong) Lookups.IntTable.ReadInt32(9067);
            maxWaitTicks = (ulong) Lookups.IntTable.ReadInt32(9071);
            sampleIntervalTicks = (ulong) Lookups.IntTable.ReadInt32(9075);
            archiveIntervalTicks = (ulong) Lookups.IntTable.ReadInt32(9079);
            flushIntervalTicks = (ulong) Lookups.IntTable.ReadInt32(9083);
            checkpointTicks = (ulong) Lookups.IntTable.ReadInt32(9087);
            hostName = Lookups.StringTable.ReadString(12901);
            userName = Lookups.StringTable.ReadString(13052);
            deviceIdentifier = Lookups.StringTable.ReadString(13061);
            // Six alarm recipients are added in key order, so their positions in the list follow
            // the order of these reads.
            alarmRecipients = new List<string>();
            alarmRecipients.Add(Lookups.StringTable.ReadString(1753));
            alarmRecipients.Add(Lookups.StringTable.ReadString(1776));
            alarmRecipients.Add(Lookups.StringTable.ReadString(1790));
            alarmRecipients.Add(Lookups.StringTable.ReadString(1808));
            alarmRecipients.Add(Lookups.StringTable.ReadString(1824));
            alarmRecipients.Add(Lookups.StringTable.ReadString(1854));
            deviceLabel = Lookups.StringTable.ReadString(1790);
            // The ushort casts keep only the low 16 bits in an unchecked context, so a table value
            // of 65537 would become 1.
            analogueChannelCount = (ushort) Lookups.IntTable.ReadInt32(9091);
            quinaryPort = (ushort) Lookups.IntTable.ReadInt32(9095);
            alarmCheckValue = (ushort) Lookups.IntTable.ReadInt32(9099);
            bootLoopEnabled = Lookups.IntTable.ReadInt32(9103) != 0;
            batteryWarningLevel = (ushort) Lookups.IntTable.ReadInt32(9107);
            isTimeSynchronized = Lookups.IntTable.ReadInt32(9111) != 0;
            timeAdjustmentMethod = TimeAdjustmentMethodType.SetTime;
            // The reference is stored before subscribing, so OnChildChanged is attached to the
            // same IO configuration object the instance keeps.
            this.ioConfiguration = ioConfiguration;
            this.ioConfiguration.ChannelSpecificsUpdated += OnChildChanged;
            ProtocolTypes = new List<string>();
            SerialStandards = new List<string>();
            // groups is assigned before the five GetGroup calls that fetch the descriptors used to
            // build the points.
            groups = GroupAndVariation.GetNonEventGroupsList();
            Group binaryInputsDescriptor = GetGroup(Lookups.IntTable.ReadInt32(9119));
            Group analogueInputsDescriptor = GetGroup(Lookups.IntTable.ReadInt32(9123));
            Group counterInputsDescriptor = GetGroup(Lookups.IntTable.ReadInt32(9127));
            Group normalPointsDescriptor = GetGroup(Lookups.IntTable.ReadInt32(9131));
            Group stringInputsDescriptor = GetGroup(Lookups.IntTable.ReadInt32(9135));

            // These defaults must be set before the loops below, because every point constructor
            // receives the descriptor's DefaultVariation, DefaultEventVariation and
            // DefaultEventClass. The normal-points descriptor takes both of its variations from
            // the table instead of fixed enum values.
            binaryInputsDescriptor.DefaultVariation = ((int) GroupAndVariation.VariationType.NoVariation);
            binaryInputsDescriptor.DefaultEventVariation = ((int) GroupAndVariation.VariationType.BinaryInput_WithTime);
            analogueInputsDescriptor.DefaultVariation = ((int) GroupAndVariation.VariationType.NoVariation);
            analogueInputsDescriptor.DefaultEventVariation = ((int) GroupAndVariation.VariationType.AnalogueInput_WithoutTime);
            counterInputsDescriptor.DefaultVariation = ((int) GroupAndVariation.VariationType.CounterInput_WithoutTime);
            counterInputsDescriptor.DefaultEventVariation = ((int) GroupAndVariation.VariationType.CounterInput_WithTime);
            normalPointsDescriptor.DefaultVariation = Lookups.IntTable.ReadInt32(9163);
            normalPointsDescriptor.DefaultEventVariation = Lookups.IntTable.ReadInt32(9167);
            stringInputsDescriptor.DefaultVariation = ((int) GroupAndVariation.VariationType.CounterInput_WithoutTime);
            
            // The descriptors and every point created below share the single
            // OnPointPropertyChanged handler.
            binaryInputsDescriptor.PropertyChanged += OnPointPropertyChanged;
            analogueInputsDescriptor.PropertyChanged += OnPointPropertyChanged;
            counterInputsDescriptor.PropertyChanged += OnPointPropertyChanged;
            normalPointsDescriptor.PropertyChanged += OnPointPropertyChanged;
            stringInputsDescriptor.PropertyChanged += OnPointPropertyChanged;

            points = new List<Point>();
            points.Clear();
            // The Rtu made for this hardware type supplies four arrays. Points are appended in
            // array order and in this sequence: digitals, then analogues, then pulse counters,
            // then strings. An empty array simply adds no points of that kind.
            Rtu rtu = Rtu.Factory(hwType, Lookups.IntTable.ReadInt32(9175));
            for (int i = 0; i < rtu.Digitals.Length; i++)
            {
                // Accumulated channels become Modbus point types, which take no nature argument.
                // Every other nature is cast to Point.PointNature and passed to the plain point
                // type.
                if (rtu.Digitals[i].Nature == PointNature.Accumulated)
                {
                    ModbusBinaryInputPoint mbp = new ModbusBinaryInputPoint(
                        binaryInputsDescriptor.Number,
                        rtu.Digitals[i].Number,
                        binaryInputsDescriptor.DefaultVariation,
                        binaryInputsDescriptor.DefaultEventVariation,
                        binaryInputsDescriptor.DefaultEventClass,
                        rtu.Digitals[i].Name,
                        rtu.Digitals[i].DescriptionShort,
                        rtu.Digitals[i].DescriptionLong);
                    
                    mbp.PropertyChanged += OnPointPropertyChanged;
                    // Under the WITS stack, binary points report on change; under any other stack
                    // they keep whatever event mode their constructor set.
                    if (stackState == StackType.WITS)
                    {
                        mbp.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(mbp);
                }
                else
                {
                    BinaryInputPoint binaryPoint = new BinaryInputPoint(
                        binaryInputsDescriptor.Number,
                        rtu.Digitals[i].Number,
                        binaryInputsDescriptor.DefaultVariation,
                        binaryInputsDescriptor.DefaultEventVariation,
                        binaryInputsDescriptor.DefaultEventClass,
                        rtu.Digitals[i].Name,
                        rtu.Digitals[i].DescriptionShort,
                        rtu.Digitals[i].DescriptionLong,
                        (Point.PointNature)rtu.Digitals[i].Nature);
                    binaryPoint.PropertyChanged += OnPointPropertyChanged;
                    if (stackState == StackType.WITS)
                    {
                        binaryPoint.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(binaryPoint);
                }
            }
            for (int i = 0; i < rtu.Analogues.Length; i++)
            {
                // Analogue channels follow the same split as the digitals, using the analogue
                // descriptor's number and variations.
                if (rtu.Analogues[i].Nature == PointNature.Accumulated)
                {
                    ModbusAnalogueInputPoint mbp = new ModbusAnalogueInputPoint(
                        analogueInputsDescriptor.Number,
                        rtu.Analogues[i].Number,
                        analogueInputsDescriptor.DefaultVariation,
                        analogueInputsDescriptor.DefaultEventVariation,
                        analogueInputsDescriptor.DefaultEventClass,
                        rtu.Analogues[i].Name,
                        rtu.Analogues[i].DescriptionShort,
                        rtu.Analogues[i].DescriptionLong);
                    mbp.PropertyChanged += OnPointPropertyChanged;

                    if (stackState == StackType.WITS)
                    {
                        mbp.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(mbp);
                }
                else
                {
                    // Only the non-accumulated analogue point receives the channel's Scale; the
                    // Modbus analogue constructor is not given one.
                    AnalogueInputPoint analoguePoint = new AnalogueInputPoint(
                        analogueInputsDescriptor.Number,
                        rtu.Analogues[i].Number,
                        analogueInputsDescriptor.DefaultVariation,
                        analogueInputsDescriptor.DefaultEventVariation,
                        analogueInputsDescriptor.DefaultEventClass,
                        rtu.Analogues[i].Name,
                        rtu.Analogues[i].DescriptionShort,
                        rtu.Analogues[i].DescriptionLong,
                        (Point.PointNature)rtu.Analogues[i].Nature,
                        rtu.Analogues[i].Scale);
                    // The handler is attached before the event mode is changed, so a
                    // property-change notification raised by setting EventMode would reach
                    // OnPointPropertyChanged.
                    analoguePoint.PropertyChanged += OnPointPropertyChanged;

                    if (stackState == StackType.WITS)
                    {
                        analoguePoint.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(analoguePoint);
                }
            }
            for (int i = 0; i < rtu.PulseCounters.Length; i++)
            {
                // Pulse counters use the counter descriptor and split on Accumulated nature in the
                // same way as the other channel kinds.
                if (rtu.PulseCounters[i].Nature == PointNature.Accumulated)
                {
                    ModbusCounterInputPoint mbp = new ModbusCounterInputPoint(
                        counterInputsDescriptor.Number,
                        rtu.PulseCounters[i].Number,
                        counterInputsDescriptor.DefaultVariation,
                        counterInputsDescriptor.DefaultEventVariation,
                        counterInputsDescriptor.DefaultEventClass,
                        rtu.PulseCounters[i].Name,
                        rtu.PulseCounters[i].DescriptionShort,
                        rtu.PulseCounters[i].DescriptionLong);
                    mbp.PropertyChanged += OnPointPropertyChanged;

                    // Counters switch to on-change events under both WITS and Medina, whereas
                    // binary and analogue points do so only under WITS.
                    if ((stackState == StackType.WITS) || (stackState == StackType.Medina))
                    {
                        mbp.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(mbp);
                }
                else
                {
                    CounterInputPoint counterPoint = new CounterInputPoint(
                        counterInputsDescriptor.Number,
                        rtu.PulseCounters[i].Number,
                        counterInputsDescriptor.DefaultVariation,
                        counterInputsDescriptor.DefaultEventVariation,
                        counterInputsDescriptor.DefaultEventClass,
                        rtu.PulseCounters[i].Name,
                        rtu.PulseCounters[i].DescriptionShort,
                        rtu.PulseCounters[i].DescriptionLong,
                        (Point.PointNature)rtu.PulseCounters[i].Nature);
                    counterPoint.PropertyChanged += OnPointPropertyChanged;

                    if ((stackState == StackType.WITS) || (stackState == StackType.Medina))
                    {
                        counterPoint.EventMode = PointEventModeType.OnChange;
                    }
                    points.Add(counterPoint);
                }
            }
            // String points get no event mode assignment under any stack, so they keep the mode
            // their constructors set.
            for (int i = 0; i < rtu.Strings.Length; i++)
            {
                if (rtu.Strings[i].Nature == PointNature.Accumulated)
                {

                    ModbusStringPoint mbp = new ModbusStringPoint(
                        stringInputsDescriptor.Number,
                        rtu.Strings[i].Number,
                        stringInputsDescriptor.DefaultVariation,
                        stringInputsDescriptor.DefaultEventVariation,
                        stringInputsDescriptor.DefaultEventClass,
                        rtu.Strings[i].Name,
                        rtu.Strings[i].DescriptionShort,
                        rtu.Strings[i].DescriptionLong);
                    mbp.PropertyChanged += OnPointPropertyChanged;
                    points.Add(mbp);
                }
                else
                {
                    StringPoint stringPoint = new StringPoint(
                        stringInputsDescriptor.Number,
                        rtu.Strings[i].Number,
                        stringInputsDescriptor.DefaultVariation,
                        stringInputsDescriptor.DefaultEventVariation,
                        stringInputsDescriptor.DefaultEventClass,
                        rtu.Strings[i].Name,
                        rtu.Strings[i].DescriptionShort,
                        rtu.Strings[i].DescriptionLong,
                        (Point.PointNature)rtu.Strings[i].Nature);
                    stringPoint.PropertyChanged += OnPointPropertyChanged;
                    points.Add(stringPoint);
                }
            }

            // After construction both lists are empty new instances.
            SerialStandards = new List<string>();
            ProtocolTypes = new List<string>();

            // Dirty is cleared as the final step, so a freshly built configuration starts out
            // unmodified, whatever the earlier property assignments and change handlers may have
            // set it to.
            Dirty = false;
        }
    }
}
