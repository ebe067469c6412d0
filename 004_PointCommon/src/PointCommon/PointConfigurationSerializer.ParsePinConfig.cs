/*
 * Reads one pin's section of a line-based configuration text. Parsing starts at the pin's
 * "Pin<n>Type:" line, checks the section against the channel already allocated in config for
 * channelNum, and writes the file's settings onto that channel object. It first validates the pin
 * number and type, then branches on the resolved type. Each branch casts the allocated channel to
 * the class that type needs and reads that type's keys in a fixed order; serial (Uart) pins also
 * switch the serial channel type and fill a fresh protocol object. The line index moves forward
 * through SkipBlankLines and ReadCapturedValue, and the final index is returned so the caller
 * continues from there. Two flags are shared with the caller by reference: writeConfigNeeded sets
 * how strictly the type is checked and is passed on to MatchesKeyPrefix, and resetLogFile is only
 * ever set to true here, for the Modbus setting combinations that are logged as not selectable or
 * reset.
 */
using System;
using System.Text.RegularExpressions;

using log4net;

using Medina;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        /// <summary>
        /// Takes the index of the pin's Type line and returns the index at which the caller should
        /// continue. Failures come in two kinds. ConfigFileFormatException, carrying the offending
        /// line, is raised for text that does not match an expected pattern or a type that does not
        /// fit the allocated channel class. InvalidOperationException is raised for well-formed
        /// text that disagrees with the allocated configuration: the pin type, the PDB name or the
        /// resulting serial channel type.
        /// </summary>
        private static int ParsePinConfig(String[] lines, int i, PointConfiguration config, int channelNum,
                                          ref Boolean writeConfigNeeded, ref Boolean resetLogFile)
        {
            #region Validate args
            Match match;
            // The expected "Pin<n>" key is derived from the console channel number through
            // IoConfig, so channelNum decides which pin section must start here; the error
            // messages report both numbers.
            int pinNum = IoConfig.GetPinNumber(channelNum);

            String pinPattern = "Pin" + pinNum + "Type:";
            // Regex.IsMatch is not anchored, so the key only has to appear somewhere in the line.
            // For pinNum 3, "Pin3Type:5" passes while "Pin4Type:5" fails, which is how a pin
            // section out of sequence is caught.
            if (!Regex.IsMatch(lines[i], pinPattern) )
            {
                throw new ConfigFileFormatException("The specified Pin number: Pin " + pinNum
                               + " does not match the expected pattern of: " + pinPattern
                               + " Check pin numbering is sequential.", lines[i]);
            }

            // Every field below is read from whatever index SkipBlankLines returns, so lines[i]
            // must hold the next expected key after each such call; the anchored Type pattern that
            // follows is matched against lines[i] at this index.
            i = SkipBlankLines(lines, i);
                        
            ///////////////////////////
            // Pin-Type validation
            match = Regex.Match(lines [i], "^Pin\\d+Type:(?<type>\\d+)$");
            PinType pinType;
            if( match.Success ){
                // Only digits are accepted, and the number is cast straight to PinType with no
                // range check, so a value with no named member goes on to ResolvePinType and the
                // switch as it is. A digit string beyond Int32 makes Convert.ToInt32 throw
                // OverflowException, which is not wrapped in ConfigFileFormatException.
                pinType = (PinType) Convert.ToInt32( match.Groups["type"].Value );
            }
            else{
                throw new ConfigFileFormatException(
                    string.Format("Failed to convert pin-type to number. The pin type specified was not valid."), lines[i]);
            }

            // ResolvePinType may replace the file's type based on the pin number; every later
            // check and the switch use the resolved value, not the raw number from the file.
            pinType = ResolvePinType(pinNum, pinType);

            // configured is the use the allocated configuration already gives this channel. Its
            // numeric value also indexes IoConfig.ChannelPrefix, both in the error texts and in
            // the PDB-name checks below.
            PinType configured = config.IoConfiguration.AllocatedIoConfig.GetPinUse( channelNum );
            
            // When writeConfigNeeded is true, the file's type must equal the allocated one
            // exactly.
            if( writeConfigNeeded )
            {
                if( pinType != configured ){
                    throw new InvalidOperationException( "Invalid Pin Type: Pin " + pinNum + " (Console ID " + channelNum + 
                                                " - " + IoConfig.ChannelPrefix[(int)configured] + ") configuration expects type " + configured + "." +
                                                " Set " + pinType + "." );
                }
            }
            else
            {
                // When writeConfigNeeded is false, a mismatch is rejected here only if either side
                // is PointOutput or NotUsed. Other differing types pass, and the switch then
                // decides: it casts the allocated channel to the class the file's type needs and
                // reports a failed cast as a format error.
                if( pinType == PinType.PointOutput ||
                    pinType == PinType.NotUsed ||
                    configured == PinType.PointOutput ||
                    configured == PinType.NotUsed )
                {
                    if( pinType != configured ){
                        throw new InvalidOperationException( "Invalid Pin Type: Pin " + pinNum + " (Console ID " + channelNum + 
                                                 " - " + IoConfig.ChannelPrefix[(int)configured] + ") configuration expects type " + configured + "." +
                                                 " Set " + pinType + "." );
                    }
                }
            }

            // The index is stepped again before type-specific reading starts; each section below
            // first matches the Name pattern against lines[i].
            i = SkipBlankLines(lines, i);
            #endregion

            #region Regenerate each comma-separated configurable channel-detail


			// Each handled section reads the name and then that type's settings, writing values
			// straight onto the channel object held in config. Keys guarded only by if
			// (match.Success) are optional; when such a key is absent, i is left unchanged so the
			// caller sees that line. Keys whose else branch throws are required.
			switch( pinType ){
				case PinType.DigitalInput:
                    // The allocated channel must be a DigitalIoChannel. Otherwise the as-cast
                    // gives null and a format error is thrown.
                    DigitalIoChannel digitalIoChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as DigitalIoChannel;
                    if( digitalIoChannel == null ){
                        throw new ConfigFileFormatException("Pin" + pinNum + " type " + pinType + " does not match the allocated channel type " + configured + ".", lines[i]);
                    }

                    ///////////////////////////
                    // Pin-Name
                    match = Regex.Match(lines[i], "^Pin\\d+Type:(?<Name>.*)$");
                    // name is declared in this section but also used by the later sections,
                    // because a whole switch block is one scope in C#; each section assigns it
                    // before use.
                    String name;
                    if( match.Success ){
                        name = match.Groups["Name"].Value;
                    }
                    else{
                        throw new ConfigFileFormatException("Pin cell-index: " + (i+8)
                                             + " does not match the expected pattern of: " + "^Pin\\d+Type:(<Name>.*?)$", lines[i]);
                    }

                    // The Name pattern captures everything after "Type:" on the current line.
                    // MatchesKeyPrefix receives that text together with the channel's PdbName and
                    // the configured type's prefix. It takes writeConfigNeeded by reference, so it
                    // can change the flag the caller sees. A false result is raised as
                    // InvalidOperationException, and the same check is repeated in each channel
                    // section below.
                    if( !MatchesKeyPrefix(name, digitalIoChannel.PdbName, IoConfig.ChannelPrefix[(int)configured], ref writeConfigNeeded ) ){
                        throw new System.InvalidOperationException( "Invalid PDB Name. Channel " + channelNum +
                                            " (Pin " + pinNum + ") mismatched PDB name in configuration" +
                                            ": Expected (" + name + ") Got (" + digitalIoChannel.PdbName + ")" );
                    }

                    i = SkipBlankLines(lines, i);
        
                    ///////////////////////////
                    // Debounce
                    match = Regex.Match(lines[i], "^Pin(?<Pin>\\d+)DebounceValue:(?<DebounceValue>\\d+)$");
                    // The debounce key is optional, and its captured pin number is never compared
                    // with pinNum, so a DebounceValue line for any pin at this index is taken for
                    // this one.
                    if( match.Success ){
                        // Convert.ToUInt32 accepts 0 to 4294967295; a larger number throws
                        // OverflowException here, which, unlike the counter values below, is not
                        // wrapped.
                        UInt32 dv = Convert.ToUInt32( match.Groups["DebounceValue"].Value );
                        digitalIoChannel.DebounceValue = dv;

                        i = SkipBlankLines(lines, i);
                    }
                    break;
                    
                case PinType.DigitalOutput:
                    // DigitalOutput pins are rejected outright. The message appends the current
                    // index with no separator, so at index 40 it reads "Not implemented40".
                    throw new ConfigFileFormatException("Not implemented" + i, lines[i]);

                // PassiveLoop and AnalogueInput share one path: both need a
                // PassiveAnalogueIoChannel, and only the name is read, so this section consumes no
                // setting lines.
                case PinType.PassiveLoop:
                case PinType.AnalogueInput:
                    PassiveAnalogueIoChannel passiveChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as PassiveAnalogueIoChannel;
                    if( passiveChannel == null ){
                        throw new ConfigFileFormatException("Pin" + pinNum + " type " + pinType + " does not match the allocated channel type " + configured + ".", lines[i]);
                    }

                    ///////////////////////////
                    // Pin-Name
                    match = Regex.Match(lines[i], "^Pin\\d+Type:(?<Name>.*)$");
                    if( match.Success ){
                        name = match.Groups["Name"].Value;
                    }
                    else{
                        throw new ConfigFileFormatException("Pin cell-index: " + (i+8)
                                             + " does not match the expected pattern of: " + "^Pin\\d+Type:(<Name>.*?)$", lines[i]);
                    }

                    if( !MatchesKeyPrefix(name, passiveChannel.PdbName, IoConfig.ChannelPrefix[(int)configured], ref writeConfigNeeded ) ){
                        throw new System.InvalidOperationException( "Invalid PDB Name. Channel " + channelNum +
                                            " (Pin " + pinNum + ") mismatched PDB name in configuration" +
                                            ": Expected (" + name + ") Got (" + passiveChannel.PdbName + ")" );
                    }

                    i = SkipBlankLines(lines, i);
                    break;
                    
                // ActiveLoop and both AI supply types need an ActiveAnalogueIoChannel and may
                // carry one optional SettleTime value after the name.
                case PinType.ActiveLoop:
		        case PinType.AiSupply1:
                case PinType.AiSupply2:
                    ActiveAnalogueIoChannel activeChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as ActiveAnalogueIoChannel;
                    if( activeChannel == null ){
                        throw new ConfigFileFormatException("Pin" + pinNum + " type " + pinType + " does not match the allocated channel type " + configured + ".", lines[i]);
                    }

                    ///////////////////////////
                    // Pin-Name
                    match = Regex.Match(lines[i], "^Pin\\d+Type:(?<Name>.*)$");
                    if( match.Success ){
                        name = match.Groups["Name"].Value;
                    }
                    else{
                        throw new ConfigFileFormatException("Pin cell-index: " + (i+8)
                                             + " does not match the expected pattern of: " + "^Pin\\d+Type:(<Name>.*?)$", lines[i]);
                    }

                    if( !MatchesKeyPrefix(name, activeChannel.PdbName, IoConfig.ChannelPrefix[(int)configured], ref writeConfigNeeded ) ){
                        throw new System.InvalidOperationException( "Invalid PDB Name. Channel " + channelNum +
                                            " (Pin " + pinNum + ") mismatched PDB name in configuration" +
                                            ": Expected (" + name + ") Got (" + activeChannel.PdbName + ")" );
                    }

                    i = SkipBlankLines(lines, i);

                    ///////////////////////////
                    // Settle time
                    match = Regex.Match(lines[i], "^Pin" + pinNum + "SettleTime:(?<SettleTime>\\d+)$");
                    // Unlike the other optional keys, the SettleTime pattern is built from pinNum,
                    // so only this pin's own key matches. For pin 5, "Pin5SettleTime:200" sets
                    // SettleTime to 200, while "Pin6SettleTime:200" is left unread for the caller.
                    if( match.Success ){
                        UInt32 st = Convert.ToUInt32( match.Groups["SettleTime"].Value );
                        activeChannel.SettleTime = st;

                        i = SkipBlankLines(lines, i);
                    }

                    break;

                case PinType.CounterInput:
                    // Counter pins take up to three optional values in the fixed order
                    // InitialValue, RollOverValue, DebounceValue, and each is tried only at the
                    // current index. If the file lists RollOverValue first, it is read, and the
                    // InitialValue line after it then matches nothing in this section and is left
                    // for the caller.
                    CounterIoChannel counterChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as CounterIoChannel;
                    if( counterChannel == null ){
                        throw new ConfigFileFormatException("Pin" + pinNum + " type " + pinType + " does not match the allocated channel type " + configured + ".", lines[i]);
                    }

                    ///////////////////////////
                    // Pin-Name
                    match = Regex.Match(lines[i], "^Pin\\d+Type:(?<Name>.*)$");
                    if( match.Success ){
                        name = match.Groups["Name"].Value;
                    }
                    else{
                        throw new ConfigFileFormatException("Pin cell-index: " + (i+8)
                                             + " does not match the expected pattern of: " + "^Pin\\d+Type:(<Name>.*?)$", lines[i]);
                    }

                    if( !MatchesKeyPrefix(name, counterChannel.PdbName, IoConfig.ChannelPrefix[(int)configured], ref writeConfigNeeded ) ){
                        throw new System.InvalidOperationException( "Invalid PDB Name. Channel " + channelNum +
                                            " (Pin " + pinNum + ") mismatched PDB name in configuration" +
                                            ": Expected (" + name + ") Got (" + counterChannel.PdbName + ")" );
                    }

                    i = SkipBlankLines(lines, i);

                    ///////////////////////////
                    // Initial-Value
                    match = Regex.Match(lines[i], "^Pin\\d+InitialValue:(?<InitialValue>\\d+)$");
                    if( match.Success ){
                        // The try covers both the conversion and the index step. An overflow, or
                        // any exception from SkipBlankLines, therefore surfaces as a
                        // ConfigFileFormatException carrying the current line.
                        try
                        {
                            UInt32 iv = Convert.ToUInt32( match.Groups["InitialValue"].Value );
                            counterChannel.InitialValue = iv;
                        
                            i = SkipBlankLines(lines, i);
                        }
                        catch (Exception)
                        {
                            throw new ConfigFileFormatException("Failed to convert pin InitialValue (pulse count)" +
                                                " to number. The pin count value specified was not valid." + i, lines[i]);
                        }
                    }

                    ///////////////////////////
                    // Rollover-Value
                    match = Regex.Match(lines[i], "^Pin\\d+RollOverValue:(?<RolloverValue>\\d+)$");
                    // This key is handled the same way as InitialValue: it is optional and its
                    // conversion is wrapped. The pattern is case-sensitive, so the file must spell
                    // the key "RollOverValue".
                    if( match.Success ){
                        try
                        {
                            UInt32 rv = Convert.ToUInt32( match.Groups["RolloverValue"].Value );
                            counterChannel.RolloverValue = rv;
                        
                            i = SkipBlankLines(lines, i);
                        }
                        catch (Exception)
                        {
                            throw new ConfigFileFormatException("Failed to convert pin RollOverValue (pulse count)" +
                                                " to number. The pin rollover-value specified was not valid." + i, lines[i]);
                        }
                    }

                    ///////////////////////////
                    // Debounce
                    match = Regex.Match(lines[i], "^Pin\\d+DebounceValue:(?<DebounceValue>\\d+)$");
                    // Counter debounce is read like the digital one, and a conversion overflow is
                    // not wrapped.
                    if( match.Success ){
                        UInt32 dv = Convert.ToUInt32( match.Groups["DebounceValue"].Value );
                        counterChannel.DebounceValue = dv;

                        i = SkipBlankLines(lines, i);
                    }
                    break;

                case PinType.Uart:
                    // Serial pins need a SerialIoChannel. The section requires a ChannelType line
                    // and switches the serial channel type to it. It then reads further protocol
                    // settings only for the Modbus, SDI-12 and SDI-12 multidrop protocols.
                    SerialIoChannel uartChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as SerialIoChannel;
                    if( uartChannel == null ){
                        throw new ConfigFileFormatException("Pin" + pinNum + " type " + pinType + " does not match the allocated channel type " + configured + ".", lines[i]);
                    }

                    // Fresh protocol objects are created here and filled from the file. The chosen
                    // one is assigned to the channel at the end of its branch, replacing the
                    // protocol object the re-fetched channel held. Any property not read from the
                    // file therefore keeps the fresh object's value, not the channel's previous
                    // one.
                    SerialProtocolModbus modbus = new SerialProtocolModbus();
                    SerialProtocolSdi12 sdi12 = new SerialProtocolSdi12();
                    SerialProtocolDorsaNix dorsaNix = new SerialProtocolDorsaNix();
                    SerialProtocolPeldevexCT peldevex = new SerialProtocolPeldevexCT();
                    SerialProtocolMainstream mainstream = new SerialProtocolMainstream();
                    SerialProtocolSdi12Multidrop sdi12Multidrop = new SerialProtocolSdi12Multidrop();

                    ///////////////////////////
                    // Pin-Name
                    match = Regex.Match(lines[i], "^Pin\\d+Type:(?<Name>.*)$");
                    if( match.Success ){
                        name = match.Groups["Name"].Value;
                    }
                    else{
                        throw new ConfigFileFormatException("Pin cell-index: " + (i+8)
                                             + " does not match the expected pattern of: " + "^Pin\\d+Type:(<Name>.*?)$", lines[i]);
                    }

                    if( !MatchesKeyPrefix(name, uartChannel.PdbName, IoConfig.ChannelPrefix[(int)configured], ref writeConfigNeeded ) ){
                        throw new System.InvalidOperationException( "Invalid PDB Name. Channel " + channelNum +
                                            " (Pin " + pinNum + ") mismatched PDB name in configuration" +
                                            ": Expected (" + name + ") Got (" + uartChannel.PdbName + ")" );
                    }

                    i = SkipBlankLines(lines, i);

                    ///////////////////////////
                    // Channel-Type
                    match = Regex.Match(lines[i], "^Pin\\d+ChannelType:(?<ChannelType>\\d+)$");
                    if( match.Success ){
                        // Convert.ToUInt16 throws OverflowException above 65535, and values from 9
                        // to 65535 reach the default case and are rejected as a format error.
                        UInt16 uart_type = Convert.ToUInt16( match.Groups["ChannelType"].Value );
                        ChannelType channelType;
                        // The file number maps to a channel type: 0 StopChannel, 1 SDI12, 2
                        // Modbus, 3 DorsaNix, 4 PeldevexCT, 5 Mainstream, 6 Macroview, 7
                        // Fast, 8 SDI12Multidrop.
                        switch( uart_type ){
                            case 0:
                                channelType = ChannelType.StopChannel;
                                break;
                            case 1:
                                channelType = ChannelType.SDI12;
                                break;
                            case 2:
                                channelType = ChannelType.Modbus;
                                break;
                            case 3:
                                channelType = ChannelType.DorsaNix;
                                break;
                            case 4:
                                channelType = ChannelType.PeldevexCT;
                                break;
                            case 5:
                                channelType = ChannelType.Mainstream;
                                break;
                            case 6:
                                channelType = ChannelType.Macroview;
                                break;
                            case 7:
                                channelType = ChannelType.Fast;
                                break;
                            case 8:
                                channelType = ChannelType.SDI12Multidrop;
                                break;
                            default:
                                throw new ConfigFileFormatException( "Pin ChannelType: " + uart_type + " not recognised - shouldn't happen");
                        }

                        // The serial type is changed through config.IoConfiguration as a whole;
                        // this call receives the type only, not channelNum.
                        config.IoConfiguration.ChangeSerialChannelType(channelType);

                        // We have to re-get the SerialProtocol.
                        uartChannel = config.IoConfiguration.AllocatedIoConfig.FindIoChannel(channelNum) as SerialIoChannel;

                        // The re-fetched channel must report the requested type; if its
                        // ChannelType differs, parsing stops with InvalidOperationException before
                        // any protocol settings are read.
                        if( channelType != uartChannel.ChannelType ){
                            throw new System.InvalidOperationException( "Expected channel type " + channelType + ". Actual " +
                                                uartChannel.ChannelType.ToString() + " .");
                        }

                        i = SkipBlankLines(lines, i);
                    }
                    else
                    {
                        // A missing or non-numeric ChannelType line is a format error, so every
                        // Uart section must carry this key.
                        throw new ConfigFileFormatException("Failed to convert pin channel-type to number. The" +
                            " pin channel-type specified was not valid." + i, lines[i]);
                    }

                    // The branch is chosen from the protocol object attached after the type
                    // change, not from the number in the file. Channel types with no branch here
                    // (StopChannel, DorsaNix, PeldevexCT, Mainstream, Macroview, Fast)
                    // consume no further lines.
                    if( uartChannel.SerialProtocol is SerialProtocolModbus )
                    {
                        ///////////////////////////////
                        // Modbus Baud rate
                        match = Regex.Match(lines[i], "^Pin\\d+ModbusBaudRate:(?<ModbusBaudRate>\\d+)$");
                        if( match.Success ){
                            // Baud rate, settings, mode, variant and response timeout are all
                            // required for Modbus, in this order. The baud number is cast to
                            // BaudRateType without a range check.
                            modbus.BaudRate = (BaudRateType) Convert.ToUInt16( match.Groups["ModbusBaudRate"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured"
                                            + " but did not match pattern of: " + "^Pin\\d+ModbusBaudRate:(<ModbusBaudRate>\\d+)$", lines[i]);
                        }

                        ///////////////////////////////
                        // Serial settings
                        match = Regex.Match(lines[i], "^Pin\\d+ModbusSettings:(?<ModbusSettings>\\d+)$");
                        if( match.Success ){
                            // st holds the settings selector, and its meaning depends on the file
                            // format chosen just below; i moves past this line before the
                            // format-specific keys are read.
                            UInt16 st = Convert.ToUInt16( match.Groups["ModbusSettings"].Value );
                            i = SkipBlankLines(lines, i);

                            // Files whose PccVersion is at least Constants.versionWithWords carry
                            // separate bit and parity keys, matched through patterns from
                            // PccMethods.Regex with groups named Bits and Parity. Older files
                            // carry a single ModbusParity key.
                            if( config.PccVersion >= Constants.versionWithWords )
                            {
                                Match match2 = Regex.Match(lines[i], PccMethods.Regex.GetKeyFilterValue( "PinModbusSerialBits" ));
                                Byte protocol;
                                if( match2.Success ){
                                    // The (byte) cast on the UInt16 keeps only the low eight bits
                                    // in C#'s default unchecked context, so a value of 257 is read
                                    // as 1; the Parity value below is cast the same way.
                                    protocol = (byte) Convert.ToUInt16( match2.Groups["Bits"].Value );

                                    i = SkipBlankLines(lines, i);
                                }
                                else{
                                    throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured" +
                                        " but did not match pattern of: " + "^Pin\\d+ModbusBaudRate:(<ModbusBaudRate>\\d+)$", lines[i]);
                                }

                                match2 = Regex.Match(lines[i], PccMethods.Regex.GetKeyFilterValue( "PinModbusSerialParity" ));
                                Byte parity;
                                if( match2.Success ){
                                    parity = (byte) Convert.ToUInt16( match2.Groups["Parity"].Value );

                                    i = SkipBlankLines(lines, i);
                                }
                                else{
                                    throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured" +
                                        " but did not match pattern of: " + "^Pin\\d+ModbusBaudRate:(<ModbusBaudRate>\\d+)$", lines[i]);
                                }
                                
                                // In the newer format, st, protocol (the Bits value) and parity
                                // together pick the settings. Traced: st 0 with bits 0 gives 7N1.
                                // St 0, bits 1, parity 2 gives 7E1. St 0, bits 1, parity 1 gives
                                // 8N1 and sets resetLogFile. St 0 with bits 2 or more gives 8N1
                                // with no flag and no log.
                                if( st == 0 ){
                                    if( protocol == 0 )
                                        modbus.SerialSettings = ModbusSerialSettingsType.Serial7N1;
                                    else if( protocol == 1 ){
                                        if( parity == 2 )
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial7E1;
                                        else{
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;

                                            resetLogFile = true;
                                            logger.Info("Serial8N1 not selectable by the PCC." +
                                                "Setting " + parity + "values to N1 (Serial8N1).");
                                        }
                                    }
                                    else
                                        modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;
                                }
                                else if( st == 1 ){ // 8N1
                                    // st 1 always yields 8N1. Only parity 2 is logged and sets
                                    // resetLogFile; other parity values are accepted silently.
                                    modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;

                                    if( parity == 2 ){
                                        resetLogFile = true;
                                        logger.Info("[PORT"+(channelNum+1)+"] Serial8E1 not selectable by the PCC." +
                                            "Setting " + parity + "values to N1 (Serial8N1).");
                                    }
                                }
                                else if( st == 2 ){ // 8O1
                                    // st 2 yields 8O1 and is silent only with parity 3. Any other
                                    // parity sets resetLogFile and is logged, though the stored
                                    // setting stays 8O1.
                                    modbus.SerialSettings = ModbusSerialSettingsType.Serial8O1;

                                    if( parity != 3 ){
                                        resetLogFile = true;
                                        logger.Info("[PORT"+(channelNum+1)+"] Serial8O1 not selectable by the PCC." +
                                            "Setting " + parity + "values to N1 (Serial8N1).");
                                    }
                                }
                                else{   // Reset the UART to 8N1 if nothing matches
                                    // Any other st, for example 3, falls back to 8N1 and always
                                    // sets resetLogFile, whatever the bits and parity were.
                                    modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;

                                    resetLogFile = true;
                                    logger.Info("[PORT"+(channelNum+1)+"] Serial port protocol " + parity +
                                        " values not configurable through the PCC. Resetting serial port to 8N1.");
                                }
                            }
                            else{
                                // Older files carry one ModbusParity key. Convert.ToByte throws
                                // OverflowException for values above 255, and that exception is
                                // not wrapped.
                                Match match2 = Regex.Match(lines[i], "^Pin\\d+ModbusParity:(?<ModbusParity>\\d+)$");
                                Byte parity;
                                if( match2.Success ){
                                    parity = Convert.ToByte( match2.Groups["ModbusParity"].Value );

                                    i = SkipBlankLines(lines, i);
                                }
                                else{
                                    throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured" +
                                        " but did not match pattern of: " + "^Pin\\d+ModbusParity:(<ModbusParity>\\d+)$", lines[i]);
                                }

                                if(st == 0){
                                    // parity is shifted down by one before the switch. File values
                                    // 1, 2 and 3 select 7N1, 8N1 and 7E1. A value of 0 (giving
                                    // -1), or 4 and above, falls to the default, which stores
                                    // NotUsed.
                                    switch( parity - 1 ){
                                        case 0: // Modbus Serial 7N1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial7N1;

                                            if( parity == 2 ){
                                                resetLogFile = true;
                                                logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Serial7E1 not selectable by the PCC." +
                                                    "Setting " + parity + "values to N1 (Serial7N1).");
                                            }
                                            break;
                                        case 1: // Modbus Serial 8N1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;

                                            // This case is reached only with parity 2, so this
                                            // test always holds and resetLogFile is set whenever
                                            // 8N1 is chosen here; likewise the 7E1 case below,
                                            // reached only with parity 3, always sets it.
                                            if( parity != 1 ){
                                                resetLogFile = true;
                                                logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Serial8N1 selected when E1 or O1 expected. "
                                                        + "Setting " + parity + "values to N1 (Serial8N1).");
                                            }
                                            break;
                                        case 2: // Modbus Serial 7E1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial7E1;

                                            if( parity != 2 ){
                                                resetLogFile = true;
                                                logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Serial7E1 selected when N1 or O1 expected. "
                                                    + "Setting " + parity + "values to N1 (Serial7N1).");
                                            }
                                            break;
                                        default:
                                            modbus.SerialSettings = ModbusSerialSettingsType.NotUsed;
                                            resetLogFile = true;
                                            logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Modbus parity " + parity
                                                + " not configurable through the PCC. Resetting serial port to 8N1.");
                                            break;
                                    }
                                }
                                else{
                                    // For st other than 0, the same parity values give the same
                                    // settings and the same resetLogFile results as the st 0
                                    // branch above. Parity 1 gives 7N1 silently, 2 gives 8N1 and 3
                                    // gives 7E1 with the flag set, and anything else gives NotUsed
                                    // with the flag set; only the log texts differ.
                                    switch( parity - 1 ){
                                        case 0: // Modbus Serial 7N1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial7N1;

                                            if( parity != 1 ){
                                                resetLogFile = true;
                                                logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Serial7N1 selected when E1 or O1 expected. "
                                                        + "Setting " + parity + "values to N1 (Serial7N1).");
                                            }
                                            break;
                                        case 1: // Modbus Serial 8N1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial8N1;

                                            if( parity == 2 ){
                                                resetLogFile = true;
                                                logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Serial8N1 not selectable by the PCC." +
                                                    "Setting " + parity + "values to E1 (Serial7E1).");
                                            }
                                            break;
                                        case 2: // Modbus Serial 7E1
                                            modbus.SerialSettings = ModbusSerialSettingsType.Serial7E1;

                                            if( parity != 2 ){
                                                resetLogFile = true;
                                                logger.Info( "[PORT"+(channelNum+1)+"] Serial7E1 not selectable by the PCC." +
                                                    "Setting " + parity + "values to N1 (Serial7N1)." );
                                            }
                                            break;
                                        default:
                                            modbus.SerialSettings = ModbusSerialSettingsType.NotUsed;
                                            resetLogFile = true;
                                            logger.Info(PccMethods.Constants.idPrefixFilter7 + "[PORT"+(channelNum+1)+"] Modbus parity " + (parity-1) + " not configurable. Resetting to default (N1).");
                                            break;
                                    }
                                }
                            }
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured"
                                            + " but did not match pattern of: ^Pin\\d+ModbusSettings:(<ModbusSettings>\\d+)$", lines[i] );
                        }
                          
                        ///////////////////////////
                        // Modbus mode
                        match = Regex.Match(lines[i], "^Pin\\d+ModbusMode:(?<ModbusMode>\\d+)$");
                        if( match.Success ){
                            // The ModbusMode value is stored in ModbusSlaveAddress; no other
                            // property is set from this key.
                            modbus.ModbusSlaveAddress = Convert.ToUInt16( match.Groups["ModbusMode"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured"
                                            + " but did not match pattern of: ^Pin\\d+ModbusMode:(<ModbusMode>\\d+)$", lines[i] );
                        }

                        ///////////////////////////
                        // Modbus variant
                        match = Regex.Match(lines[i], "^Pin\\d+ModbusVariant:(?<ModbusVariant>\\d+)$");
                        if( match.Success ){
                            // The variant number is cast to ModbusVariantType without a range
                            // check.
                            modbus.ModbusVariant = (ModbusVariantType) Convert.ToUInt16( match.Groups["ModbusVariant"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured"
                                            + " but did not match pattern of: ^Pin\\d+ModbusVariant:(<ModbusVariant>\\d+)$" , lines[i]);
                        }


                        ///////////////////////////
                        // Response timeout
                        match = Regex.Match(lines[i], "^Pin\\d+ResponseTimeout:(?<ResponseTimeout>\\d+)$");
                        if( match.Success ){
                            // ResponseTimeout is the last required Modbus key; the three keys that
                            // follow are read only when IsEnabledSetting accepts the current line.
                            modbus.ResponseTimeout = Convert.ToUInt16( match.Groups["ResponseTimeout"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Modbus configured"
                                            + " but did not match pattern of: ^Pin\\d+ResponseTimeout:(<ResponseTimeout>\\d+)$" , lines[i]);
                        }

                        ///////////////////////////
                        // CommandDelay
                        if( IsEnabledSetting(lines[i], "CommandDelay") ){
                            // ReadCapturedValue takes i by reference and is given the key name and
                            // the pin-specific prefix. Its returned text is converted to UInt16,
                            // so a non-numeric value throws FormatException here.
                            modbus.CommandDelay = Convert.ToUInt16( ReadCapturedValue(lines, ref i, "CommandDelay", "Pin" + pinNum + "CommandDelay:") );
                        }

                        ///////////////////////////
                        // BootTime
                        if( IsEnabledSetting(lines[i], "BootTime") ){
                            modbus.BootTime = Convert.ToUInt16( ReadCapturedValue(lines, ref i, "BootTime", "Pin" + pinNum + "BootTime:") );
                        }

                        ///////////////////////////
                        // Modbus wakeup
                        if( IsEnabledSetting(lines[i], "ModbusWakeup") ){
                            // ModbusWakeup is true exactly when the captured text equals "no" in
                            // that casing, and false for any other text; Convert.ToBoolean only
                            // passes the comparison result through.
                            modbus.ModbusWakeup = Convert.ToBoolean( "no" == ReadCapturedValue(lines, ref i, "ModbusWakeup", "Pin" + pinNum + "ModbusWakeup:") );
                        }

                        // Assigning the filled object replaces the protocol on the channel, so the
                        // Modbus values read above take effect only through this line.
                        uartChannel.SerialProtocol = modbus;
                    }

                    ///////////////////////////
                    // SDI12
                    else if( uartChannel.SerialProtocol is SerialProtocolSdi12 ){
                        ///////////////////////////
                        // Sensor-Address
                        match = Regex.Match(lines[i], "^Pin\\d+Sdi12SensorAddress:(?<Sdi12SensorAddress>\\d+)$");
                        if( match.Success ){
                            // SDI-12 requires SensorAddress and then Sdi12BootTime. The address
                            // pattern allows digits only, and the number is cast to
                            // Sdi12SensorAddressType without a range check.
                            sdi12.SensorAddress = (Sdi12SensorAddressType) Convert.ToUInt16( match.Groups["Sdi12SensorAddress"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Sdi12 configured"
                                            + " but did not match pattern of: ^Pin\\d+Sdi12SensorAddress:(<Sdi12SensorAddress>\\d+)$", lines[i]);
                        }
        
                        ///////////////////////////
                        // Boot-Time
                        match = Regex.Match(lines[i], "^Pin\\d+Sdi12BootTime:(?<Sdi12BootTime>\\d+)$");
                        if( match.Success ){
                            sdi12.SensorBootTime = Convert.ToUInt16( match.Groups["Sdi12BootTime"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Sdi12 configured"
                                            + " but did not match pattern of: ^Pin\\d+Sdi12BootTime:(<Sdi12BootTime>\\d+)$", lines[i]);
                        }

                        ///////////////////////////
                        // Requires Additional Break
                        if( IsEnabledSetting(lines[i], "Sdi12RequiresAdditionalBreak") ){
                            // Like ModbusWakeup, this flag becomes true exactly when the captured
                            // text is "no".
                            sdi12.SensorRequiresAdditionalBreak = Convert.ToBoolean( "no" == ReadCapturedValue(lines, ref i, "Sdi12RequiresAdditionalBreak", "Pin" + pinNum + "Sdi12RequiresAdditionalBreak:") ) ;
                        }

                        uartChannel.SerialProtocol = sdi12;
                    }

                    ///////////////////////////
                    // SDI12-Multidrop
                    else if( uartChannel.SerialProtocol is SerialProtocolSdi12Multidrop ){
                        ///////////////////////////
                        // Boot-Time
                        match = Regex.Match(lines[i], "^Pin\\d+Sdi12BootTime:(?<Sdi12BootTime>\\d+)$");
                        if( match.Success ){
                            // The multidrop branch reads the same Sdi12BootTime key but stores it
                            // as BusBootTime; no sensor address is read for it.
                            sdi12Multidrop.BusBootTime = Convert.ToUInt16( match.Groups["Sdi12BootTime"].Value );

                            i = SkipBlankLines(lines, i);
                        }
                        else{
                            throw new ConfigFileFormatException("Pin" + pinNum + "Sdi12 configured"
                                            + " but did not match pattern of: ^Pin\\d+Sdi12BootTime:(<Sdi12BootTime>\\d+)$", lines[i]);
                        }

                        uartChannel.SerialProtocol = sdi12Multidrop;
                    }
                    // Serial types without a branch above leave here with i just after the
                    // ChannelType line, keeping the protocol object the re-fetched channel already
                    // held.
                    break;

                case PinType.Hart:
                    // Hart pins are rejected the same way as DigitalOutput, with the index
                    // appended to the message.
                    throw new ConfigFileFormatException("Not implemented" + i, lines[i]);

				// UartControl, and any PinType value without a case, reads nothing more.
				// PointOutput and NotUsed arrive here only when the allocated use is the same
				// type, since both type checks above require that.
				case PinType.UartControl:
				default:
					break;
			}
			#endregion Regenerate each comma-separated configurable channel-detail


            // The returned index is where the caller resumes; any optional key that was absent, or
            // any line no section recognised, is still at or after it.
            return i;   
        }// ParsePinConfig
    } //PointConfigurationSerializer class
} // PointCommon
