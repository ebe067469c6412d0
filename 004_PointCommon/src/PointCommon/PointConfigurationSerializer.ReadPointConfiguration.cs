/*
 * Parses the point-configuration block of a line-based configuration file into an existing
 * PointConfiguration by moving a single cursor, lineNumber, forward from the start index i through
 * a fixed sequence of section headers and key lines. ExpectSection and ReadCapturedValue take the
 * cursor by ref and so can move it, while IsEnabledSetting and IsPresentSetting only receive the
 * current line's text, which lets optional or renamed keys be detected before anything is read.
 * Stack, PccVersion and Groups must already be set on the target, because they decide which keys
 * are read. The final cursor is returned so the caller can carry on parsing from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PointCommon
{
  using log4net;

  using Medina;

  public partial class PointConfigurationSerializer
  {
    /// <summary>
    /// Fills pointConfiguration in place, so any field whose optional key is absent keeps the value
    /// it had on entry. Every required read passes its own message text to ReadCapturedValue.
    /// Indexing configFileLines[lineNumber] for a peek throws IndexOutOfRangeException if the file
    /// ends early.
    /// </summary>
    private static int ReadPointConfiguration(
      string[] configFileLines,
      int i,
      PointConfiguration pointConfiguration)
    {
      // Will be incremented to grab the needed strings
      int lineNumber = i;
      // The block must open with the Version line. All later reads depend on lines appearing in
      // exactly this order, so inserting or reordering keys in the file shifts every read that
      // follows.
      ExpectSection(configFileLines, ref lineNumber, "Version ");
      
      // Grab the dnp3SourceID
      pointConfiguration.Dnp3SourceId = Convert.ToUInt16(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Dnp3SourceID = ",
        "Problem reading Dnp3SourceID from configuration file;  could be that the configuration file version is wrong."));


      // Grab the dnp3DestinationID
      pointConfiguration.Dnp3DestinationId = Convert.ToUInt16(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Dnp3DestinationID = ",
        "Problem reading Dnp3DestinationID from configuration file;  could be that the configuration file version is wrong."));

      // Ad-Hoc Polling Interval replaced /ClockValid in 3084 which was
      // previously published as 3.0.8
      // Check for file supporting both.  In later versions will only support
      // Ad-Hoc Polling Interval
      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "ClockValid = "))
      {
        // The captured text goes through Convert.ToUInt64, so a non-numeric value throws
        // FormatException and a value such as -1 throws OverflowException.
        pointConfiguration.ClockValid = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "ClockValid = ",
        "Problem reading ClockValid from configuration file;  could be that the configuration file version is wrong."));
      }
      else if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Ad-Hoc Polling Interval = "))
      {
        // The newer label is stored in the same ClockValid property, so code that uses it sees one
        // value whichever label the file used.
        pointConfiguration.ClockValid = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Ad-Hoc Polling Interval = ",
        "Problem reading Ad-Hoc Polling Interval from configuration file;  could be that the configuration file version is wrong."));

        // Reports lineNumber - 1, the line before the cursor, which is the ad-hoc line once the
        // read has stepped past it. The value is still accepted and parsing continues; the file
        // itself is left unchanged.
        logger.Warn(
          "Line "
          + (lineNumber - 1).ToString()
          + " of configuration file updated automatically to reread ad-hoc polling interval, but did not rewrite.  Ignore this warning, or process the file using changed version.");
      }
      else
      {
        // Neither label is at the cursor, so parsing stops here and the exception carries the
        // offending line's text.
        throw new ConfigFileFormatException(
          "Problem reading ad-hoc polling interval from configuration file;  could be that the configuration file version is wrong.",
          configFileLines[lineNumber]);
      }

      // read Self Address Support - Convert to boolean
      pointConfiguration.SelfAddress = Convert.ToBoolean(
        ("True")
          == ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Self Address Support = ",
        "Problem reading Self Address = true/false from configuration file;  could be that the configuration file version is wrong."));

      // Grab the applicationConfirmTimeout
      pointConfiguration.ApplicationConfirmTimeout = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Application Confirm Timeout = ",
        "Problem reading Application Confirm Timeout from configuration file;  could be that the configuration file version is wrong."));

      // Grab the fileTransferTimeout
      pointConfiguration.FileTransferTimeout = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "File Transfer Timeout = ",
        "Problem reading File Transfer Timeout from configuration file;  could be that the configuration file version is wrong."));

      // Grab the outputSelectTimeout
      pointConfiguration.OutputSelectTimeout = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Output Select Timeout = ",
        "Problem reading Output Select Timeout from configuration file;  could be that the configuration file version is wrong."));

      // Version 2.2.7 added logDNP3 - convert to boolean -
      pointConfiguration.LogDnp3 = Convert.ToBoolean(
        "True" == ReadCapturedValue(
                  configFileLines,
                  ref lineNumber,
                  "Log Dnp3 = ",
                  "Problem reading Log Dnp3 = true/false from configuration file;  could be that the configuration file version is wrong."));

      // Check if exist (gone in later versions) - convert to boolean
      if (IsEnabledSetting(configFileLines[lineNumber], "Event Test = "))
      {
        // The comparison with "True" is ordinal and case-sensitive, so "true" or "TRUE" becomes
        // false; Convert.ToBoolean only passes that bool through. If the key is absent, EventTest
        // keeps its prior value and the cursor does not move.
        pointConfiguration.EventTest = Convert.ToBoolean(
        "True" == ReadCapturedValue(
                  configFileLines,
                  ref lineNumber,
                  "Event Test = ",
                  "Problem reading Event Test = true/false from configuration file;  could be that the configuration file version is wrong."));
      }

      // Check if exist (later versions only) - convert to int
      if (IsEnabledSetting(configFileLines[lineNumber], "Time Adjustment Method = "))
      {
        // Casting the parsed int to TimeAdjustmentMethodType does not check that it names a
        // defined member, so a value like 7 is stored as it is.
        pointConfiguration.TimeAdjustmentMethod = (TimeAdjustmentMethodType)Convert.ToInt32(
        ReadCapturedValue(
          configFileLines,
          ref lineNumber,
          "Time Adjustment Method = ",
          "Problem reading Time Adjustment Method from configuration file;  could be that the configuration file version is wrong."));
      }

      // The three device values below are kept as raw strings with no conversion, so they cannot
      // fail on number format.
      ExpectSection(configFileLines, ref lineNumber, "[Device Configuration]");

      // Grab the deviceID
      pointConfiguration.DeviceId =
        ReadCapturedValue(
          configFileLines,
          ref lineNumber,
          "Device ID  = ",
          "Problem reading Device ID from configuration file;  could be that the configuration file version is wrong.");

      // Grab the deviceName
      pointConfiguration.DeviceName =
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Device Name = ",
        "Problem reading Device Name from configuration file;  could be that the configuration file version is wrong.");

      // Device Location info added in 2.5.0
      pointConfiguration.DeviceLocation =
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Device Location = ",
        "Problem reading Device Location from configuration file;  could be that the configuration file version is wrong.");

      // Of the five unsolicited settings that follow, two are peeked for first, because a file may
      // omit one key or spell the other in either of two ways.
      ExpectSection(configFileLines, ref lineNumber, "[Unsolicited Response/Event Configuration]");

      // Grab the enableUnsolicitedMessages flag
      pointConfiguration.EnableUnsolicitedMessages = Convert.ToBoolean(
      ("True") == ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Enable Unsolicited Messages = ",
        "Problem reading Enable Unsolicited Messages from configuration file;  could be that the configuration file version is wrong."));

      // Grab the unsolicitedRetryNumber
      pointConfiguration.UnsolicitedRetryNumber = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Unsolicited Retry Number = ",
        "Problem reading Unsolicited Retry Number from configuration file;  could be the configuration file version is wrong."));

      // Grab the unsolicitedConfirmTimeout
      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Unsolicited Confrim Timeout = "))
      {
        // Read only when this exact label is at the cursor; otherwise UnsolicitedConfirmTimeout is
        // left unchanged and the cursor stays on the retry delay line.
        pointConfiguration.UnsolicitedConfirmTimeout = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Unsolicited Confrim Timeout = ",
        "Problem reading Unsolicited Confirm Timeout from configuration file;  could be the configuration file version is wrong."));
      }

      // Grab the unsolicitedRetryDelay
      pointConfiguration.UnsolicitedRetryDelay = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Unsolicited Retry Delay = ",
        "Problem reading Unsolicited Retry Delay from configuration file;  could be the configuration file version is wrong."));

      // Grab the unsolicitedOfflineRetry
      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Unsolicited Offline Retry Delay = "))
      {
        // Two spellings of the offline retry key are accepted. The longer one is peeked for, and
        // the shorter one is the required fallback, so one of the two must be present.
        pointConfiguration.UnsolicitedOfflineRetry = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Unsolicited Offline Retry Delay = ",
        "Problem reading Unsolicited Offline Retry Delay from configuration file;  could be the configuration file version is wrong."));
      }
      else
      {
        pointConfiguration.UnsolicitedOfflineRetry = Convert.ToUInt64(
        ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Unsolicited Offline Retry = ",
        "Problem reading Unsolicited Offline Retry from configuration file;  could be the configuration file version is wrong."));
      }

      // Only the Class stack reads this key; every other stack goes straight on to the event
      // buffer section.
      if (pointConfiguration.Stack == StackType.Class)
      {
        // Version(int, int) takes PccVersion as a major number with minor 0. For example, 3 gives
        // 3.0, which is below 4.0.0.8550. 4 gives 4.0, whose unset build compares below 0, so it
        // also takes this branch. 5 and above take the next branch.
        if (new Version(pointConfiguration.PccVersion, 0) < new Version(4, 0, 0, 8550))
        {
          // Older files hold a number here: any non-zero value, such as 1 or 5, means true and 0
          // means false. In this branch the key is required.
          pointConfiguration.EventBufferOverflowContactsMaster = 0 !=
            Convert.ToUInt64(
              ReadCapturedValue(
              configFileLines,
              ref lineNumber,
              "Event Buffer Overflow Contacts Master = ",
              "Problem reading Event Buffer Overflow Contacts Master  from configuration file;  could be the configuration file version is wrong."));
        }
        else if (IsEnabledSetting(
          configFileLines[lineNumber],
          "Event Buffer Overflow Contacts Master = "))
        {
          // Newer files hold True/False and may omit the key. When it is missing, the flag keeps
          // its prior value.
          pointConfiguration.EventBufferOverflowContactsMaster = Convert.ToBoolean(
            ("True") == ReadCapturedValue(
              configFileLines,
              ref lineNumber,
              "Event Buffer Overflow Contacts Master = ",
              "Problem reading Event Buffer Overflow Contacts Master  from configuration file;  could be the configuration file version is wrong."));
        }
      }

      // Three event buffer blocks follow, read in turn into the Class1, Class2 and Class3 fields.
      // Since each block is matched with the same header and key text, the blocks are told apart
      // only by their position in the file.
      ExpectSection(configFileLines, ref lineNumber, "[Event Buffer Configuration]");

      // The max events count is required. The two unsolicited timing keys after it are each
      // optional and are peeked for separately, so either can be missing without affecting the
      // other.
      pointConfiguration.Class1MaxEvents = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Max Events = ",
        "Problem reading Class 1 Max Events from configuration file;  could be the configuration file version is wrong."));

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Delay = "))
      {
        pointConfiguration.Class1UnsolicitedDelay = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Delay = ",
        "Problem reading Class 1 Unsolicited Delay from configuration file;  could be the configuration file version is wrong."));
      }

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Hold Time = "))
      {
        pointConfiguration.Class1UnsolicitedHoldTime = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Hold Time = ",
        "Problem reading Class 1 Unsolicited Hold Time from configuration file;  could be the configuration file version is wrong."));
      }

      // Second block: the same header and keys as the block above, with values stored in the
      // Class2 fields.
      ExpectSection(configFileLines, ref lineNumber, "[Event Buffer Configuration]");

      pointConfiguration.Class2MaxEvents = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Max Events = ",
        "Problem reading Class 2 Max Events from configuration file;  could be the configuration file version is wrong."));

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Delay = "))
      {
        pointConfiguration.Class2UnsolicitedDelay = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Delay = ",
        "Problem reading Class 2 Unsolicited Delay from configuration file;  could be the configuration file version is wrong."));
      }

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Hold Time = "))
      {
        pointConfiguration.Class2UnsolicitedHoldTime = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Hold Time = ",
        "Problem reading Class 2 Unsolicited Hold Time from configuration file;  could be the configuration file version is wrong."));
      }

      // Third block: the same header and keys again, with values stored in the Class3 fields.
      ExpectSection(configFileLines, ref lineNumber, "[Event Buffer Configuration]");

      pointConfiguration.Class3MaxEvents = Convert.ToUInt64(
      ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Max Events = ",
        "Problem reading Class 3 Max Events from configuration file;  could be the configuration file version is wrong."));

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Delay = "))
      {
        pointConfiguration.Class3UnsolicitedDelay = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Delay = ",
        "Problem reading Class 3 Unsolicited Delay from configuration file;  could be the configuration file version is wrong."));
      }

      if (IsEnabledSetting(
        configFileLines[lineNumber],
        "Class 1 Unsolicited Hold Time = "))
      {
        pointConfiguration.Class3UnsolicitedHoldTime = Convert.ToUInt64(
          ReadCapturedValue(
        configFileLines,
        ref lineNumber,
        "Class 1 Unsolicited Hold Time = ",
        "Problem reading Class 3 Unsolicited Hold Time from configuration file;  could be the configuration file version is wrong."));
      }

      // Walks the configured groups in list order, so group sections in the file must come in the
      // same order as Groups. A group whose header is not at the cursor is skipped and keeps its
      // existing settings.
      for (
          int index = 0;
          index < pointConfiguration.Groups.Count;
          index += 1)
      {
        // The peek looks for the header text without its closing bracket. ExpectSection then
        // requires the full "[Group n]" line and moves past it.
        if (IsPresentSetting(
          configFileLines[lineNumber],
          "[Group " + pointConfiguration.Groups[index].Number))
        {
          ExpectSection(
            configFileLines,
            ref lineNumber,
            "[Group " + pointConfiguration.Groups[index].Number + "]");

          // Default Variation is required for every group whose section is present, on any stack.
          pointConfiguration.Groups[index].DefaultVariation = Convert.ToInt32(
          ReadCapturedValue(
            configFileLines,
            ref lineNumber,
            "Default Variation = ",
            "Problem with default variation of group from configuration file;  could be the configuration file version is wrong."));

          // On the Protocol stack only group 32 reads a Default Event Variation line, and every
          // other group leaves that value unchanged. Other stacks read it for every group.
          if (pointConfiguration.Stack == StackType.Protocol)
          {
            if (pointConfiguration.Groups[index].Number == 32) // AnalogIn event
            {
              pointConfiguration.Groups[index].DefaultEventVariation = Convert.ToInt32(
                ReadCapturedValue(
              configFileLines,
              ref lineNumber,
              "Default Event Variation = ",
              "Problem with primary variation of Analog Input Change from configuration file."));
            }
          }
          else
          {
            pointConfiguration.Groups[index].DefaultEventVariation = Convert.ToInt32(
              ReadCapturedValue(
                configFileLines,
                ref lineNumber,
                "Default Event Variation = ",
                "Problem with default event variation of group from configuration file;  could be the configuration file version is wrong."));
          }

          // As with the time adjustment method, casting to EventClassType accepts any int without
          // checking that the member is defined.
          pointConfiguration.Groups[index].DefaultEventClass = (EventClassType)Convert.ToInt32(
          ReadCapturedValue(
            configFileLines,
            ref lineNumber,
            "Default Event Class = ",
            "Problem with default event class of group from configuration file;  could be the configuration file version is wrong."));

          // Group 60 never reads an In Integrity Poll line, on any stack, so its InIntegrityPoll
          // keeps its prior value.
          if (pointConfiguration.Groups[index].Number != 60)
          {
            pointConfiguration.Groups[index].InIntegrityPoll = Convert.ToBoolean(
              ("True") == ReadCapturedValue(
            configFileLines,
            ref lineNumber,
            "In Integrity Poll = ",
            "Problem with in integrity poll of group from configuration file;  could be the configuration file version is wrong."));
          }

          // Same split as the event variation above: on the Protocol stack only group 30 reads a
          // max events line, while other stacks read one for every group.
          if (pointConfiguration.Stack == StackType.Protocol)
          {
            if (pointConfiguration.Groups[index].Number == 30) // Analog Input
            {
              pointConfiguration.Groups[index].MaxEvents = Convert.ToInt32(
                ReadCapturedValue(
              configFileLines,
              ref lineNumber,
              "Class 1 Max Events = ", // Name collision
              "Problem with max events of group from configuration file."));
            }
          }
          else
          {
            // Convert.ToInt32 throws OverflowException for values above 2147483647, a lower limit
            // than the UInt64 class-level counts have.
            pointConfiguration.Groups[index].MaxEvents = Convert.ToInt32(
          ReadCapturedValue(
            configFileLines,
            ref lineNumber,
            "Class 1 Max Events = ", // Name collision
            "Problem with max events of group from configuration file;  could be the configuration file version is wrong."));
          }
        }
      }

      // Returns the cursor as the last read or peek left it, so the caller resumes parsing at that
      // line.
      return lineNumber;
    }
  }
}
