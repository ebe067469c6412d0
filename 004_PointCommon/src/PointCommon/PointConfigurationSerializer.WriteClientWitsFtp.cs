/*
 * Writes a point configuration as INI-style text to a StreamWriter: a bracketed section header,
 * then Key=value; lines, with booleans written as 1 or 0 and enums as integers. Three writers
 * cover protocol, event and point-group settings, WITS communication settings, and FTP settings.
 * Each one only writes lines and never opens or flushes the stream, so the caller owns the writer
 * and decides the section order. The stack type decides which optional keys appear. The FTP writer
 * turns the stored SecureString password into a plain string through ToPlainString.
 */
using System;
using System.IO;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        /// <summary>
        /// Writes the protocol, event buffer, device, unsolicited and event class sections, then
        /// one section per group. A NonSecure stack gets a narrower key set: NonSecureOstpMode
        /// instead of TimeAdjustmentMethod, no OverflowContactsMaster, and per-group event keys
        /// only for particular groups.
        /// </summary>
        private static void WriteConfiguration(StreamWriter sw, PointConfiguration pointConfiguration)
        {
            sw.WriteLine(@"[Protocol Settings]");

            sw.WriteLine(@"SourceId=" + pointConfiguration.Dnp3SourceId + ";");
            sw.WriteLine(@"DestinationId=" + pointConfiguration.Dnp3DestinationId + ";");

            sw.WriteLine(@"ClockValid=" + pointConfiguration.ClockValid + ";");
            sw.WriteLine(@"SelfAddress=" + (pointConfiguration.SelfAddress ? @"1" : @"0") + ";");

            sw.WriteLine(@"ApplicationConfirmTimeout=" + pointConfiguration.ApplicationConfirmTimeout + ";");
            sw.WriteLine(@"FileTransferTimeout=" + pointConfiguration.FileTransferTimeout + ";");
            sw.WriteLine(@"OutputSelectTimeout=" + pointConfiguration.OutputSelectTimeout + ";");

            // Event Buffer
            sw.WriteLine(@"[Event Buffer]");
            sw.WriteLine(@"LogDnp3=" + (pointConfiguration.LogDnp3 ? @"1" : @"0") + ";");
            
            // EventTest appears only when it is enabled; false leaves the line out entirely
            // instead of writing 0.
            if (pointConfiguration.EventTest)
            {
                sw.WriteLine(@"EventTest=1;");
            }


            // TimeAdjustmentMethod is written as its integer value only for stacks other than
            // NonSecure, e.g. a member with underlying value 2 writes "TimeAdjustmentMethod=2;".
            if (pointConfiguration.Stack == StackType.NonSecure)
            {
                sw.WriteLine(@"NonSecureOstpMode=1;");
            }
            else
            {
                sw.WriteLine(@"TimeAdjustmentMethod=" + (int)pointConfiguration.TimeAdjustmentMethod + ";");
            }
    
            // Device Attributes
            sw.WriteLine(@"[Device Attributes]");
            // Values are appended as they are; a null string concatenates to an empty value, e.g.
            // "DeviceId=;".
            sw.WriteLine(@"DeviceId=" + pointConfiguration.DeviceId + @";");
            sw.WriteLine(@"DeviceName=" + pointConfiguration.DeviceName + @";");
            sw.WriteLine(@"DeviceLocation=" + pointConfiguration.DeviceLocation + @";");

            // Unsolicited
            sw.WriteLine(@"[Unsolicited Messages]");
            sw.WriteLine(@"EnableUnsolicited=" + (pointConfiguration.EnableUnsolicitedMessages ? @"1" : @"0") + ";");
            sw.WriteLine(@"NumberRetries=" + pointConfiguration.UnsolicitedRetryNumber + @";");
            sw.WriteLine(@"ConfirmTimeout=" + pointConfiguration.UnsolicitedConfirmTimeout + @";");
            sw.WriteLine(@"RetryDelay=" + pointConfiguration.UnsolicitedRetryDelay + @";");
            sw.WriteLine(@"HoldOffLimit=" + pointConfiguration.UnsolicitedOfflineRetry + @";");

            // OverflowContactsMaster is left out for the NonSecure stack, following the same split
            // as the Event Buffer section.
            if (pointConfiguration.Stack != StackType.NonSecure)
            {
                sw.WriteLine(@"OverflowContactsMaster=" +
                             (pointConfiguration.EventBufferOverflowContactsMaster ? @"1" : @"0") + ";");
            }

            // Event Class Properties
            sw.WriteLine(@"[Event Class Properties]");

            // Class 1 goes under the unnumbered "[Event Class Properties]" header while classes 2
            // and 3 get numbered headers; all three use the same key names, so only the header
            // tells them apart.
            sw.WriteLine(@"NumberEvents=" + pointConfiguration.Class1MaxEvents + @";");
            sw.WriteLine(@"NumberUnsolEvents1Delay=" + pointConfiguration.Class1UnsolicitedDelay + @";");
            sw.WriteLine(@"NumberUnsolEvents1HoldTime=" + pointConfiguration.Class1UnsolicitedHoldTime + @";");

            sw.WriteLine(@"[Event Class 2 Properties]");
            sw.WriteLine(@"NumberEvents=" + pointConfiguration.Class2MaxEvents + @";");
            sw.WriteLine(@"NumberUnsolEvents1Delay=" + pointConfiguration.Class2UnsolicitedDelay + @";");
            sw.WriteLine(@"NumberUnsolEvents1HoldTime=" + pointConfiguration.Class2UnsolicitedHoldTime + @";");

            sw.WriteLine(@"[Event Class 3 Properties]");
            sw.WriteLine(@"NumberEvents=" + pointConfiguration.Class3MaxEvents + @";");
            sw.WriteLine(@"NumberUnsolEvents1Delay=" + pointConfiguration.Class3UnsolicitedDelay + @";");
            sw.WriteLine(@"NumberUnsolEvents1HoldTime=" + pointConfiguration.Class3UnsolicitedHoldTime + @";");

            // Point List
            int i = 0;
            // Groups are written in list order, one "[Group N]" section each; an empty list writes
            // no group sections, and two groups with the same Number produce two identical
            // headers.
            while (i < pointConfiguration.Groups.Count)
            {
                sw.WriteLine(@"[Group " + pointConfiguration.Groups[i].Number + @"]");
                sw.WriteLine(@"DefaultStaticVar=" + pointConfiguration.Groups[i].DefaultVariation + @";");
                // With the NonSecure stack DefaultEventVar is written only for group 0x1e; any
                // other stack writes it for every group.
                if (pointConfiguration.Stack == StackType.NonSecure)
                {
                    if (pointConfiguration.Groups[i].Number == 0x1e)
                    {
                        sw.WriteLine(@"DefaultEventVar=" + pointConfiguration.Groups[i].DefaultEventVariation + @";");
                    }
                }
                else
                {
                    sw.WriteLine(@"DefaultEventVar=" + pointConfiguration.Groups[i].DefaultEventVariation + @";");
                }

                sw.WriteLine(@"DefaultClass=" + (int)pointConfiguration.Groups[i].DefaultEventClass + @";");          
                // Group 0 never gets an IntegrityClass line; every other group writes 1 or 0 from
                // InIntegrityPoll.
                if (pointConfiguration.Groups[i].Number != 0)
                {
                    sw.WriteLine(@"IntegrityClass=" + (pointConfiguration.Groups[i].InIntegrityPoll ? @"1" : @"0") + @";");
                }
                // Same split as DefaultEventVar: NonSecure writes NumberEvents only for group 1,
                // other stacks for every group. E.g. NonSecure with groups 0, 1 and 0x1e writes
                // NumberEvents once, in the Group 1 section.
                if (pointConfiguration.Stack == StackType.NonSecure)
                {
                    if (pointConfiguration.Groups[i].Number == 1)
                    {
                        sw.WriteLine(@"NumberEvents=" + pointConfiguration.Groups[i].MaxEvents + @";");
                    }
                }
                else
                {
                    sw.WriteLine(@"NumberEvents=" + pointConfiguration.Groups[i].MaxEvents + @";");
                }
                i += 1;
            }
        }


        /// <summary>
        /// Writes the "[Communication Settings]" section: WITS version keys, enum settings as
        /// integers, flags as 1 or 0, and the log file and battery thresholds.
        /// </summary>
        private static void WriteWitsSettings(StreamWriter sw, PointConfiguration pointConfiguration)
        {
            sw.WriteLine(@"[Communication Settings]");
            var witsVersion = pointConfiguration.WitsVersion;
            if (witsVersion == WitsVersionType.V2)
            {
                sw.WriteLine(@"WITSVersion=2;");
                sw.WriteLine(@"WITSZeroLengthRecord=0;");
            }
            else
            {
                sw.WriteLine(@"WITSVersion=2;");
                sw.WriteLine(@"WITSZeroLengthRecord=0;");
            }

            sw.WriteLine(@"BinaryControlFileType=" + (int)pointConfiguration.BcfType + @";");
            sw.WriteLine(@"FieldDeviceOnScan=" + (pointConfiguration.FieldDeviceOnScan ? @"1" : @"0") + @";");

            sw.WriteLine(@"WITSLoggingDiscardMode=" + (int)pointConfiguration.WitsLoggingDiscardMode + @";");

            sw.WriteLine(@"LogFileFillingThreshold=" + pointConfiguration.LogFileFillingThreshold + @";");
            sw.WriteLine(@"LogFileNoLongerFillingThreshold=" + pointConfiguration.LogFileNoLongerFillingThreshold + @";");

            // The flag is cleared only while the two battery properties are read, so the written
            // values are the ones read with it false; afterwards it is set to true whatever it
            // held before.
            pointConfiguration.ScaleBatteryLowVoltageProperties = false;
            sw.WriteLine(@"BatteryLowVoltageThreshold=" + pointConfiguration.BatteryLowVoltageThreshold + @";");
            sw.WriteLine(@"BatteryLowVoltageHysteresis=" + pointConfiguration.BatteryLowVoltageHysteresis + @";");
            pointConfiguration.ScaleBatteryLowVoltageProperties = true;
        }

        /// <summary>
        /// Writes the "[FTP Settings]" section; when a password is present, it is written as plain
        /// text after conversion from SecureString.
        /// </summary>
        private static void WriteFtpSettings(StreamWriter sw, PointConfiguration pointConfiguration)
        {
            sw.WriteLine(@"[FTP Settings]");
            sw.WriteLine(@"Identifier=" + pointConfiguration.Identifier + @";");
            sw.WriteLine(@"SendFileLocation=" + pointConfiguration.CsvLocation + @";");
            sw.WriteLine(@"UpdateFileLocation=" + pointConfiguration.UpdateLocation + @";");
            sw.WriteLine(@"UserName=" + pointConfiguration.FtpUserName + @";");
            // A null SecureString would make the marshal call in ToPlainString throw
            // ArgumentNullException, so this branch writes the key with an empty value instead.
            if (pointConfiguration.FtpPassword != null)
            {
                sw.WriteLine(@"Password=" + ToPlainString(pointConfiguration.FtpPassword) + @";");
            }
            else
            {
                sw.WriteLine(@"Password=");    // blank not null
            }
            // Convert.ToInt16 writes FtpProtocol as a number, e.g. a member with underlying value
            // 1 gives "Protocol=1;"; a value outside the Int16 range throws OverflowException.
            sw.WriteLine(@"Protocol=" + Convert.ToInt16(pointConfiguration.FtpProtocol) + @";");
        }

        /// <summary>
        /// Copies the SecureString into unmanaged memory and builds a managed string from that
        /// copy. The finally block zeroes and frees the unmanaged copy whether or not the string
        /// conversion throws. The returned string is an ordinary managed string that stays in
        /// memory until it is collected.
        /// </summary>
        private static String ToPlainString(System.Security.SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
}
