/*
 * Extends the partial PointConfiguration class with a pass that matches points to allocated IO
 * channels, sets their configured flags and renames serial points, plus a pass that switches
 * serial analogue points to floating-point formats. The renaming method walks Points in order and,
 * for each point, scans AllocatedIoConfig.Channels. A channel whose PdbName equals the point's
 * name marks the point configured, while serial channels met before a match can rename the point
 * and change its Nature. Four counters shared across the whole pass number the analogue, binary,
 * counter and string points, so the names given depend on list order. It then records channel
 * types for multidrop points, applies Wits range defaults and ends by calling
 * UpdateSerialPointTypes.
 */
namespace PointCommon
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  public abstract partial class PointConfiguration : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
  {
    /// <summary>
    /// Records one property change as its name plus its old and new values, all held as strings.
    /// </summary>
    public struct ChangedProperty
    {
      public string PropertyName;
      public string OldValue;
      public string NewValue;
    }

    public void SetConfiguredFlagAndRenameSerialPoints()
    {
      // set the 'configured' flag for the serial points and rename them 
      int analoguePointNumber = 0;
      // Together with analoguePointNumber, these counters live for the whole call, not per point
      // or per channel: each rename uses the current value and then advances it, e.g. the first
      // analogue point renamed becomes Analogue_Serial_0 and the next becomes Analogue_Serial_1.
      int digitalPointNumber = 0;
      int countPointNumber = 0;
      int stringPointNumber = 0;
      
      // set all points to configured false
      for (int ix = 0; ix < Points.Count; ix++)
      {
        // Clearing every flag first means a point ends up configured only if a channel matches it
        // or a switch case below sets the flag.
        Points[ix].IsConfigured = false;
      }

      for (int ix = 0; ix < Points.Count; ix++)
      {
        if (Points[ix].Nature == Point.PointNature.Default)
        {
          Points[ix].IsConfigured = false;
        }
        
        // Channels are scanned in order, and the switch below can rename Points[ix], so later
        // channels are compared against the new name; each pass that renames the point also
        // advances a counter.
        for (int j = 0; j < IoConfiguration.AllocatedIoConfig.Channels.Count; j++)
        {
          var channel = IoConfiguration.AllocatedIoConfig.Channels[j];
          // A name match marks the point configured; the matching channel itself never reaches the
          // switch.
          if (channel.PdbName == Points[ix].Name)
          {
            Points[ix].IsConfigured = true;
            if (channel.PdbName.StartsWith("SDI12_"))
            {
              // SDI12_ channels have a companion point named SDI12Invalid_ followed by the channel
              // name; it is looked up twice, once to configure it and once, cast to
              // AnalogueInputPoint, to mark it Scaled.
              var pointToChange = Points.Find(p => p.Name == ("SDI12Invalid_" + channel.PdbName)); // get corresponding invalid point
              pointToChange.IsConfigured = true;
              var pointToChange2 = (AnalogueInputPoint)(Points.Find(p => p.Name == ("SDI12Invalid_" + channel.PdbName))); // get corresponding invalid point
              pointToChange2.Scaled = true;

            }
            // Multidrop_ channels configure two companions: the channel name with _Invalid
            // appended, and the SDI12Invalid_ prefixed point, which is also marked Scaled.
            if (channel.PdbName.StartsWith("Multidrop_"))
            {
                var pointToChange3 = Points.Find(p => p.Name == (channel.PdbName + "_Invalid")); // get corresponding invalid point
                pointToChange3.IsConfigured = true;
                var pointToChange4 = Points.Find(p => p.Name == ("SDI12Invalid_" + channel.PdbName)); // get corresponding invalid point
                pointToChange4.IsConfigured = true;
                var pointToChange5 = (AnalogueInputPoint)(Points.Find(p => p.Name == ("SDI12Invalid_" + channel.PdbName))); // get corresponding invalid point
                pointToChange5.Scaled = true;
            }
            // Stops scanning channels for this point once one matches, so no later channel can
            // rename it.
            break;
          }

          // Only serial channels that did not match the point's name reach the switch.
          if (channel is SerialIoChannel)
          {
            switch (channel.ChannelType)
            {
              // These two buffer types leave the point untouched.
              case ChannelType.DigitalSerialBufferLtgBits1In:
              case ChannelType.DigitalSerialBufferLtgBits2In:
                break;


              case ChannelType.DigitalSerialBufferLcs:
              case ChannelType.DigitalSerialBufferRio:
              case ChannelType.DigitalSerialBufferLtgText1Out:
                // Default points and multidrop SDI12 port points are left as they are; every other
                // point, whatever its type, is made Configurable at the end of this case.
                if (Points[ix].Nature == Point.PointNature.Default || Points[ix].Nature == Point.PointNature.Multidrop_SDI12_port)
                    break;
                
                if (Points[ix] is AnalogueInputPoint)
                {
                  // The shared counter supplies at most 36 analogue names, 0 to 35; once it
                  // reaches 36 the point is unconfigured but is still made Configurable below.
                  if (analoguePointNumber < 36)
                  {
                    Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                    Points[ix].Name = "Analogue_Serial_" + analoguePointNumber.ToString();
                    analoguePointNumber++;
                    Points[ix].IsConfigured = true;
                  }
                  else
                  {
                    Points[ix].IsConfigured = false;
                  }
                }
                else
                {
                  // Binary, counter and string points each have their own counter with no limit;
                  // the point is marked configured even if it is none of these three types, in
                  // which case its name stays unchanged.
                  if (Points[ix] is BinaryInputPoint)
                  {
                    Points[ix].DescriptionShort = "Digital Digital " + digitalPointNumber.ToString();
                    Points[ix].Name = "BinaryQualityIn_Serial_" + digitalPointNumber.ToString();
                    digitalPointNumber++;
                  }
                  else if (Points[ix] is CounterInputPoint)
                  {
                    Points[ix].DescriptionShort = "Digital Count " + countPointNumber.ToString();
                    Points[ix].Name = "CounterIn_Serial_" + countPointNumber.ToString();
                    countPointNumber++;
                  }
                  else if (Points[ix] is StringPoint)
                  {
                    Points[ix].DescriptionShort = "Digital Integer " + stringPointNumber.ToString();
                    Points[ix].Name = "DOm_Serial_" + stringPointNumber.ToString();
                    stringPointNumber++;
                  }
                  Points[ix].IsConfigured = true;
                }
                Points[ix].Nature = Point.PointNature.Configurable;

                break;


              case ChannelType.DigitalSerialBufferMsr1StatusIn:
                // This status buffer skips Configurable points rather than port points, so a point
                // an earlier Lcs, Rio or Text1Out channel made Configurable is left alone here.
                if (Points[ix].Nature == Point.PointNature.Default || Points[ix].Nature == Point.PointNature.Configurable)
                {
                  break;
                }

                // Uses the same 36-name limit as the buffer case, but turns the point into a
                // Multidrop_SDI12 point with float forcing off and empty unscaled units.
                if (Points[ix] is AnalogueInputPoint && analoguePointNumber < 36)
                {
                    ((AnalogueInputPoint)Points[ix]).ForceFloat = false;
                    Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                    Points[ix].Name = "Analogue_Serial_" + analoguePointNumber.ToString();
                    Points[ix].Nature = Point.PointNature.Multidrop_SDI12;
                    Points[ix].IsConfigured = true;
                    Points[ix].UnscaledUnits = string.Empty;
                    analoguePointNumber++;
                }
                else
                {
                  Points[ix].IsConfigured = false;
                }
                break;


              case ChannelType.DigitalMultidropBARO3MsrPressureChange3Hour:
                if (Points[ix].Nature == Point.PointNature.Default || Points[ix].Nature == Point.PointNature.Multidrop_SDI12_port)
                    break;

                // The limit of 4 applies to the shared counter, so these fixed names are given
                // only while fewer than four analogue points have been renamed in this call; for
                // example, a counter of 2 yields Change3Hour6.
                if (Points[ix] is AnalogueInputPoint && analoguePointNumber < 4)
                {
                    ((AnalogueInputPoint)Points[ix]).ForceFloat = false;
                    Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                    switch (analoguePointNumber)
                    {
                      case 0:
                        Points[ix].Name = "Change3Hour0";
                        break;
                      case 1:
                        Points[ix].Name = "Change3Hour3";
                        break;
                      case 2:
                        Points[ix].Name = "Change3Hour6";
                        break;
                      case 3:
                        Points[ix].Name = "Change3Hour9";
                        break;
                      default:
                        break;
                    }
                    Points[ix].Nature = Point.PointNature.Multidrop_SDI12;
                    Points[ix].IsConfigured = true;
                    Points[ix].UnscaledUnits = string.Empty;
                    analoguePointNumber++;
                }
                else
                {
                  Points[ix].IsConfigured = false;
                }
                break;


              case ChannelType.DigitalSerialBufferLtgText2Out:
                if (Points[ix].Nature == Point.PointNature.Default || Points[ix].Nature == Point.PointNature.Multidrop_SDI12_port)
                    break;

                // Every point accepted here gets the same name, MsrSOE, while the counter shown in
                // its description still advances; the limit of 8 is on the shared counter.
                if (Points[ix] is AnalogueInputPoint && analoguePointNumber < 8)
                {
                    ((AnalogueInputPoint)Points[ix]).ForceFloat = false;
                    Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                    Points[ix].Name = "MsrSOE";
                    Points[ix].Nature = Point.PointNature.Multidrop_SDI12;
                    Points[ix].IsConfigured = true;
                    Points[ix].UnscaledUnits = string.Empty;
                    analoguePointNumber++;
                }
                else
                {
                  Points[ix].IsConfigured = false;
                }
                break;


              case ChannelType.DigitalMultidropCLIM2Msr:
                  if (Points[ix].Nature == Point.PointNature.Default || Points[ix].Nature == Point.PointNature.Multidrop_SDI12_port)
                      break;

                  if (Points[ix] is AnalogueInputPoint && analoguePointNumber < 8)
                  {
                      ((AnalogueInputPoint)Points[ix]).ForceFloat = false;
                      Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                      // Counter values 0 to 7 select both the name and the unscaled units, e.g. a
                      // counter of 3 gives Msr3 in kilopascals, while Msr6 and Msr7 get empty
                      // units.
                      switch (analoguePointNumber)
                      {
                          case 0:
                              Points[ix].Name = "Msr0";
                              Points[ix].UnscaledUnits = "celsius";
                              break;
                          case 1:
                              Points[ix].Name = "Msr1";
                              Points[ix].UnscaledUnits = "celsius";
                              break;
                          case 2:
                              Points[ix].Name = "Msr2";
                              Points[ix].UnscaledUnits = "percentage";
                              break;
                          case 3:
                              Points[ix].Name = "Msr3";
                              Points[ix].UnscaledUnits = "kilopascals";
                              break;
                          case 4:
                              Points[ix].Name = "Msr4";
                              Points[ix].UnscaledUnits = "kilopascals";
                              break;
                          case 5:
                              Points[ix].Name = "Msr5";
                              Points[ix].UnscaledUnits = "kilopascals";
                              break;
                          case 6:
                              Points[ix].Name = "Msr6";
                              Points[ix].UnscaledUnits = "";
                              break;
                          case 7:
                              Points[ix].Name = "Msr7";
                              Points[ix].UnscaledUnits = "";
                              break;
                          default:
                              break;
                      }
                      Points[ix].Nature = Point.PointNature.Multidrop_SDI12;
                      Points[ix].IsConfigured = true;
                      analoguePointNumber++;
                  }
                  else
                  {
                      Points[ix].IsConfigured = false;
                  }
                break;


              case ChannelType.DigitalMultidropBARO3MsgCountPressureChange1Hour:
                // If a point with the same name isn't found in the Serial IO config, it might be one of
                // the low-rate accumulator or multidrop BARO3 pressure change count points. They need special treatment, because they
                // can take their data from either the Status_In or Text_Out buffers.
                if (Points[ix].Nature != Point.PointNature.Default)
                {
                  // Only points that are neither Default nor Configurable are handled, which here
                  // includes multidrop SDI12 port points, and no upper limit is placed on the
                  // counter.
                  if (Points[ix].Nature != Point.PointNature.Configurable)
                  {
                    if (Points[ix] is AnalogueInputPoint)
                    {
                      ((AnalogueInputPoint)Points[ix]).ForceFloat = false;
                      Points[ix].DescriptionShort = "Digital Analogue " + analoguePointNumber.ToString();
                      // Below 132 the point gets the usual analogue serial name; from 132 on it
                      // gets a MultidropTime_Serial_ name with the same number, e.g. a counter of
                      // 132 yields MultidropTime_Serial_132.
                      if (analoguePointNumber < 132)
                      {
                        Points[ix].Name = "Analogue_Serial_" + analoguePointNumber.ToString();
                      }
                      else
                      {
                        Points[ix].Name = "MultidropTime_Serial_" + analoguePointNumber.ToString();
                      }
                      Points[ix].Nature = Point.PointNature.Multidrop_SDI12;
                      Points[ix].IsConfigured = true;
                      Points[ix].UnscaledUnits = string.Empty;
                      analoguePointNumber++;
                    }
                    else
                    {
                      // Non-analogue points that reach this case are unconfigured.
                      Points[ix].IsConfigured = false;
                    }
                  }
                }
                break;

              default:
                break;
            }
          }
        }
        
        // Work out which IO channel type a multidrop analogue point corresponds to.
        foreach (IoChannel point in IoConfiguration.AllocatedIoConfig.Channels)
        {
          // Every channel is checked, so if several share the point's name, the last one's type is
          // kept; the name compared is the one left after any renaming above.
          if (Points[ix].Nature == Point.PointNature.Multidrop_SDI12)
          {
            if (Points[ix] is AnalogueInputPoint)
            {
              if (point.PdbName == Points[ix].Name)
              {
                ((AnalogueInputPoint)Points[ix]).CorrespondingIoChanneltype = point.ChannelType;
              }
            }
          }
        }

        if (Points[ix] is AnalogueInputPoint)
        {
          // Analogue points, configured or not, go on to the Wits defaults and the level refresh;
          // the refresh comes after the Wits step so it also covers levels just written there.
          AnalogueInputPoint analogueInputPoint = Points[ix] as AnalogueInputPoint;
          // Wits defaults are applied once per point: the flag set below stops later calls from
          // overwriting the levels, while points that are unconfigured now keep the flag clear.
          if (Stack == StackType.Wits && !analogueInputPoint.OverrangeAndUnderrangeSetWits)
            if (analogueInputPoint.IsConfigured)
            {
              // OverrangeUnderrangeDefaultsWits returns a pair whose first item is the underrange
              // level and whose second is the overrange level.
              analogueInputPoint.LevelChange.UnderrangeLevel = OverrangeUnderrangeDefaultsWits(analogueInputPoint).Item1;

              analogueInputPoint.LevelChange.OverrangeLevel = OverrangeUnderrangeDefaultsWits(analogueInputPoint).Item2;

              analogueInputPoint.OverrangeAndUnderrangeSetWits = true;
            }

          // Ensure enable state of underrange and overrange levels reflects initial value.
          analogueInputPoint.LevelChange.OverrangeLevel = analogueInputPoint.LevelChange.OverrangeLevel;
          analogueInputPoint.LevelChange.HiHiLevel      = analogueInputPoint.LevelChange.HiHiLevel;
          analogueInputPoint.LevelChange.HiLevel        = analogueInputPoint.LevelChange.HiLevel;
          analogueInputPoint.LevelChange.LoLevel        = analogueInputPoint.LevelChange.LoLevel;
          analogueInputPoint.LevelChange.LoLoLevel      = analogueInputPoint.LevelChange.LoLoLevel;
          analogueInputPoint.LevelChange.UnderrangeLevel = analogueInputPoint.LevelChange.UnderrangeLevel;
        }
      }

      // Runs once, after every point has been matched and renamed.
      UpdateSerialPointTypes();
    }

    /// <summary>
    /// Every Count point must be an AnalogueInputPoint, and every Multidrop_SDI12 point must be an
    /// SDI12MultidropAnaloguePoint, or the cast throws. Configurable points that are not analogue
    /// are skipped. ForceFloat is cleared and the data, event and trend variations all take the
    /// Float format value.
    /// </summary>
    public void SetSerialPointsToFloatingPoint()
    {
      // The natures tested here are the ones the renaming method assigns: Configurable for buffer
      // channels and Multidrop_SDI12 for multidrop ones.
      foreach (Point point in Points)
      {
        // Count points are cast without a type test, while Configurable points must also be
        // analogue; points of any other nature, including Default, are left untouched.
        if (point.Nature == Point.PointNature.Count || (point.Nature == Point.PointNature.Configurable && point is AnalogueInputPoint))
        {
          ((AnalogueInputPoint)point).ForceFloat = false;
          ((AnalogueInputPoint)point).DataFormat = DataFormatType.Float;
          ((AnalogueInputPoint)point).DefaultVariation = (int) DataFormatType.Float;
          ((AnalogueInputPoint)point).DefaultEventVariation = (int) DataFormatType.Float;
          ((AnalogueInputPoint)point).CurrentTrend.DefaultTrendVariation = (int)DataFormatType.Float;
        }
        else if (point.Nature == Point.PointNature.Multidrop_SDI12)
        {
          ((SDI12MultidropAnaloguePoint) point).ForceFloat = false;
          ((SDI12MultidropAnaloguePoint) point).DataFormat = DataFormatType.Float;
          ((SDI12MultidropAnaloguePoint) point).DefaultVariation = (int) DataFormatType.Float;
          ((SDI12MultidropAnaloguePoint) point).DefaultEventVariation = (int) DataFormatType.Float;
          ((SDI12MultidropAnaloguePoint) point).CurrentTrend.DefaultTrendVariation = (int)DataFormatType.Float;
        }
      }
    }
  } // End PointConfiguration class definition.
}
