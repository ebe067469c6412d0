/*
 * Parses a configuration file held as an array of lines, checks its IO allocation, and converts
 * timestamps to and from millisecond counts. The parsing helpers share a line index: ExpectSection
 * and ReadCapturedValue take it by ref, check the current line against a pattern, then move it
 * past that line and any blank or '#'-comment lines after it. They throw ConfigFileFormatException
 * when a line does not match or the file ends first. The date helpers count whole milliseconds
 * from one of two epochs. ValidateIoConfiguration turns one digital input into another channel
 * type or throws.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Medina;
using log4net;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        private enum AlignmentMode { Local, Utc, Hour, OffsetFromMidnight, SecondsSince1970, TimeOfDay };

        /// <summary>
        ///   Check to see if the configuration is possible when we may need to swap
        ///   io pins about.
        /// </summary>
        static private void ValidateIoConfiguration(PointConfiguration confi)
        {
            // Each call changes at most one digital input. It becomes a digital output if more
            // than six DIs are free, otherwise an active loop if more than two active loops are
            // free.
            if (confi.IoConfiguration.AllocatedIoConfig.FreeDiCount > 6)
            {
                confi.IoConfiguration.AddIo(ChannelType.DIGITAL_OUTPUT);
                confi.IoConfiguration.RemoveIo(ChannelType.DIGITAL_INPUT);
                logger.Debug("Configuration file altered to meet board constraints.");
            }
            else if (confi.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount > 2)
            {
                confi.IoConfiguration.AddIo(ChannelType.ACTIVE_LOOP);
                confi.IoConfiguration.RemoveIo(ChannelType.DIGITAL_INPUT);
                logger.Debug("Configuration file altered to meet board constraints.");
            }
            else
            {

                // Neither option applies, so the configuration is left unchanged. The exception
                // message lists the pin use of every output pin and of the LED pin.
                StringBuilder sb = new StringBuilder();
                sb.Append("Run out of options to alter config.\n");

                // The loop stops when i reaches OUTPUT_PIN_MIN + OUTPUT_PIN_COUNT and steps by
                // OUTPUT_PIN_STEP. OUTPUT_PIN_COUNT is therefore a span of indices, and it equals
                // the number of pins visited only when the step is 1.
                for (int i = IoConfig.OUTPUT_PIN_MIN;
                         i < IoConfig.OUTPUT_PIN_MIN + IoConfig.OUTPUT_PIN_COUNT;
                         i += IoConfig.OUTPUT_PIN_STEP)
                {
                    PinType pt = confi.IoConfiguration.AllocatedIoConfig.GetPinUse(i);

                    sb.Append("pin " + IoConfig.GetPinNumber(i) +
                              " (new: " + pt.ToString() + " / " + (int)pt + "); ");
                }

                PinType led = confi.IoConfiguration.AllocatedIoConfig.GetPinUse(IoConfig.LED_PIN);

                sb.Append("pin " + IoConfig.GetPinNumber(IoConfig.LED_PIN) +
                              " (new: " + led + " / " + (int)led + "); ");

                throw new InvalidOperationException(sb.ToString());
                    
            }
        }

        #region String helpers

        static private int SkipBlankLines(string[] fileByLine, int fileLineNumber)
        {
            bool done = false;
            ++fileLineNumber;

            while (!done && fileLineNumber < fileByLine.Length
                && fileByLine[fileLineNumber] != null)
            {
                // This pattern is anchored, so only a line whose first non-blank character is '#'
                // is skipped as a comment, as are empty lines and lines of only spaces,
                // non-breaking spaces or tabs.
                if (Regex.IsMatch(fileByLine[fileLineNumber], @"^[ \xA0\t]*#")
                  || fileByLine[fileLineNumber].Length == 0
                  || Regex.IsMatch(fileByLine[fileLineNumber], @"(^[ \xA0\t]*$)"))
                {
                    ++fileLineNumber;
                }
                else
                {
                    done = true;
                }
            }

            // done is still false only if the loop ran off the end of the array or hit a null
            // entry.
            if (!done)
            {
                throw new ConfigFileFormatException("End of file reached unexpectedly.");
            }

            return fileLineNumber;
        }


        static private void ExpectSection(string[] fileByLine, ref int fileLineNumber, string c)
        {
            // c is used as a regular expression anchored at the start of the line. Only a prefix
            // must match, so any text after it is not checked.
            if ( !Regex.IsMatch(fileByLine[fileLineNumber], @"^" + c) )
            {
                throw new ConfigFileFormatException("Each new section should be preceded by ["
                      + c + "]\n", fileByLine[fileLineNumber]);
            }

            // Read through end of line, then read through any newlines.
            fileLineNumber = SkipBlankLines(fileByLine, fileLineNumber);
        }

        static private string ReadCapturedValue(string[] fileByLine, ref int fileLineNumber, string c, string r)
        {
            string s = fileByLine[fileLineNumber];

            // The pattern is c, optional spaces, '=', optional spaces, the captured r, then an
            // optional '#' and any trailing text. With c "rate", r "\d+" and the line "rate = 15 #
            // sec", group 1 is "15".
            Match m = Regex.Match(s, @"^" + c 
                               + @" *(?:=) *(" + r + @") *#{0,1} *(?:.*)$");
            if (!m.Success)
            {
                throw new ConfigFileFormatException("Each new section should be preceded by ["
                      + c + "]\n", fileByLine[fileLineNumber]);
            }

            // Read through end of line, then read through any newlines.
            fileLineNumber = SkipBlankLines(fileByLine, fileLineNumber);

            // The match was taken before the index moved, so the value comes from the original
            // line.
            return m.Groups[1].Value;
        }



        /// <summary>
        ///   Returns true if the current line in the configuration file
        ///   matches the category given.
        /// </summary>
        static private bool IsEnabledSetting(string s, string c)
        {
            // Only blanks and an optional '#' comment may follow c. "logging # on" matches, but
            // "logging=on" and "loggingX" do not.
            if (Regex.IsMatch(s, @"^" + c + @"[ \xA0\t]*(?:#.*){0,1}$"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        ///   Returns true if the current line in the configuration file
        ///   starts with the category given.
        /// </summary>
        static private bool IsPresentSetting(string s, string c)
        {
            // Unlike IsEnabledSetting, this also accepts '=' and anything after it, so
            // "logging=on" matches. "loggingX" still fails.
            if (Regex.IsMatch(s, @"^" + c + @"[ \xA0\t]*(?:[#=].*){0,1}$"))
            {
                return true;
            }
            return false;
        }


        #endregion


        #region Helpers for Date and Epoch

        /// <summary>
        /// The input counts milliseconds and is scaled by TicksPerMillisecond. A value of 1500
        /// gives 1.5 seconds after the epoch, and negative values are clamped to 0.
        /// </summary>
        static private DateTime ConvertTicksToDateTime(long ticks, AlignmentMode i)
        {
            if (ticks < 0)
            {
                logger.Warn("I found that measurement time ticks = " + ticks
                    + " and that's an invalid value: fixing it to zero.");
                ticks = 0;
            }
            TimeSpan t = new TimeSpan(TimeSpan.TicksPerMillisecond * ticks);

            // Only Local selects LocalEpoch. Every other mode, not just Utc, falls through to
            // PccVersionEndDate.
            if ((int)AlignmentMode.Local == i)
            {
                return LocalEpoch + t;
            }
            else // == AlignmentMode.Utc
            {
                return PccVersionEndDate + t;
            }
        }

        /// <summary>
        /// Times before the chosen epoch are clamped to it, so the result is never negative. Again,
        /// only Local uses LocalEpoch.
        /// </summary>
        static private long ConvertDateTimeToTicks(DateTime t, AlignmentMode e)
        {
            TimeSpan diff;

            if ((int)AlignmentMode.Local == e)
            {
                if (t < LocalEpoch)
                {
                    logger.Warn("When attempting to output a timestamp based on"
                        + " epoch start time of " + t.ToString()
                        + ", I found that this time is before the epoch start. Fixing"
                        + " it to start of epoch.");
                    t = LocalEpoch;
                }
                diff = t - LocalEpoch;
            }
            else // (int)AlignmentMode.Utc == (int)e
            {
                if (t < PccVersionEndDate)
                {
                    logger.Warn("When attempting to output a timestamp based on"
                        + " a non-standard epoch start time of " + t.ToString()
                        + ", I found that this time is before the epoch start. Fixing"
                        + " it to start of epoch.");
                    t = PccVersionEndDate;
                }
                diff = t - PccVersionEndDate;
            }


            // Integer division drops any part below a millisecond. A time of epoch + 2.0009 s
            // returns 2000.
            return diff.Ticks / TimeSpan.TicksPerMillisecond;
        }

        #endregion

    }
}
