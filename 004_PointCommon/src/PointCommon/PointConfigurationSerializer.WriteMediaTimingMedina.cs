/*
 * Writes three groups of settings from a PointConfiguration to a text stream as "Key = value;"
 * lines, each group headed by a "#" comment line. Each helper writes only its own keys, and none
 * of them opens, flushes or closes the writer. The media helper writes the stack first, then picks
 * the keys by the selected media. The timing helper turns TimeSpan values into whole seconds. The
 * Medina helper writes two plain values.
 */
using System.IO;

namespace PointCommon
{
    // The stack kinds under the name this file uses.
    using ProtocolType = StackType;

    public partial class PointConfigurationSerializer
    {
        static void WriteMediaSettings(StreamWriter writer, PointConfiguration config)
        {
            writer.WriteLine("# I am the media type this pt will use"); 
            writer.WriteLine("Stack = " + config.Stack + ";"); 
            // Gprs and Gprs2 write one entry per GPRS route. Ftp writes an address and a fixed
            // directory. Any other media writes the GSM number list.
            switch (config.SelectedMedia)    
            {
                case MediaType.Gprs:
                case MediaType.Gprs2:
                    // A non-Shadow stack counts every list slot, null ones included, while Shadow
                    // counts only non-null routes. Entry indexes come from the list position plus
                    // one, so null slots leave gaps. For example, routes [A, null, B] give
                    // GsmNumber[1] and GsmNumber[3], with a count of 3, or 2 under Shadow.
                    if (config.Stack != ProtocolType.Shadow)
                        writer.WriteLine("GsmNumberCount = " + config.GprsNumbers.Count + ";");
                    else   
                    {
                        int size = 0;
                        foreach (RouteGprs c in config.GprsNumbers)
                            if (c != null)
                                size++;
                        writer.WriteLine("GsmNumberCount = " + size + ";");
                    }
                    for (int i = 0; i < config.GprsNumbers.Count; i++)    
                    {                      
                        if (config.GprsNumbers[i] != null)
                        {
                            // An IP endpoint is preferred. Without one, the route is written as
                            // DNS "host:port".
                            if (config.GprsNumbers[i].GprsEndPointIP != null)
                            {
                                writer.WriteLine("GsmNumber[" + (i + 1) + "]=" + "\"" + config.GprsNumbers[i].GprsEndPointIP.ToString() + "\"" + ";");
                                // Under Shadow, the destination is always the integer value of
                                // TWENTYFIVE_POINT_Point, whatever protocol the route holds.
                                // Otherwise it is the route's own MediaProtocol as a quoted
                                // integer.
                                if (config.Stack == ProtocolType.Shadow)
                                {
                                    writer.WriteLine("GsmNumberDestinationName[" + (i + 1) + "]=" + "\"" + (int)MediaProtocolType.TWENTYFIVE_POINT_Point + "\"" + ";");
                                }
                                else
                                {
                                    writer.WriteLine("GsmNumberDestinationName[" + (i + 1) + "]=" + "\"" + (int)config.GprsNumbers[i].MediaProtocol + "\"" + ";");
                                }

                            }
                            else
                            {
                                writer.WriteLine("GsmNumber[" + (i + 1) + "]=" + "\"" + config.GprsNumbers[i].GprsEndPointDNS.Host + ":" + config.GprsNumbers[i].GprsEndPointDNS.Port + "\"" + ";");
                                if (config.Stack == ProtocolType.Shadow)
                                {
                                    writer.WriteLine("GsmNumberDestinationName[" + (i + 1) + "]=" + "\"" + (int)MediaProtocolType.TWENTYFIVE_POINT_Point + "\"" + ";");
                                }
                                else
                                {
                                    writer.WriteLine("GsmNumberDestinationName[" + (i + 1) + "]=" + "\"" + (int)config.GprsNumbers[i].MediaProtocol + "\"" + ";");
                                }
                            }
                            }
                        }

                        break;
                case MediaType.Ftp:
                    writer.WriteLine("# This the IP destination address" );
                    writer.WriteLine("FtpIpAddress = " + "\"" + config.FtpIpAddress.ToString() + "\"" + ";");
                    // The directory is a fixed path and is not read from the configuration.
                    writer.WriteLine("FtpFileDirectoryLocation = \"c:/preumatic_usage/input/\";");
                    break;
                default:
                    writer.WriteLine("GsmNumberCount = " + config.GsmNumbers.Count + ";");
                    for (int i = 0; i < config.GsmNumbers.Count; i++)
                    {
                        writer.WriteLine("GsmNumber[" + (i + 1) + "]=" + "\"" + config.GsmNumbers[i].GsmNumber + "\"" + ";");
                        // Every plain GSM entry gets the destination name DEFAULT.
                        writer.WriteLine("GsmNumberDestinationName[" + (i + 1) + "]=" + "\"DEFAULT\";");
                    }
                    break;
            }
        }
        static void WriteTimingSettings(StreamWriter writer, PointConfiguration config)
        {
            writer.WriteLine("# All the numbers are in seconds");
            // Casting TotalSeconds to uint drops the fraction, so a delay of 90.7 seconds is
            // written as 90.
            uint delay = (uint)config.ShortRetryDelay.TotalSeconds;
            writer.WriteLine("ShortRetryDelay = " + delay + ";");
            uint longDelay = (uint)config.LongRetryDelay.TotalSeconds;
            writer.WriteLine("LongRetryDelay = " + longDelay + ";");
            writer.WriteLine("ShortRetry = " + config.ShortRetry + ";");
            uint holdOff = (uint)config.HoldOffTimer.TotalSeconds;
            writer.WriteLine("HoldOffTimer = " + holdOff + ";");
            // The poll and overall timeouts are written as stored, with no seconds conversion,
            // unlike the TimeSpan values above.
            writer.WriteLine("FirstPollTimeout = " + config.FirstPollTimeout + ";");
            writer.WriteLine("LastPollTimeout = " + config.LastPollTimeout + ";");
            writer.WriteLine("OverallTimeout = " + config.OverallTimeout + ";");

        }
        static void WriteMedinaSettings(StreamWriter writer, PointConfiguration config)
        {
            writer.WriteLine("# Medina and MNET Stuff");
            // Both Medina values are written unquoted.
            writer.WriteLine("MedinaGroup = " + config.MedinaGroup + ";");
            writer.WriteLine("MedinaAddress = " + config.MedinaAddress + ";");

        }
    }
}
