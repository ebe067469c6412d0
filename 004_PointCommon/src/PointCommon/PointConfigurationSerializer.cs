/*
 * Serialises a PointConfiguration to a line-based text file and parses such a file back.
 * WriteTalnoVelConfiguration writes sections in a fixed sequence through one StreamWriter and ends
 * with an "[END OF FILE]" line. ReadTalnoVelConfiguration loads every line into memory and passes
 * a running line index through a chain of parse helpers, each returning the index where the next
 * section starts, then requires the end marker. ReadPccFile runs that reader on a task, waits for
 * it to finish, and logs and rethrows any failure. FileContainsMarker rescans a saved file to
 * decide whether the reader parses the modem section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Text.RegularExpressions;
using log4net;
using System.Reflection;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection; ReadPccFile uses it
        /// to record read failures before rethrowing them.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Six table values feed the DateTime constructor in the order year, month, day, hour,
        /// minute, second. These are static initializers, so an out-of-range value makes the type
        /// initializer throw on first use of the class.
        /// </summary>
        private static DateTime LocalEpoch = new DateTime(
            Lookups.IntTable.ReadInt32(12503),
            Lookups.IntTable.ReadInt32(12507),
            Lookups.IntTable.ReadInt32(12511),
            Lookups.IntTable.ReadInt32(12515),
            Lookups.IntTable.ReadInt32(12519),
            Lookups.IntTable.ReadInt32(12523));
        /// <summary>
        /// Built the same way as LocalEpoch, from the next six table entries.
        /// </summary>
        private static DateTime PccVersionEndDate = new DateTime(
            Lookups.IntTable.ReadInt32(12527),
            Lookups.IntTable.ReadInt32(12531),
            Lookups.IntTable.ReadInt32(12535),
            Lookups.IntTable.ReadInt32(12539),
            Lookups.IntTable.ReadInt32(12543),
            Lookups.IntTable.ReadInt32(12547));

        /// <summary>
        /// Public and mutable, starting as true only when its table entry is nonzero.
        /// </summary>
        public static bool newerPccVersionDetected = Lookups.IntTable.ReadInt32(12551) != 0;

        /// <summary>
        /// Returns true when a line at a pin-count stride holds the exact channel-type text for a
        /// counter input or an active voltage channel. ReadTalnoVelConfiguration skips its modem
        /// section when this returns true.
        /// </summary>
        private static bool FileContainsMarker(string fileSpec)
        {
          // Reads the file again from disk, independently of any lines the caller already holds.
          string[] lines = File.ReadAllLines(fileSpec); 
          
          // Starts at index TotalPinCount and steps by the same amount, so with a count of 4 it
          // checks indices 4, 8, 12 and so on. Index 0 is never examined.
          for (int i = (int)IoAddress.TotalPinCount; i < lines.Length; i+= (int)IoAddress.TotalPinCount)
          {
              string line = lines[i]; 
              
              // The comparison is exact and case-sensitive against the enum's numeric value, so
              // leading or trailing whitespace on the line prevents a match.
              if ((line == "Channel.ChannelType=" + ((uint)ChannelType.CounterInput).ToString()) || (line == "Channel.ChannelType=" + ((uint)ChannelType.ActiveVoltage).ToString()))
              {
                  return true; 
              }                 
          }

          // Also reached for a file with no more than TotalPinCount lines, since the loop body
          // never runs.
          return false; 
        }

        /// <summary>
        /// This method serialises a talnovel configuration to file
        /// </summary>
        /// <param name="fileSpec"></param>
        /// <param name="pc"></param>
        public static void WriteTalnoVelConfiguration(string fileSpec, PointConfiguration pc)
        {
            // Both argument checks run before the writer is created, so a null argument leaves any
            // existing file untouched.
            if (fileSpec == null)
            {
                throw new ArgumentNullException("fileSpec", Lookups.StringTable.ReadString(13165));
            }

            if (pc == null)
            {
                throw new ArgumentNullException("pc", Lookups.StringTable.ReadString(13263));
            }

            // This StreamWriter constructor creates or truncates the file. The using block closes
            // and flushes it even when a helper throws, so an exception leaves a partly written
            // file behind.
            using (StreamWriter sw = new StreamWriter(fileSpec))
            {
                /********************************************************
                 *  File version and talnovel 
                ********************************************************/
                WriteHeader(sw, pc); 

                /********************************************************
                 * I/O configuration
                ********************************************************/
                WritePinConfiguration(sw, pc);
                
                WriteDiagnostics(sw, pc);

                /********************************************************
                 * Stack type
                ********************************************************/
                if (pc.Stack != StackType.Local) // local stacks do not have a stack type setting
                {
                    WriteConfiguration2(sw, pc);
                }

                WriteMediaSettings(sw, pc);

                WriteTimingSettings(sw, pc);

                WriteMedinaSettings(sw, pc);

                /********************************************************
                * Additional settings for Cloud Client stack type
                ********************************************************/
                if (pc.Stack == StackType.Client)
                {
                    // Client and Standalone both write this block, and the checks are independent
                    // ifs, so each stack type takes every branch it matches.
                    WriteConfiguration(sw, pc);
                }

                // The stack is compared as an int against a table value, so this block can run in
                // addition to one of the named stack branches.
                if ((int)pc.Stack == Lookups.IntTable.ReadInt32(9311))
                {
                    WriteFtpSettings(sw, pc);
                }

                /********************************************************
                * Additional settings for Cloud Standalone stack type
                ********************************************************/
                if (pc.Stack == StackType.Standalone)
                {
                    WriteConfiguration(sw, pc);
                    WriteWitsSettings(sw, pc);
                }

                WritePointReport(sw, pc);

                // The reader finishes by requiring this marker on the line where its last section
                // parser stopped.
                sw.WriteLine("[END OF FILE]");
            }
        }

        /// <summary>
        /// Returns true and fills both configuration outputs when the read succeeds. On a failed
        /// read it logs the error and rethrows, and only modbusSettingsChangedOut has been updated
        /// by then.
        /// </summary>
        public static bool ReadPccFile(ref PointConfiguration tempConfigOut, string fileSpec, ref bool normalConfigOut, ref bool modbusSettingsChangedOut)
        {
            // A lambda cannot capture ref parameters, so these locals stand in for them inside the
            // task and are copied out afterwards.
            PointConfiguration c = null; 
            bool configBooleanNormalConfig = true; 
            bool configBooleanModbusSettingsChanged = false; 

            // This is the method call that could throw an exception
            Task task = Task.Factory.StartNew(() => {
                // StackType.Unknown is always the stack type passed to the reader here.
                c = ReadTalnoVelConfiguration(fileSpec, ref configBooleanNormalConfig, ref configBooleanModbusSettingsChanged, StackType.Unknown); 
            });

            bool completed = false;
            // Polls IsCompleted until the task reaches any final state: ran to completion, faulted
            // or canceled.
            do
            {
                completed = task.IsCompleted; 

            }while(completed == false); 
            
            // The loop above suspends execution on the current thread until the task completes

            // Determine whether the task succeeded.
            modbusSettingsChangedOut = configBooleanModbusSettingsChanged;
            // A faulted task always throws below, so the return false after the loop is only
            // reached if InnerExceptions were empty.
            if (task.Status == TaskStatus.Faulted)
            {
                // We should have just one exception in the list but just in case we ever have more ...
                foreach (Exception ex in task.Exception.InnerExceptions)
                {
                    // Each branch throws, so only the first inner exception is ever logged and
                    // rethrown.
                    if (ex is ConfigFileFormatException)
                    {
                        ConfigFileFormatException cffe = ex as ConfigFileFormatException;
                        logger.Error("Config file ParseException caught reading " + fileSpec + ":");
                        logger.Error("Message = " + cffe.Message);
                        // Line comes from the format exception and gives the offending text for
                        // the log.
                        logger.Error("Offending line no = " + cffe.Line);
                        logger.Error("Stack Trace: " + cffe.ToString());

                        throw cffe;
                    }
                    else
                    {
                        logger.Error("Unexpected Exception caught reading " + fileSpec + ":");
                        logger.Error("Message = " + ex.Message);
                        logger.Error("Stack Trace: " + ex.ToString());

                        throw ex;
                    }
                }

                return false;
            }

            // Reached only when the task did not fault. These outputs are assigned after the fault
            // check, so on failure they keep the caller's original values.
            normalConfigOut = configBooleanNormalConfig;
            tempConfigOut = c;

            return true;
        }

        /// <summary>
        /// This method deserialises a talnovel configuration from file
        /// </summary>
        /// <param name="fileSpec"></param>
        public static PointConfiguration ReadTalnoVelConfiguration(string fileSpec, ref bool normalConfig, ref bool modbusSettingsChanged, StackType stackType)
        {
            // Returns a new configuration built from the header, then filled section by section.
            // Each Read and Parse helper takes the current line index and returns the index of the
            // next section.
            if (fileSpec == null)
            {
                throw new ArgumentNullException("fileSpec", Lookups.StringTable.ReadString(13165));
            }

            // A missing file is reported as an IOException with the path in the message before any
            // read is attempted.
            if (! File.Exists(fileSpec))
            {
                throw new IOException("File: " + fileSpec + " does not exist.");
            }

            // Reset so a stale caller value does not carry over. After this only the I/O parse,
            // which takes it by ref, can clear it.
            normalConfig = true; 

            // The whole file is held in memory, and every helper indexes into this array.
            string[] lines = File.ReadAllLines(fileSpec);

            // Start reading from after "[BEGIN OF FILE]"
            int lineNo = SkipBlankLines(lines, 1); 

            // Get file version and determine talnovel
            PointConfiguration pc;
            // The header parser creates pc through its out parameter, and later steps fill in that
            // instance.
            lineNo = ParseConfigurationHeader(lines, lineNo, out pc);

            // Read the I/O configuration
            lineNo = ParseIoConfiguration(lines, lineNo, pc, ref normalConfig, ref modbusSettingsChanged);

            lineNo = ReadDiagnosticSettings(lines, lineNo, pc);

            // This opens the file a second time. When the marker is found, the modem section is
            // skipped and lineNo does not advance.
            if (!FileContainsMarker(fileSpec))
            {
                lineNo = ReadModemSettings(lines, lineNo, pc);
            }

            lineNo = ReadRoutes(lines, lineNo, pc);

            lineNo = ReadTimers(lines, lineNo, pc);

            lineNo = ReadMedinaAddress(lines, lineNo, pc);

            if (pc.Stack == StackType.Client)
            {
                lineNo = ReadPointConfiguration(lines, lineNo, pc);
            }

            if (pc.Stack == StackType.Standalone)
            {
                lineNo = ReadPointConfiguration(lines, lineNo, pc);
                lineNo = ReadDeviceSettings(lines, lineNo, pc);
            }

            // The stack is compared as an int against a table value, as the writer does for its
            // FTP block.
            if ((int)pc.Stack == Lookups.IntTable.ReadInt32(9355))
            {
                lineNo = ReadFtpSettings(lines, lineNo, pc);
            }

            lineNo = ReadPointBlock(lines, lineNo, pc);

            // Read end of file
            if (! Regex.IsMatch(lines[lineNo], @"\[END OF FILE\]"))
            {
                // The pattern is not anchored, so any line that contains the marker text passes.
                // On a mismatch the offending line's text travels with the exception.
                throw new ConfigFileFormatException("Parsing Error: Continue line unexpected at line number: ", lines[lineNo]);
            }

            if (!normalConfig)
            {
                // Extra validation runs only when the I/O parse cleared normalConfig.
                ValidateIoConfiguration(pc); 
            }

            return pc;
        }

        /// <summary>
        /// Writes a leading line, then a variant line picked by pc's runtime type, then the version
        /// line.
        /// </summary>
        private static void WriteHeader(StreamWriter sw, PointConfiguration pc)
        {
            sw.WriteLine(Lookups.StringTable.ReadString(13859));
            // The type checks run in order and the first match wins.
            if (pc is PointConfigurationBlue)
            {
                sw.WriteLine(Lookups.StringTable.ReadString(13876));
            }
            else if (pc is PointConfigurationOrange)
            {
                sw.WriteLine(Lookups.StringTable.ReadString(13907));
            }
            else if (pc is PointConfigurationGreen)
            {
                sw.WriteLine(Lookups.StringTable.ReadString(13942));
            }
            else
            {
                // Thrown after the first line has already gone to the writer, so the file keeps
                // that one line.
                throw new InvalidDataException(Lookups.StringTable.ReadString(13975));
            }
            // Uses WriteLine's format overload, inserting PccVersionLatest into the format string
            // read from the table.
            sw.WriteLine(Lookups.StringTable.ReadString(14072), pc.PccVersionLatest);
        }

        /// <summary>
        /// Writes two lines for every pin in the table-defined range, plus channel lines for
        /// allocated pins, then the global channel settings.
        /// </summary>
        private static void WritePinConfiguration(StreamWriter sw, PointConfiguration pc)
        {
            // The start, end and step all come from the table and are re-read on each iteration.
            for (int pin = Lookups.IntTable.ReadInt32(9359); pin < Lookups.IntTable.ReadInt32(9395); pin += Lookups.IntTable.ReadInt32(9391))
            {
                // The pin use is written for every pin, whether or not a channel is allocated to
                // it.
                PinType pinType = pc.IoConfiguration.AllocatedIoConfig.GetPinUse(pin);
                sw.WriteLine(Lookups.StringTable.ReadString(14089) + IoConfig.GetPinNumber(pin).ToString() + Lookups.StringTable.ReadString(14096));

                // Some pin types are written as substitute codes from the table, with two types
                // sharing one code. Any other type is written as its raw enum value.
                if ((int)pinType == Lookups.IntTable.ReadInt32(9363))
                {
                    sw.WriteLine(Lookups.StringTable.ReadString(14099) + Lookups.IntTable.ReadInt32(9367) + Lookups.StringTable.ReadString(14110));
                }
                else if ((int)pinType == Lookups.IntTable.ReadInt32(9371) || (int)pinType == Lookups.IntTable.ReadInt32(9375))
                {
                    sw.WriteLine(Lookups.StringTable.ReadString(14099) + Lookups.IntTable.ReadInt32(9379) + Lookups.StringTable.ReadString(14110));
                }
                else if ((int)pinType == Lookups.IntTable.ReadInt32(9383))
                {
                    sw.WriteLine(Lookups.StringTable.ReadString(14099) + Lookups.IntTable.ReadInt32(9387) + Lookups.StringTable.ReadString(14110));
                }
                else
                {
                    sw.WriteLine(Lookups.StringTable.ReadString(14099) + (int)pinType + Lookups.StringTable.ReadString(14110));
                }

                // A null channel means nothing is allocated to the pin, so only the pin and type
                // lines are written.
                IoChannel ioc = pc.IoConfiguration.AllocatedIoConfig.FindIoChannel(pin);
                if (ioc != null)
                {
                    sw.WriteLine(Lookups.StringTable.ReadString(14113) + ioc.PdbName + Lookups.StringTable.ReadString(14110));

                    switch (ioc.ChannelType)
                    {
                        // Passive channels add nothing beyond the name line.
                        case ChannelType.PassiveLoop:
                            break;
                        case ChannelType.PassiveVoltage:
                            break;
                        case ChannelType.CounterInput:
                            // These as-casts rely on the channel object's class matching its
                            // ChannelType.
                            CounterIoChannel cc = ioc as CounterIoChannel;
                            sw.WriteLine(Lookups.StringTable.ReadString(14124) + cc.InitialValue.ToString() + Lookups.StringTable.ReadString(14110));
                            sw.WriteLine(Lookups.StringTable.ReadString(14137) + cc.RolloverValue.ToString() + Lookups.StringTable.ReadString(14110));
                            sw.WriteLine(Lookups.StringTable.ReadString(14148) + cc.DebounceValue.ToString() + Lookups.StringTable.ReadString(14110));
                            break;
                        case ChannelType.ActiveVoltage:
                        case ChannelType.ActiveLoop:
                            sw.WriteLine(Lookups.StringTable.ReadString(14163) + (ioc as ActiveAnalogueIoChannel).SettleTime.ToString() + Lookups.StringTable.ReadString(14110));
                            break;
                        case ChannelType.DigitalInput:
                            sw.WriteLine(Lookups.StringTable.ReadString(14148) + (ioc as DigitalIoChannel).DebounceValue.ToString() + Lookups.StringTable.ReadString(14110));
                            break;
                        // Each serial kind writes its own marker line and then the shared serial
                        // protocol block.
                        case ChannelType.UART:
                            sw.WriteLine(Lookups.StringTable.ReadString(14178));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.ModbusRS232:
                            sw.WriteLine(Lookups.StringTable.ReadString(14199));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.ModbusRS485Full:
                            sw.WriteLine(Lookups.StringTable.ReadString(14220));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.ModbusRS485Half:
                            sw.WriteLine(Lookups.StringTable.ReadString(14241));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.Sdi12:
                            sw.WriteLine(Lookups.StringTable.ReadString(14262));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.DorsaNix:
                            sw.WriteLine(Lookups.StringTable.ReadString(14283));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.PeldevexCT:
                            sw.WriteLine(Lookups.StringTable.ReadString(14304));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.Mainstream:
                            sw.WriteLine(Lookups.StringTable.ReadString(14325));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        case ChannelType.Sdi12Multidrop:
                            sw.WriteLine(Lookups.StringTable.ReadString(14346));
                            WriteSerialProtocol(sw, ioc as SerialIoChannel);
                            break;
                        default:
                            // Any channel type not listed above aborts the write.
                            throw new InvalidDataException(Lookups.StringTable.ReadString(14367) + ioc.ChannelType.ToString());
                    }
                }
            }

            // After all the pins, one line is written, followed by the three global settings.
            sw.WriteLine(Lookups.StringTable.ReadString(14442));
            sw.WriteLine("Channel.AlarmCheck=" + pc.AlarmCheck.ToString() + Lookups.StringTable.ReadString(14110));
            // BootLoopEnable is stored as 1 or 0, not as True or False.
            sw.WriteLine("Channel.BootLoopEnable=" + (pc.BootLoopEnable ? "1" : "0") + Lookups.StringTable.ReadString(14110));
            sw.WriteLine("Channel.Sample=" + pc.Sample.ToString() + Lookups.StringTable.ReadString(14110));
        }
    }
}
