using System;
using System.Linq;
using System.Text;
using log4net;
using System.Text.RegularExpressions;

namespace PointCommon
{
	public partial class PointConfigurationSerializer
	{
		/// <summary>
		/// Reads the header block at index and returns the index of the line after the channel
		/// header. Any missing or unrecognised field throws ConfigFileFormatException, so callers
		/// never get a half-built configuration.
		/// </summary>
		static int ParseConfigurationHeader( string[] pcc, int index, out PointConfiguration pcc_config )
		{
			Match match;

			//parse example type [Orange|Blue|Green]
			if( !Regex.IsMatch( pcc[index], "Example\\s*Type" ) )
				throw new ConfigFileFormatException( "Example Type must be present, but was not detected.", pcc[index] );
			index = SkipBlankLines( pcc, index );

			// The pattern only captures Orange, Blue or Green, so the "Orange (Lite)" comparison
			// and the unknown-type throw below can never be reached from this regex.
			match = Regex.Match( pcc[index], @"=\s*(Orange|Blue|Green)" );
			if( match.Success )
			{
				string exampleType = match.Groups[1].Value;
				// Port the POINT-HC-A configurations over to the POINT-HC-B config.
				if( exampleType.Equals( "Orange" ) || exampleType.Equals( "Orange (Lite)" ) )
				{
					// Every example type is built on the PointHcB stack with an unknown modem,
					// whatever stack the file was written for.
					pcc_config = new PointConfigurationOrange( StackType.PointHcB, ModemType.Unknown );
				}
                else if( exampleType.Equals( "Blue" ) )
                {
                    pcc_config = new PointConfigurationBlue( StackType.PointHcB, ModemType.Unknown );
                }
                else if( exampleType.Equals( "Green" ) )
                {
                    pcc_config = new PointConfigurationGreen( StackType.PointHcB, ModemType.Unknown );
                }
                else
				{
					throw new ConfigFileFormatException( "Unknown Example Type detected: " + exampleType + ".", pcc[index] );
				}
			}
			else
			{
				throw new ConfigFileFormatException( "Example Type must be present, but was not detected.", pcc[index] );
			}

			//parse config version
			index = SkipBlankLines( pcc, index );

			match = Regex.Match( pcc[index], @"PCC\sVersion=(\d+)" );
			if( match.Success )
			{
				pcc_config.PccVersion = Convert.ToInt32( match.Groups[1].Value );
				// A file newer than the software understands is flagged here rather than rejected,
				// so parsing goes on.
				newerPccVersionDetected = ( pcc_config.PccVersion > pcc_config.PccVersionLatest );
			}
			else
			{
				throw new ConfigFileFormatException( "PCC Version must be present, but was not detected.", pcc[index] );
			}

			//pass over the "## Channel Configuration ##" header
			index = SkipBlankLines( pcc, index );

			return index;
		}

