/*
 * Writes the serial protocol and diagnostic parts of a point configuration as plain key=value
 * lines onto a writer the caller supplies. The serial part picks its keys from the runtime type of
 * the channel's protocol object, and the diagnostic part writes a section header and then
 * normalizes the chosen diagnostic level to a lowercase token. Neither method opens, flushes or
 * closes the writer, so line order follows the order of calls.
 */
using System.IO;
using log4net;
using Medina;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        /// <summary>
        /// Tests the protocol object against Modbus, then SDI-12, then SDI-12 multidrop. A null
        /// protocol or any other type matches no test, because `is` is false for null, so nothing
        /// is written.
        /// </summary>
        private static void WriteSerialProtocol(StreamWriter output, SerialIoChannel channel)
        {
            if (channel.SerialProtocol is SerialProtocolModbus)
            {
                var modbus = channel.SerialProtocol as SerialProtocolModbus;
                // The cast writes the enum's numeric value rather than its name.
                output.WriteLine("ModbusBaudRate=" + (int)modbus.BaudRate + "");

                // Each known settings value writes the same three keys (data bits, stop bits,
                // parity), so the output always has all three keys whichever branch runs.
                switch (modbus.SerialSettings)
                {
                    case ModbusSerialSettingsType.ModbusSerial8N1:
                        output.WriteLine("SerialDataBits=8");
                        output.WriteLine("SerialStopBits=None");
                        output.WriteLine("SerialParityBit=Even");
                        break;

                    case ModbusSerialSettingsType.ModbusSerial8N2:
                        output.WriteLine("SerialDataBits=8");
                        output.WriteLine("SerialStopBits=None");
                        output.WriteLine("SerialParityBit=Two");
                        break;

                    case ModbusSerialSettingsType.ModbusSerial8O1:
                        output.WriteLine("SerialDataBits=8");
                        output.WriteLine("SerialStopBits=One");
                        output.WriteLine("SerialParityBit=Even");
                        break;

                    case ModbusSerialSettingsType.ModbusSerial8E1:
                        output.WriteLine("SerialDataBits=8");
                        output.WriteLine("SerialStopBits=Even");
                        output.WriteLine("SerialParityBit=Even");
                        break;
                    case ModbusSerialSettingsType.ModbusSerial9N1:
                        output.WriteLine("SerialDataBits=9");
                        output.WriteLine("SerialStopBits=None");
                        output.WriteLine("SerialParityBit=Even");
                        break;
                    case ModbusSerialSettingsType.ModbusSerial9O1:
                        output.WriteLine("SerialDataBits=9");
                        output.WriteLine("SerialStopBits=One");
                        output.WriteLine("SerialParityBit=Even");
                        break;
                    case ModbusSerialSettingsType.ModbusSerial9E1:
                        output.WriteLine("SerialDataBits=9");
                        output.WriteLine("SerialStopBits=Even");
                        output.WriteLine("SerialParityBit=Even");
                        break;
                    default:
                        // An unrecognized value is not an error: it logs a warning and still
                        // writes the three keys, so serialization continues.
                        logger.Warn("Modbus serial settings out of range - defaulting to 8N1.");
                        output.WriteLine("SerialDataBits=8");
                        output.WriteLine("SerialStopBits=None");
                        output.WriteLine("SerialParityBit=None");
                        break;
                }

                output.WriteLine("ModbusSlaveAddress=" + modbus.ModbusSlaveAddress + "");
                // ModbusVariant is cast like the baud rate, so it is written as a number, while
                // the timeout, delay and boot time use their default string conversion.
                output.WriteLine("ModbusVariant=" + (int)modbus.ModbusVariant + "");
                output.WriteLine("ModbusTimeout=" + modbus.ResponseTimeout + "");
                output.WriteLine("CommandDelay=" + modbus.CommandDelay + "");
                output.WriteLine("SensorBootTime=" + modbus.BootTime + "");
                // The boolean is spelled out explicitly because bool.ToString would give "True" or
                // "False".
                output.WriteLine("ModbusWakeup=" + (modbus.ModbusWakeup ? "true" : "false") + "");
                // Returning here stops the SDI-12 checks below from running.
                return;
            }

            if (channel.SerialProtocol is SerialProtocolSdi12)
            {
                var sdi12 = channel.SerialProtocol as SerialProtocolSdi12;
                // The address is cast, so it is written as a number.
                output.WriteLine("Sdi12SensorAddress=" + (int)sdi12.SensorAddress + "");
                output.WriteLine("SensorBootTime=" + sdi12.SensorBootTime + "");
                output.WriteLine("Sdi12AdditionalBreak=" + (sdi12.SensorRequiresAdditionalBreak ? "true" : "false") + "");
                return;
            }

            if (channel.SerialProtocol is SerialProtocolSdi12Multidrop)
            {
                var sdi12 = channel.SerialProtocol as SerialProtocolSdi12Multidrop;
                // The multidrop bus writes only a boot time, under the same SensorBootTime key
                // that the other protocols use, but its value comes from BusBootTime.
                output.WriteLine("SensorBootTime=" + sdi12.BusBootTime + "");
            }
        }

        private static void WriteDiagnostics(StreamWriter output, PointConfiguration configurationFile)
        {
            // The header is written before the level is checked, so if the level is rejected the
            // header is already in the output.
            output.WriteLine("[DiagnosticController]");

            string diagLevel;
            // The match is case-sensitive and accepts only the listed spellings. For example,
            // "IoDataOnly" and "iodataonly" both give "iodataonly", but "IODATAONLY" or a null
            // level goes to default and throws. "functional" and "verbose" are accepted only in
            // lowercase.
            switch (configurationFile.SelectedDiagnosticLevel)
            {
                case "None":
                case "none":
                    diagLevel = "none";
                    break;
                case "functional":
                    diagLevel = "functional";
                    break;
                case "verbose":
                    diagLevel = "verbose";
                    break;
                case "IoDataOnly":
                case "iodataonly":
                    diagLevel = "iodataonly";
                    break;
                case "Protocol":
                case "protocol":
                    diagLevel = "protocol";
                    break;
                case "VerboseData":
                case "verbosedata":
                    diagLevel = "verbosedata";
                    break;
                // The long name maps to a shorter token: "ProtocolAndVerboseData" is written as
                // "protocolverbose".
                case "ProtocolAndVerboseData":
                case "protocolverbose":
                    diagLevel = "protocolverbose";
                    break;
                case "ProtocolAndFunctional":
                case "protocolfunctional":
                    diagLevel = "protocolfunctional";
                    break;
                default:
                    throw new InvalidDataException("Unknown diagnostic level: " + configurationFile.DiagnosticLevel + ".");
            }

            output.WriteLine("Level=" + diagLevel + "");
            // Both backup values are written with their default string conversion, not the
            // lowercase true/false form used for the serial flags.
            output.WriteLine("DiagnosticBackup=" + configurationFile.DiagnosticBackup + "");
            output.WriteLine("TrendBackup=" + configurationFile.TrendBackup + "");
        }
    }
}
