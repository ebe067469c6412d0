/*
 * Writes the communications part of a point configuration as text lines of the form "key value;",
 * one setting per line. Each line goes to the given StreamWriter in the order the statements run.
 * Some lines depend on the stack, the modem and the media, so those settings decide which keys
 * appear.
 */
namespace PointCommon
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.IO;
  // The stack and the modem kinds under the names this file uses.
  using CommsStack = StackType;
  using ModemName = ModemType;

  public partial class PointConfigurationSerializer
  {
    private static void WriteConfiguration2(StreamWriter stream, PointConfiguration config)
    {
      stream.WriteLine("# comms timing.");
      // Convert.ToInt64 rounds the seconds to the nearest whole number, with halves going to the
      // even number, so 90.5 seconds is written as 90.
      stream.WriteLine($"c.comms {Convert.ToInt64(config.CommsInterval.TotalSeconds)};");
      // Exactly one of the two timing lines is written: the dont-care flag replaces the alignment
      // value.
      if(config.CommsAlignmentDontCare == true)
      {
        stream.WriteLine("c.logic.dont.care;");
      }
      else
      {
        stream.WriteLine($"c.comms.align {ConvertDateTimeToTicks(config.CommsAlignment, AlignmentMode.TimeOfDay)};");
      }

      // The dynamic dial-in interval is left out for the reed-switch stack.
      if(config.Stack != CommsStack.ReedSwitch)
      {
        stream.WriteLine($"c.dyn.dial {Convert.ToInt64(config.DynamicDialInInterval.TotalSeconds)};");
      }

      stream.WriteLine("c.ccp.switch " + (config.ReedSwitchCausesContact ? "enable" : "disable") + ";");

      // Firstly find the index of the selected modem power.
      int foundIndex = 0;
      // This is a linear search, and the position of the first matching entry is written rather
      // than the value itself. For example, with the list [low, mid, high] and "mid" selected, the
      // output is "sys.power 1;".
      while ((foundIndex < config.ModemPower.Count) && (config.ModemPower[foundIndex] != config.ModemPowerSelected))
      {
        ++foundIndex;
      }

      // A selection that is absent from the list, or an empty list, stops serialization with an
      // exception.
      if (foundIndex >= config.ModemPower.Count)
      {
        throw new InvalidDataException("No index found in modem power for setting [" + config.ModemPowerSelected + "]");
      }

      stream.WriteLine($"sys.power {foundIndex};");

      stream.WriteLine($"m.stack {(Int32)config.Modem};");
      // A null or unrecognised media string falls to the default case and prints "Onboard;".
      switch(config.SelectedMedia)
      {
        case "NoSim": { stream.WriteLine("NoSim;"); break; }
        case "Onboard": { stream.WriteLine("Onboard;"); break; }
        case "Embedded": { stream.WriteLine("Embedded;"); break; }
        case "Exposed": { stream.WriteLine("Exposed;"); break; }
        case "Auto": { stream.WriteLine("Auto;"); break; }
        default: { stream.WriteLine("Onboard;"); break; }
      }
      stream.WriteLine($"nw.apn {config.ApnName};");
      stream.WriteLine($"nw.user {config.ApnUserName};");
      stream.WriteLine($"nw.pass {config.ApnPassword};");
      stream.WriteLine($"ant.apn.sel {((Int32)config.AntennaSelection)};");
      if(config.SignalStrengthThresholdRequired == true)
      {
        stream.WriteLine($"sig.thresh {config.SignalStrengthThreshold};");
      }
      stream.WriteLine($"m.rad.band {((Int32)config.RadioBand)};");
      // This check uses the original string, so an unrecognised media value prints "Onboard;"
      // above but still writes nw.auth here.
      if (config.SelectedMedia != "Onboard")
      {
        stream.WriteLine($"nw.auth {((Int32)config.Authentication)};");
      }

      // The operator keys are written only for the Telit modem.
      if (config.Modem == ModemName.Telit)
      {
        stream.WriteLine($"nw.op.sel {((Int32)config.NetworkOperatorSelection)};");
        stream.WriteLine($"nw.op {config.NetworkOperator};");
      }
      stream.WriteLine($"cmd.to {config.AtCommandTimeout};");
      stream.WriteLine($"deregistration.to {config.DeregistrationTimeout};");
      stream.WriteLine($"cmd.retry {config.AtCommandRetry};");
      stream.WriteLine($"registration.to {config.RegistrationTimeout};");

      stream.WriteLine($"conn.retry {config.ConnectionRetry};");
      stream.WriteLine($"overall.to {config.OverallTimeout};");
      stream.WriteLine($"power.on {config.PowerOn};");
      stream.WriteLine($"power.off {config.PowerOff};");
      stream.WriteLine($"socket.to {config.CreateSocketTimeout};");
      stream.WriteLine($"bearer.to {config.StartBearerTimeout};");
      stream.WriteLine($"socket.delay {config.CreateSocketDelay};");
    }
  }
}