		/// <summary>
		/// Sets needsToChangeSomething when no known layout fits the file's pins and a new one has
		/// to be built.
		/// </summary>
		static int ParseIoConfiguration( string[] pcc, int index, PointConfiguration pcc_config, ref bool needsToChangeSomething, ref bool sampleDoesNotMatch )
		{
			int pinNumber;
			PinType[] AllocatedIoPinsArray;
			IoConfig matchingIoConfig;

			#region parse IO pins

			//Calculate the Io config and pin number
			AllocatedIoPinsArray = ParsePinTypes( pcc, index );
			// The layout is chosen from the pin types alone, before any pin's detailed settings
			// are read.
			matchingIoConfig = pcc_config.IoConfiguration.AllIoConfigs.FindMatchingPins( AllocatedIoPinsArray );
			if( matchingIoConfig == null )
			{
				//create a new io config
				matchingIoConfig = AllocatedIoConfig.CreateFromPinUses( AllocatedIoPinsArray );

				// Reached only when the pin pattern cannot form a valid layout either; the message
				// lists each even pin and the last pin so the bad combination can be seen.
				if( matchingIoConfig == null )
				{
					StringBuilder sb = new StringBuilder();
					sb.Append( "Cannot to find an io config that matches the io pins found in the config file.\r\n" );
					for( int i = 0; i < IoConfig.TOTAL_IO_COUNT; i += 2 )
					{
						sb.Append( "Device(" + IoConfig.GetPinNumber( i ) + "): " + AllocatedIoPinsArray[i].ToString() + "(" + ( (int) AllocatedIoPinsArray[i] ) + "), " );
					}
					sb.Append( "Device(" + IoConfig.GetPinNumber( IoConfig.TOTAL_IO_COUNT - 1 ) + "): " + AllocatedIoPinsArray[IoConfig.TOTAL_IO_COUNT - 1] + "(" + ( (int) AllocatedIoPinsArray[IoConfig.TOTAL_IO_COUNT - 1] ) + ").\r\n" );
					throw new InvalidOperationException( sb.ToString() );
				}

				logger.Debug( "Adding an io config to the list that matches the io pins found in the config file." );
				needsToChangeSomething = true;
			}

			// The handler must be attached before ParsePinConfig runs, or channel updates made
			// while the pins are read would not be reported back.
			pcc_config.IoConfiguration.AllocatedIoConfig = new AllocatedIoConfig( matchingIoConfig, pcc_config.IoConfiguration.AllIoConfigs );
			pcc_config.IoConfiguration.AllocatedIoConfig.ChannelSpecificsUpdated += new EventHandler( pcc_config.IoConfiguration.AllocatedIoConfig_ChannelSpecificsUpdated );

			//pass over the pins and move to the next config section
			for( pinNumber = 0; pinNumber <= IoConfig.MAX_DEVICE_CHANNEL_NUMBER; pinNumber++ )
			{
				index = ParsePinConfig( pcc, index, pcc_config, pinNumber, ref needsToChangeSomething, ref sampleDoesNotMatch );
			}

			//parse the Host Port Resistor configuration
			ExpectSection( pcc, ref index, "## Host Port Config:" );

			//parse alarm check field
			pcc_config.AlarmCheck = Convert.ToUInt16( ReadCapturedValue( pcc, ref index, "Alarm Check", "Alarm Check" ) );

			//parse boot loop test field
			if( IsEnabledSetting( pcc[index], "Boot Loop Test" ) )
				pcc_config.BootLoopEnable = Convert.ToBoolean( "1" == ReadCapturedValue( pcc, ref index, "Boot Loop Test", "Boot Loop Test" ) );

			//parse sample field
			pcc_config.Sample = Convert.ToUInt16( ReadCapturedValue( pcc, ref index, "Sample", "Alarm Check" ) );

			#endregion parse Piv and Host Port Resistor

			return index;
		}

		/// <summary>
		/// Scans forward from index without returning it, so the caller reads the same lines again
		/// for the full pin settings.
		/// </summary>
		static PinType[] ParsePinTypes( string[] pcc, int index )
		{
			PinType[] AllocatedIoPinsArray = new PinType[IoConfig.TOTAL_IO_COUNT];
			int pinIndex = IoConfig.PIN_NPWR;
			int pinNumber = IoConfig.GetPinNumber( pinIndex );

			//The final 'for' must be set to the total IO count, or else the parse is jeopardized, and often results in an exception.  So far, we only
			//have one situation where the Host IO is parsed without the Pin Io, and that is when parsing an existing IVIS file.  Aside from that, the file
			//parse will always read all channels configured as IO.  Otherwise, to protect against user modification, other uses of this method must force
			//the final part of the array to be Unconfigured.
			for( ; pinIndex < IoConfig.TOTAL_IO_COUNT && index < pcc.Length; index = SkipBlankLines( pcc, index ) )
			{
				// Lines that do not name the expected pin, or that name it without an I/O Type,
				// are skipped, and the search moves on to the next line.
				if( Regex.IsMatch( pcc[index], @"PIN\s*" + pinNumber ) )
				{
					index = SkipBlankLines( pcc, index );
					Match match = Regex.Match( pcc[index], @"I/O\sType\s*=\s*(Unconfigured|Input|Output)" );
					if( match.Success )
					{
						// The captured word gives a digital input, a digital output or, for
						// "Unconfigured", an unused pin.
						AllocatedIoPinsArray[pinIndex] = match.Groups[1].Value == "Input" ? PinType.DigitalInput
							: match.Groups[1].Value == "Output" ? PinType.DigitalOutput : PinType.NotUsed;
						AllocatedIoPinsArray[pinIndex] = ResolvePinType( pinNumber, AllocatedIoPinsArray[pinIndex] );
						// Only every second pin slot is filled, starting at PIN_NPWR; the slots in
						// between stay at the enum default.
						pinIndex += 2;
						pinNumber = IoConfig.GetPinNumber( pinIndex );
					}
				}
			}
			// Running out of lines before every expected pin is found counts as a malformed file.
			if( pinIndex < IoConfig.TOTAL_IO_COUNT )
			{
				throw new ConfigFileFormatException( "Unconfigured pin count: " + pinIndex + "; that is probably not intended.", "" );
			}
			return AllocatedIoPinsArray;
		}
	}
}
