/*
 * Estimates a logger's daily battery drain in mAh and the battery life that follows from it. It
 * works from a PointConfiguration, the user's battery-calculator settings and a table of
 * constants, and it exposes the figures, label texts and control visibilities for WPF binding.
 * Separate getters compute the loop, sensor, modem, regular-wakeup and sleep totals. The first
 * four also store seconds-per-day figures in shared fields, which TotalSleepmAh then subtracts
 * from a day, so the sleep total is only right after the others have run; TotalCurrentDraw's
 * left-to-right sum runs them in that order. Most branches split on whether the configuration uses
 * the Medina stack, which takes trend periods from settings rather than from each point.
 * Configuration changes only set a flag, which a one-second DispatcherTimer turns into a batch of
 * PropertyChanged notifications, while collection and settings changes raise a smaller set at
 * once.
 */
namespace Solmevex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using PointCommon;
    using Solmevex.Properties;
    using EnumToFriendlyNameConverter = Medina.EnumToFriendlyNameConverter;
    using PointNatureType = PointCommon.Point.PointNature;

    /// <summary>
    /// Every getter recomputes from the live configuration and settings each time it is read, so
    /// each binding refresh repeats the full scans of points and channels. Only the seconds-per-day
    /// fields and batUsage carry values from one read to the next, and the totals depend on those
    /// carried values being fresh.
    /// </summary>
    public class BatteryCalculation : INotifyPropertyChanged
    {

        /// <summary>
        /// Written by TotalLoopmAh from loop slot 0's on-seconds and read by TotalSleepmAh. It
        /// keeps its last value when TotalLoopmAh returns early because no active loop channel is
        /// allocated.
        /// </summary>
        public double LoopSecondsPerDay;

        /// <summary>
        /// Written by TotalModemmAh as call-seconds per day, alarm calls included, before the media
        /// type is checked. It therefore counts toward TotalSleepmAh even when the modem mAh itself
        /// comes out as zero. It is left unchanged when the comms interval is zero.
        /// </summary>
        public double ModemSecondsPerDay;

        /// <summary>
        /// Reset to zero and rebuilt on each read of TotalRegularWakeupmAh as trend wakeups plus
        /// diagnostic and alarm on-time. TotalSleepmAh subtracts it from the day.
        /// </summary>
        public double OnSecondsPerDay;

        /// <summary>
        /// Set once in the constructor and never replaced. Every getter reads through it without
        /// null checks on it or on its IoConfiguration.AllocatedIoConfig, Points, GprsNumbers and
        /// GsmNumbers members.
        /// </summary>
        private PointConfiguration pointConfig;

        /// <summary>
        /// Ticks once a second from construction until Release stops it. Each tick publishes the
        /// configuration changes that arrived since the previous tick.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Supplies the time units, current draws, sensor gain and effective battery capacities
        /// used by every total. It is built once for the colour and modem in force at construction.
        /// </summary>
        private BattCalcsConstants bCalcs;

        /// <summary>
        /// Set by TotalSensorSupplymAh to SecondsInDay divided by the fastest sensor trend period;
        /// for example 86400 / 300 = 288 for a five-minute trend. ReturnCorrectedSensormAh
        /// multiplies by it and TotalSleepmAh subtracts it. It keeps its previous value when no
        /// trend period or no sensor channel is found.
        /// </summary>
        private double secondsPerDayTrending;

        /// <summary>
        /// Derived the same way from the fastest dynamic trending frequency, but only updated when
        /// at least one dynamic frequency was collected. Only the dynamic blend in
        /// ReturnCorrectedSensormAh reads it.
        /// </summary>
        private double secondsPerDayDynamicTrending;

        /// <summary>
        /// Key given in Calculate that makes BattUsage report one chosen sub-total.
        /// </summary>
        private string calcs;

        /// <summary>
        /// Last value BattUsage computed. It is returned unchanged when calcs matches none of the
        /// five keys, so it reads 0 until a recognised key has been used.
        /// </summary>
        private double batUsage;

        /// <summary>
        /// Set by PointConfigChanged and cleared by the timer tick, so any number of configuration
        /// changes within one second produce a single batch of notifications.
        /// </summary>
        private bool regularPointConfigChange;

        /// <summary>
        /// Backing delegate for the PropertyChanged event. The accessors swap it atomically, and
        /// the raise helpers and collection handlers invoke it directly after a null check.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        public BatteryCalculation(PointConfiguration p)
        {
            // A DispatcherTimer ticks on the dispatcher of the thread that creates it, so the
            // batch of notifications below runs on the thread that constructs this instance.
            timer = new DispatcherTimer();
            timer.Tick += (s, e) =>
            {
                // Only property changes on the point configuration set this flag. The tick then
                // re-announces every computed total, label and visibility in one pass, and each
                // binding that re-reads them runs the full calculations again.
                if (this.regularPointConfigChange)
                {
                    this.RaisePropertyChangeEvent("AlarmFrequencies");
                    this.RaisePropertyChangeEvent("TotalLoopmAh");
                    this.RaisePropertyChangeEvent("TotalSensorSupplymAh");
                    this.RaisePropertyChangeEvent("TotalModemmAh");
                    this.RaisePropertyChangeEvent("TotalRegularWakeupmAh");
                    this.RaisePropertyChangeEvent("TotalSleepmAh");
                    this.RaisePropertyChangeEvent("TotalCurrentDraw");
                    this.RaisePropertyChangeEvent("BatteryLife");
                    this.RaisePropertyChangeEvent("LblSensorCurrentDrawContent");
                    this.RaisePropertyChangeEvent("LblSensorBootTimeContent");
                    this.RaisePropertyChangeEvent("LblSensorCmdRespContent");
                    this.RaisePropertyChangeEvent("TrendFrequencies");
                    this.RaisePropertyChangeEvent("LblFastestTrendContent");
                    this.RaisePropertyChangeEvent("LblFastestDynamicTrendContent");
                    this.RaisePropertyChangeEvent("VisibilityConfigIsMedina");
                    this.RaisePropertyChangeEvent("VisibilityLblFastestTrend");
                    this.RaisePropertyChangeEvent("VisibilityCmbFastestTrend");
                    this.RaisePropertyChangeEvent("VisibilityLblFastestDynamicTrend");
                    this.RaisePropertyChangeEvent("VisibilityCmbFastestDynamicTrend");
                    this.RaisePropertyChangeEvent("VisibilityDynamicTrendingSlider");
                    this.RaisePropertyChangeEvent("VisibilitySensorControls");
                    this.RaisePropertyChangeEvent("VisibilityResponseTimeControls");
                    this.RaisePropertyChangeEvent("VisibilityUnsupportedChannelLabel");
                    this.RaisePropertyChangeEvent("VisibilityStackPanelNotAvailable");
                    this.RaisePropertyChangeEvent("VisibilityStackPanelMain");
                    // Cleared only after the whole batch has been raised, so later ticks stay
                    // quiet until PointConfigChanged sees another named change.
                    this.regularPointConfigChange = false;
                }
            };

            // One second is the window over which configuration changes are gathered before the
            // figures are re-announced.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();

            // if the property exists already, drop it and then reassign before assigning the event
            if (this.pointConfig != null)
            {
                this.pointConfig.PropertyChanged -= this.PointConfigChanged;
            }

            this.pointConfig = null;
            this.pointConfig = p;
            // PointConfigChanged feeds the timer flag, while SettingsChanged and the two
            // collection handlers raise their smaller sets of notifications immediately. Release
            // removes all four subscriptions in the same pairing, GPRS to
            // RouteGprsCollectionChanged and GSM to RouteGsmCollectionChanged.
            this.pointConfig.PropertyChanged += this.PointConfigChanged;
            Settings.Default.PropertyChanged += this.SettingsChanged;
            this.pointConfig.GprsNumbers.CollectionChanged += this.RouteGprsCollectionChanged;
            this.pointConfig.GsmNumbers.CollectionChanged += this.RouteGsmCollectionChanged;
            // The constants are built once from the colour setting, under the variant name that
            // BattCalcsConstants matches ("Solmevex+Blue" for "Blue"), and the modem chosen at
            // construction. Later changes to either do not rebuild them.
            this.bCalcs = new BattCalcsConstants("Solmevex+" + Settings.Default.ColourToConfigure, this.pointConfig.Modem);
        }

        public List<string> AlarmFrequencies
        {
            get
            {
                // Unit names offered for the alarm frequency. They must match the case labels in
                // TotalModemmAh exactly, because any other string adds no alarm calls there. A new
                // list is built on each read.
                return new List<string> { "Hz", "kHz", "MHz", "GHz" };
            }
        }

        /// <summary>
        /// Returns true if the point configuration uses the medina stack
        /// </summary>
        public bool ConfigIsMedina
        {
            get
            {
                if (this.pointConfig.Stack == StackType.Medina)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true if the point configuration is stand alone
        /// </summary>
        public bool ConfigIsStandalone
        {
            get
            {
                if (this.pointConfig.Stack == StackType.Medina)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the label content for the sensor supply current draw objects.  if a multidrop channel is used in SIP5
        /// it will state bus supply, otherwise it will state sensor supply
        /// </summary>
        public string LblSensorCurrentDraw
        {
            get
            {
                // The same prefix rule applies to the two labels below. Any allocated SDI-12
                // multidrop channel switches the text from one sensor to the bus, giving "Bus
                // Sensor SUPPLY" instead of "1 * Sensor SUPPLY".
                var supply = "Sensor SUPPLY";
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    return "Bus " + supply;
                }

                return "1 * " + supply;
            }
        }

        /// <summary>
        /// Returns the label content for the sensor boot time objects.  if a multidrop channel is used in SIP5
        /// it will state bus boot time, otherwise it will state sensor boot time
        /// </summary>
        public string LblSensorBootTime
        {
            get
            {
                var bootTime = "BOOT Time";
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    return "Bus " + bootTime;
                }

                return "1 * " + bootTime;
            }
        }

        /// <summary>
        /// Returns the label content for the sensor response time objects.  if a multidrop channel is used in SIP5
        /// it will state bus response time, otherwise it will state sensor response time
        /// </summary>
        public string LblSensorCmdResp
        {
            get
            {
                var cmdResp = "Response Timeout";
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    return "Bus " + cmdResp;
                }

                return "1 * " + cmdResp;
            }
        }

        /// <summary>
        /// Returns the sensor bootup time based on the first sdi-12/sdi-12 multidrop channel found in the configuration
        /// </summary>
        public int SDI12BootTime
        {
            get
            {
                // Plain SDI-12 channels take precedence, because the multidrop search runs only
                // when no plain SDI-12 channel is counted. In each search the first matching
                // channel in channel order supplies the time. The result is 0 when nothing
                // matches, which includes a positive count with no channel carrying that protocol.
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12Count > 0)
                {
                    foreach (IoChannel channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                    {
                        if (channel is SerialIoChannel)
                        {
                            if (((SerialIoChannel)channel).SerialProtocol is SerialProtocolSdi12)
                            {
                                return (((SerialIoChannel)channel).SerialProtocol as SerialProtocolSdi12).SensorBootTime;
                            }
                        }
                    }
                }
                else if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    foreach (IoChannel channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                    {
                        if (channel is SerialIoChannel
                            && ((SerialIoChannel)channel).SerialProtocol is SerialProtocolSdi12Multidrop)
                        {
                            return (((SerialIoChannel)channel).SerialProtocol as SerialProtocolSdi12Multidrop).BusBootTime;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns true if dynamic trending is enabled on one or more configured pdb analogue points
        /// </summary>
        public bool DynamicTrendingEnabledOnAnyAnaloguePoint
        {
            get
            {
                // Scans every point without stopping at the first hit. Only configured, selected
                // analogue inputs in level-change event mode with dynamic trending on make the
                // result true. On a non-Medina stack the point's current trend must also be
                // enabled, while on Medina that flag is ignored.
                var retValue = false;
                foreach (var dPoint in this.pointConfig.Points)
                {
                    if (dPoint is AnalogueInputPoint && dPoint.IsConfigured && dPoint.IsSelectedForUse)
                    {
                        if ((this.pointConfig.Stack != StackType.Medina && dPoint.CurrentTrend.Enabled)
                            || this.pointConfig.Stack == StackType.Medina)
                        {
                            var point = dPoint as AnalogueInputPoint;
                            if (point.EventMode == PointEventModeType.LevelChange)
                            {
                                if (point.LevelChange.DynamicTrendingEnabled)
                                {
                                    retValue = true;
                                }
                            }
                        }
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Returns true if dynamic trending is enabled on one or more serial or active voltage (with level change) points
        /// </summary>
        public bool DynamicTrendingEnabledOnAnySerialOrActiveVoltageWithLevelChange
        {
            get
            {
                var returnValue = false;
                foreach (var channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                {
                    // Operator precedence groups this as (an active analogue channel whose type is
                    // ActiveVoltage) or (any serial channel).
                    if (channel is ActiveAnalogueIoChannel && channel.ChannelType == ChannelType.ActiveVoltage
                        || channel is SerialIoChannel)
                    {
                        foreach (var point in this.pointConfig.Points)
                    {
                        // A point qualifies if it shares the channel's PdbName or, regardless of
                        // channel, has any of the four Modbus input natures. It must still cast to
                        // AnalogueInputPoint to be tested, so the null check below skips points of
                        // other classes.
                        if (point.IsConfigured && point.IsSelectedForUse
                            && (point.Name == channel.PdbName || point.Nature == PointNatureType.ModbusInputAnalogue
                                || point.Nature == PointNatureType.ModbusInputBinary
                                    || point.Nature == PointNatureType.ModbusInputCounter
                                || point.Nature == PointNatureType.ModbusInputString))
                        {
                            if ((this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                || this.pointConfig.Stack == StackType.Medina)
                            {
                                var aPoint = point as AnalogueInputPoint;
                                if (aPoint != null && aPoint.EventMode == PointEventModeType.LevelChange)
                                {
                                    if (aPoint.LevelChange.DynamicTrendingEnabled)
                                    {
                                        returnValue = true;
                                    }
                                }
                            }
                        }
                    }
                    }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns true if dynamic trending is enabled on one or more active loop (with level change) points
        /// </summary>
        public bool DynamicTrendingEnabledOnAnyActiveLoopWithLevelChange
        {
            get
            {
                var returnValue = false;
                foreach (var channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                {
                    // Same test as the serial and voltage property, but for active loop channels
                    // only, with points matched solely by PdbName.
                    if (channel is ActiveAnalogueIoChannel && channel.ChannelType == ChannelType.ActiveLoop)
                    {
                        foreach (var point in this.pointConfig.Points)
                        {
                            if (point.Name == channel.PdbName)
                            {
                                if (point.IsConfigured && point.IsSelectedForUse
                                    && ((this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                        || this.pointConfig.Stack == StackType.Medina))
                                {
                                    var aPoint = point as AnalogueInputPoint;
                                    if (aPoint.EventMode == PointEventModeType.LevelChange)
                                    {
                                        if (aPoint.LevelChange.DynamicTrendingEnabled)
                                        {
                                            returnValue = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns the total apparent loop mAh per day.
        /// </summary>
        public double TotalLoopmAh
        {
            get
            {
                // TimeSpan.MinValue marks a period as not found, because any real period compares
                // greater. Slots 0 and 1 get their trend periods from points numbered 0 and 1.
                // Their settle times come instead from the points named temperature and battery,
                // compared case-insensitively through ToLower.
                var loop0 = new LoopChannelValues(false, 0, TimeSpan.MinValue, TimeSpan.MinValue);
                var loop1 = new LoopChannelValues(false, 0, TimeSpan.MinValue, TimeSpan.MinValue);
                double loop0TrendsPerDay = 0, loop1TrendsPerDay = 0, loop0DynamicTrendsPerDay = 0, loop1DynamicTrendsPerDay = 0,
                    loop0OnSeconds = 0, loop1OnSeconds = 0, loop0DynamicOnSeconds = 0, loop1DynamicOnSeconds = 0;
                // With no active loop channel allocated, the getter skips to the final return of 0
                // and leaves LoopSecondsPerDay untouched.
                var AChannels = this.pointConfig.IoConfiguration.AllocatedIoConfig.ActiveLoopCount;
                if (AChannels > 0)
                {
                    foreach (var channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                    {
                        if (channel is ActiveAnalogueIoChannel)
                        {
                            if (channel.ChannelType == ChannelType.ActiveLoop)
                            {
                                for (var cp = 0; cp < this.pointConfig.Points.Count; cp++)
                                {
                                    // Only the first configured, selected point whose name matches
                                    // the channel is used. The break below ends the point scan for
                                    // this channel even when that point's trend is off and nothing
                                    // was recorded.
                                    if (this.pointConfig.Points[cp].Name == channel.PdbName
                                        && this.pointConfig.Points[cp].IsConfigured
                                        && this.pointConfig.Points[cp].IsSelectedForUse)
                                    {
                                        if (this.pointConfig.Stack == StackType.Medina
                                            || this.pointConfig.Points[cp].CurrentTrend.Enabled)
                                        {
                                            var activeChannel = channel as ActiveAnalogueIoChannel;
                                            if (this.pointConfig.Points[cp].Name.ToLower() == "temperature")
                                            {
                                                loop0.SettleTime = activeChannel.SettleTime;
                                            }
                                            else if (this.pointConfig.Points[cp].Name.ToLower() == "battery")
                                            {
                                                var loopSettleTime = activeChannel.SettleTime;
                                                loop1.SettleTime = loopSettleTime;
                                            }

                                            var point = this.pointConfig.Points[cp] as AnalogueInputPoint;
                                            if (this.pointConfig.Stack == StackType.Medina)
                                            {
                                                if (this.pointConfig.Points[cp].Number == 0)
                                                {
                                                    // On Medina the trend period is the fastest-trending
                                                    // setting's integer value taken as minutes. A value
                                                    // of 15 gives 15 minutes, which with 86400 seconds a
                                                    // day and 60 seconds a minute is 86400 / 900 = 96
                                                    // trends per day.
                                                    loop0.TrendPeriod = TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint);
                                                    loop0TrendsPerDay = this.bCalcs.SecondsInDay / ((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint * Station.ONE_MINUTE_IN_SECONDS);
                                                }
                                                else if (this.pointConfig.Points[cp].Number == 1)
                                                {
                                                    loop1.TrendPeriod = TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint);
                                                    loop1TrendsPerDay = this.bCalcs.SecondsInDay / ((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint * Station.ONE_MINUTE_IN_SECONDS);
                                                }

                                                // With dynamic trending on, the regular count is
                                                // recomputed from the point's own Medina regular
                                                // frequency, replacing the value just set from the
                                                // setting. The dynamic count comes from the
                                                // fastest-dynamic setting and stays 0 when that
                                                // setting is 0.
                                                if (point.EventMode == PointEventModeType.LevelChange)
                                                {
                                                    var levelChange = point.LevelChange;
                                                    if (levelChange.DynamicTrendingEnabled)
                                                    {
                                                        if (this.pointConfig.Points[cp].Number == 0)
                                                        {
                                                            loop0TrendsPerDay = this.bCalcs.SecondsInDay / ((int)levelChange.RegularTrendingFrequencyMedina * Station.ONE_MINUTE_IN_SECONDS);
                                                            if (Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint == 0)
                                                            {
                                                                loop0DynamicTrendsPerDay = 0;
                                                            }
                                                            else
                                                            {
                                                                loop0DynamicTrendsPerDay = this.bCalcs.SecondsInDay / ((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint * Station.ONE_MINUTE_IN_SECONDS);
                                                            }
                                                        }
                                                        else if (this.pointConfig.Points[cp].Number == 1)
                                                        {
                                                            loop1TrendsPerDay = this.bCalcs.SecondsInDay / ((int)levelChange.RegularTrendingFrequencyMedina * Station.ONE_MINUTE_IN_SECONDS);
                                                            if (Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint == 0)
                                                            {
                                                                loop1DynamicTrendsPerDay = 0;
                                                            }
                                                            else
                                                            {
                                                                loop1DynamicTrendsPerDay = this.bCalcs.SecondsInDay / ((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint * Station.ONE_MINUTE_IN_SECONDS);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Outside Medina the periods are only copied here.
                                                // They are turned into per-day counts after the
                                                // channel scan.
                                                if (this.pointConfig.Points[cp].Number == 0)
                                                {
                                                    loop0.TrendPeriod = this.pointConfig.Points[cp].CurrentTrend.Period;
                                                }
                                                else if (this.pointConfig.Points[cp].Number == 1)
                                                {
                                                    loop1.TrendPeriod = this.pointConfig.Points[cp].CurrentTrend.Period;
                                                }

                                                if (point.EventMode == PointEventModeType.LevelChange)
                                                {
                                                    var levelChange = point.LevelChange;
                                                    if (levelChange.DynamicTrendingEnabled)
                                                    {
                                                        if (this.pointConfig.Points[cp].Number == 0)
                                                        {
                                                            loop0.DynamicFrequency = levelChange.DynamicTrendingFrequency;
                                                        }
                                                        else if (this.pointConfig.Points[cp].Number == 1)
                                                        {
                                                            loop1.DynamicFrequency = levelChange.DynamicTrendingFrequency;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Each count is SecondsInDay over the period in seconds, so a 00:15:00 trend
                    // gives 86400 / 900 = 96. A slot still at MinValue keeps its count of 0. On
                    // Medina the counts were already set inside the loop and this block is
                    // skipped.
                    if (this.pointConfig.Stack != StackType.Medina)
                    {
                        if (loop0.TrendPeriod > TimeSpan.MinValue)
                        {
                            loop0TrendsPerDay = this.bCalcs.SecondsInDay / loop0.TrendPeriod.TotalSeconds;
                        }

                        if (loop1.TrendPeriod > TimeSpan.MinValue)
                        {
                            loop1TrendsPerDay = this.bCalcs.SecondsInDay / loop1.TrendPeriod.TotalSeconds;
                        }

                        if (loop0.DynamicFrequency > TimeSpan.MinValue)
                        {
                            loop0DynamicTrendsPerDay = this.bCalcs.SecondsInDay / loop0.DynamicFrequency.TotalSeconds;
                        }

                        if (loop1.DynamicFrequency > TimeSpan.MinValue)
                        {
                            loop1DynamicTrendsPerDay = this.bCalcs.SecondsInDay / loop1.DynamicFrequency.TotalSeconds;
                        }
                    }

                    // A settle time of 60 or less gives the slot no on-time at all, and a value
                    // above 60 but under 300 is raised to 300. For example, settle 120 with 96
                    // trends a day becomes 300 × 96 = 28800, while settle 50 contributes 0.
                    // Convert.ToInt32 rounds each per-day count to the nearest whole number before
                    // the multiply.
                    if (loop0.SettleTime > 60)
                    {
                        if (loop0.SettleTime < 300)
                        {
                            loop0.SettleTime = 300;
                        }

                        loop0OnSeconds = loop0.SettleTime * Convert.ToInt32(loop0TrendsPerDay);
                        loop0DynamicOnSeconds = loop0.SettleTime * Convert.ToInt32(loop0DynamicTrendsPerDay);
                    }

                    if (loop1.SettleTime > 60)
                    {
                        if (loop1.SettleTime < 300)
                        {
                            loop1.SettleTime = 300;
                        }

                        loop1OnSeconds = loop1.SettleTime * Convert.ToInt32(loop1TrendsPerDay);
                        loop1DynamicOnSeconds = loop1.SettleTime * Convert.ToInt32(loop1DynamicTrendsPerDay);
                    }

                    // w is the regular-trend mAh and x the dynamic-trend mAh. Each is on-seconds
                    // times the 20 mA loop supply draw divided by SecondsInHour, summed over both
                    // slots.
                    var w = loop0OnSeconds * this.bCalcs.CurrentDrawLoopSupply20mA / this.bCalcs.SecondsInHour;
                    w = w + (loop1OnSeconds * this.bCalcs.CurrentDrawLoopSupply20mA / this.bCalcs.SecondsInHour);
                    var x = loop0DynamicOnSeconds * this.bCalcs.CurrentDrawLoopSupply20mA / this.bCalcs.SecondsInHour;
                    x = x + (loop1DynamicOnSeconds * this.bCalcs.CurrentDrawLoopSupply20mA / this.bCalcs.SecondsInHour);

                    var loop = 0.0;
                    // The dynamic trending slider weights the two: slider 0.25 with w = 2 and x =
                    // 6 gives 0.25 × 6 + 0.75 × 2 = 3. The blend applies only when some active
                    // loop point has dynamic trending and the Medina fastest-dynamic setting is
                    // non-zero. That setting is checked here on both stacks; otherwise only w is
                    // used.
                    if (this.DynamicTrendingEnabledOnAnyActiveLoopWithLevelChange
                        && Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint != 0)
                    {
                        loop = ((x * Settings.Default.BattCalcsDynamicTrendingSlider)
                                + (w * (1 - Settings.Default.BattCalcsDynamicTrendingSlider))) / 1;
                        // LoopSecondsPerDay takes the smaller of slot 0's regular and dynamic
                        // on-seconds. Slot 1 does not feed the figure that TotalSleepmAh
                        // subtracts.
                        this.LoopSecondsPerDay = Math.Min(loop0OnSeconds, loop0DynamicOnSeconds);
                    }
                    else
                    {
                        loop = w / 1;
                        this.LoopSecondsPerDay = loop0OnSeconds;
                    }

                    return loop;
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the total modem mAh per day based on the entered data request interval
        /// </summary>
        public double TotalModemmAh
        {
            get
            {
                // A zero interval returns before ModemSecondsPerDay is touched, so TotalSleepmAh
                // keeps using the previous modem figure.
                if (this.pointConfig.CommsInterval.Ticks == 0)
                {
                    return 0;
                }

                // cipherText holds calls per day: HoursInDay over the interval in hours. With
                // HoursInDay at 24, a 4-hour interval gives 6 calls, and at an average call time
                // of 60 that is 360 call-seconds.
                var cipherText = (this.bCalcs.HoursInDay / this.pointConfig.CommsInterval.TotalHours);
                this.ModemSecondsPerDay = cipherText * Settings.Default.BattCalcsAverageCallTime;
                // Alarm calls are added on top: the frequency setting times the average call time,
                // divided by a further 1000 for each unit step above Hz. Convert.ToInt16 throws
                // OverflowException for settings outside -32768 to 32767. A units string outside
                // the four cases adds nothing.
                if (Settings.Default.BattCalcsAlarmFreq > 0)
                {
                    switch (Settings.Default.BattCalcsAlarmFreqUnits)
                    {
                        case "Hz":
                            this.ModemSecondsPerDay += Convert.ToInt16(Settings.Default.BattCalcsAlarmFreq) * Settings.Default.BattCalcsAverageCallTime;
                            break;
                        case "kHz":
                            this.ModemSecondsPerDay += Convert.ToInt16(Settings.Default.BattCalcsAlarmFreq) * Settings.Default.BattCalcsAverageCallTime / 1000;
                            break;
                        case "MHz":
                            this.ModemSecondsPerDay += Convert.ToInt16(Settings.Default.BattCalcsAlarmFreq) * Settings.Default.BattCalcsAverageCallTime / 1000000;
                            break;
                        case "GHz":
                            this.ModemSecondsPerDay += Convert.ToInt16(Settings.Default.BattCalcsAlarmFreq) * Settings.Default.BattCalcsAverageCallTime / 1000000000;
                            break;
                    }
                }

                // Only non-Medina media are priced. Any media name containing 3G, or exactly SMS,
                // uses the 3G call current, and CSD uses the 2G current. Every other media name,
                // and every Medina configuration, returns 0 while ModemSecondsPerDay still holds
                // the call time.
                if (this.pointConfig.Stack != StackType.Medina)
                {
                    if (this.pointConfig.SelectedMedia.Contains("3G") || this.pointConfig.SelectedMedia == "SMS")
                    {
                        return this.ModemSecondsPerDay * this.bCalcs.CurrentDraw3gCall / this.bCalcs.SecondsInHour;
                    }

                    if (this.pointConfig.SelectedMedia == "CSD")
                    {
                        return this.ModemSecondsPerDay * this.bCalcs.CurrentDraw2gCall / this.bCalcs.SecondsInHour;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the sensor response timeout (gets added to the boot time in certain instances).
        /// The property is utilised when time stamped cmd is enabled on one or more SDI-12/multidrop points
        /// </summary>
        public int SDI12ResponseTime
        {
            get
            {
                // Adds the command-response setting to the boot time found by SDI12BootTime. With
                // no SDI-12 channel the result is just that setting.
                return this.SDI12BootTime + Settings.Default.BattCalcsSDI12CommandResponse;
            }
        }

        /// <summary>
        /// Gets the sensor scanning power consumption in mAh for the day.
        /// </summary>
        public double TotalSensorSupplymAh
        {
            get
            {
                // Collects every relevant trend period into trendFrequencies and every dynamic
                // period into ladFreqs. It adds 100 to tRespTime for each Modbus point with a
                // non-zero RegisterOne. Only the minimum of each list and the tRespTime total are
                // used afterwards.
                var trendFrequencies = new List<TimeSpan>();
                var ladFreqs = new List<TimeSpan>();
                var tRespTime = 0;
                // Placeholders built with -1 and null. serialCh and analogueCh are overwritten by
                // each matching channel, so after the loop they hold the last serial channel and
                // the last active-voltage channel in channel order.
                var serialCh = new SerialIoChannel(ChannelType.SIP5MRIO, -1, null);
                var analogueCh = new ActiveAnalogueIoChannel(ChannelType.ActiveVoltage, -1, null, 0);
                foreach (var channel in this.pointConfig.IoConfiguration.AllocatedIoConfig.Channels)
                {
                    if (channel is SerialIoChannel)
                    {
                        serialCh = channel as SerialIoChannel;
                        // The whole point list is scanned once per serial channel. With two serial
                        // channels, each Modbus point therefore adds its 100 to tRespTime twice
                        // and its periods twice.
                        foreach (var point in this.pointConfig.Points)
                        {
                            // Modbus points are matched by nature alone, not by the channel's
                            // PdbName.
                            if (point.IsConfigured && point.IsSelectedForUse && point.Nature == PointNatureType.ModbusInputAnalogue)
                            {
                                if (point is ModbusAnalogueInputPoint)
                                {
                                    var bPoint = point as ModbusAnalogueInputPoint;
                                    if (bPoint.RegisterOne > 0)
                                    {
                                        tRespTime += 100;
                                    }

                                    if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                    {
                                        trendFrequencies.Add(bPoint.CurrentTrend.Period);
                                        if (bPoint.LevelChange.DynamicTrendingEnabled)
                                        {
                                            ladFreqs.Add(bPoint.LevelChange.DynamicTrendingFrequency);
                                        }
                                    }
                                    else if (this.pointConfig.Stack == StackType.Medina)
                                    {
                                        // On Medina the point's own trend period is ignored and
                                        // the fastest-trending setting, taken as minutes, is used
                                        // instead. A dynamic point also adds the fastest-dynamic
                                        // setting to ladFreqs and its Medina regular frequency, as
                                        // minutes, to trendFrequencies.
                                        trendFrequencies.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint));
                                        if (bPoint.LevelChange.DynamicTrendingEnabled)
                                        {
                                            ladFreqs.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint));
                                            trendFrequencies.Add(TimeSpan.FromMinutes(Convert.ToDouble(bPoint.LevelChange.RegularTrendingFrequencyMedina)));
                                        }
                                    }
                                }
                                else if (point is ModbusBinaryInputPoint)
                                {
                                    var bPoint = point as ModbusBinaryInputPoint;
                                    if (bPoint.RegisterOne > 0)
                                    {
                                        tRespTime += 100;
                                    }

                                    // Binary, counter and string Modbus points add only a regular
                                    // period, and only outside Medina. They never add a dynamic
                                    // period.
                                    if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                    {
                                        trendFrequencies.Add(bPoint.CurrentTrend.Period);
                                    }
                                }
                                else if (point is ModbusCounterInputPoint)
                                {
                                    var bPoint = point as ModbusCounterInputPoint;
                                    if (bPoint.RegisterOne > 0)
                                    {
                                        tRespTime += 100;
                                    }

                                    if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                    {
                                        trendFrequencies.Add(bPoint.CurrentTrend.Period);
                                    }
                                }
                                else if (point is ModbusStringPoint)
                                {
                                    var bPoint = point as ModbusStringPoint;
                                    if (bPoint.RegisterOne > 0)
                                    {
                                        tRespTime += 100;
                                    }

                                    if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                    {
                                        trendFrequencies.Add(bPoint.CurrentTrend.Period);
                                    }
                                }
                            }
                            else if (point.IsConfigured && point.IsSelectedForUse
                                && (point.Nature == PointNatureType.ActiveVoltage
                                || (point.Nature == PointNatureType.AnalogueInput
                                    || point.Nature == PointNatureType.DorsaNixInput
                                    || point.Nature == PointNatureType.PeldeVexInput)))
                            {
                                // Active-voltage and other analogue-input natures on a serial
                                // channel follow the same Medina and non-Medina rules as Modbus
                                // analogue points. They are matched by nature, not by channel
                                // name.
                                var aPoint = point as AnalogueInputPoint;
                                if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                {
                                    trendFrequencies.Add(aPoint.CurrentTrend.Period);
                                    if (aPoint.LevelChange.DynamicTrendingEnabled)
                                    {
                                        ladFreqs.Add(aPoint.LevelChange.DynamicTrendingFrequency);
                                    }
                                }
                                else if (this.pointConfig.Stack == StackType.Medina)
                                {
                                    trendFrequencies.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint));
                                    if (aPoint.LevelChange.DynamicTrendingEnabled)
                                    {
                                        ladFreqs.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint));
                                        trendFrequencies.Add(TimeSpan.FromMinutes(Convert.ToDouble(aPoint.LevelChange.RegularTrendingFrequencyMedina)));
                                    }
                                }
                            }
                        }
                    }
                    else if (channel is ActiveAnalogueIoChannel)
                    {
                        // Active-voltage channels collect their points through the point's
                        // CorrespondingIoChanneltype. Every active-voltage point is therefore
                        // collected once per active-voltage channel.
                        if (channel.ChannelType == ChannelType.ActiveVoltage)
                        {
                            analogueCh = channel as ActiveAnalogueIoChannel;
                            foreach (var point in this.pointConfig.Points)
                            {
                                if (point is AnalogueInputPoint)
                                {
                                    var aPoint = point as AnalogueInputPoint;
                                    if (aPoint.CorrespondingIoChanneltype == ChannelType.ActiveVoltage)
                                    {
                                        if (aPoint.IsConfigured && aPoint.IsSelectedForUse)
                                        {
                                            if (this.pointConfig.Stack != StackType.Medina && point.CurrentTrend.Enabled)
                                            {
                                                trendFrequencies.Add(aPoint.CurrentTrend.Period);
                                                if (aPoint.LevelChange.DynamicTrendingEnabled)
                                                {
                                                    ladFreqs.Add(aPoint.LevelChange.DynamicTrendingFrequency);
                                                }
                                            }
                                            else if (this.pointConfig.Stack == StackType.Medina)
                                            {
                                                trendFrequencies.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint));
                                                if (aPoint.LevelChange.DynamicTrendingEnabled)
                                                {
                                                    ladFreqs.Add(TimeSpan.FromMinutes((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint));
                                                    trendFrequencies.Add(TimeSpan.FromMinutes(Convert.ToDouble(aPoint.LevelChange.RegularTrendingFrequencyMedina)));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Nothing is charged unless some period was collected and a real channel replaced
                // a placeholder, judged by PdbName. The fastest period sets the scans per day, so
                // a 5-minute minimum gives 86400 / 300 = 288.
                if (trendFrequencies.Count > 0)
                {
                    if (serialCh.PdbName != null || analogueCh.PdbName != null)
                    {
                        this.secondsPerDayTrending = this.bCalcs.SecondsInDay / trendFrequencies.Min().TotalSeconds;
                        if (ladFreqs.Count > 0)
                        {
                            this.secondsPerDayDynamicTrending = this.bCalcs.SecondsInDay / ladFreqs.Min().TotalSeconds;
                        }

                        // The serial channel's protocol decides the pool time before any analogue
                        // channel is considered. Modbus uses (timeout + command delay + boot time)
                        // × tRespTime, so (500 + 100 + 400) × 200 = 200000 for two points with
                        // registers. SDI-12 and multidrop use SDI12ResponseTime, and Mainstream
                        // uses 1000. A Modbus channel with tRespTime 0 returns 0 even when an
                        // active-voltage channel exists.
                        if (serialCh.SerialProtocol is SerialProtocolModbus)
                        {
                            if (tRespTime > 0)
                            {
                                var modbusProtocol = serialCh.SerialProtocol as SerialProtocolModbus;

                                // we use trend response time plus offset time, to calc a connection using the serial channel 
                                var aptTime = (modbusProtocol.ResponseTimeout + modbusProtocol.CommandDelay + modbusProtocol.BootTime) * tRespTime;

                                return this.ReturnCorrectedSensormAh(aptTime, serialCh.ChannelType);
                            }
                        }
                        else if (serialCh.SerialProtocol is SerialProtocolSdi12
                            || serialCh.SerialProtocol is SerialProtocolSdi12Multidrop)
                        {
                            return this.ReturnCorrectedSensormAh(this.SDI12ResponseTime, serialCh.ChannelType);
                        }
                        else if (serialCh.SerialProtocol is SerialProtocolMainstream)
                        {
                            return this.ReturnCorrectedSensormAh(1000, serialCh.ChannelType);
                        }
                        else if (analogueCh.PdbName != null)
                        {
                            // Reached only when the last serial channel's protocol is none of the
                            // kinds above. The active-voltage channel's settle time then becomes
                            // the pool time.
                            return this.ReturnCorrectedSensormAh(analogueCh.SettleTime, analogueCh.ChannelType);
                        }
                    }
                }

                return 0;
            }
        }

       
        /// <summary>
        /// Returns all trend frequencies in use.
        /// </summary>
        public List<TimeSpan> TrendFrequencies
        {
            get
            {
                // Medina yields a single entry: the fastest-trending setting taken as minutes.
                // Otherwise every configured, selected point with trending enabled contributes its
                // period, whatever its type. Outside Medina the list can be empty, and callers
                // check Count before calling Min.
                var retValue = new List<TimeSpan>();
                if (this.ConfigIsMedina)
                {
                    retValue.Add(TimeSpan.FromMinutes(Convert.ToDouble((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint)));
                }
                else
                {
                    foreach (var point in this.pointConfig.Points)
                    {
                        if (point.CurrentTrend.Enabled && point.IsConfigured && point.IsSelectedForUse)
                        {
                            retValue.Add(point.CurrentTrend.Period);
                        }
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Returns the trend frequencies for analogue points only.
        /// </summary>
        public List<TimeSpan> AnalogueTrendFrequencies
        {
            get
            {
                // Empty on Medina. Otherwise only analogue inputs are included, under the same
                // enabled, configured and selected rule as TrendFrequencies.
                var retValue = new List<TimeSpan>();
                if (!this.ConfigIsMedina)
                {
                    foreach (var point in this.pointConfig.Points)
                    {
                        if (point is AnalogueInputPoint)
                        {
                            if (point.CurrentTrend.Enabled && point.IsConfigured && point.IsSelectedForUse)
                            {
                                retValue.Add(point.CurrentTrend.Period);
                            }
                        }
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Returns the dynamic trending trend frequencies
        /// </summary>
        public List<TimeSpan> DynamicTrendFrequencies
        {
            get
            {
                // Outside Medina this applies the same test as
                // DynamicTrendingEnabledOnAnyAnaloguePoint on that stack. The list is therefore
                // non-empty whenever that property is true on a non-Medina configuration.
                var retValue = new List<TimeSpan>();
                if (this.ConfigIsMedina)
                {
                    retValue.Add(TimeSpan.FromMinutes(Convert.ToDouble((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint)));
                }
                else
                {
                    foreach (var point in this.pointConfig.Points)
                    {
                        if (point is AnalogueInputPoint)
                        {
                            if (point.CurrentTrend.Enabled && point.IsConfigured && point.IsSelectedForUse)
                            {
                                var ap = point as AnalogueInputPoint;
                                if (ap.EventMode == PointEventModeType.LevelChange)
                                {
                                    if (ap.LevelChange.DynamicTrendingEnabled)
                                    {
                                        retValue.Add(ap.LevelChange.DynamicTrendingFrequency);
                                    }
                                }
                            }
                        }
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Returns the P&BD regular wakeup mAh consumptuon per day
        /// </summary>
        public double TotalRegularWakeupmAh
        {
            get
            {
                this.OnSecondsPerDay = 0;
                // bestSecondsPerDay starts at 60 and stays there when no trend period applies.
                // slider is fixed at 1.0, so it leaves every product unchanged.
                var bestSecondsPerDay = 60;
                var diagnosticOnSecondsPerDay = 0;
                var alarmOnSecondsPerDay = 0;
                var slider = 1.0;
                if (this.pointConfig.Stack != StackType.Medina)
                {
                    if (this.TrendFrequencies.Count > 0)
                    {
                        if (this.TrendFrequencies.Min().TotalSeconds > 0)
                        {
                            // With dynamic trending on, the dynamic minimum wins only if it is
                            // faster than the fastest analogue trend; otherwise the fastest trend
                            // of any point is used. For example, a 15-minute trend and a 5-minute
                            // dynamic frequency give 86400 / 300 = 288. Both lists are non-empty
                            // here, because the points that make the property true also feed them.
                            if (this.DynamicTrendingEnabledOnAnyAnaloguePoint)
                            {
                                if (this.DynamicTrendFrequencies.Min() < this.AnalogueTrendFrequencies.Min())
                                {
                                    bestSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay / this.DynamicTrendFrequencies.Min().TotalSeconds * slider);
                                }
                                else
                                {
                                    bestSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay / this.TrendFrequencies.Min().TotalSeconds * slider);
                                }
                            }
                            else
                            {
                                bestSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay / this.TrendFrequencies.Min().TotalSeconds * slider);
                            }
                        }
                    }
                }
                else
                {
                    // On Medina the count comes from the settings. When the fastest-trend label is
                    // hidden and the fastest-trending setting is non-zero, that setting is taken
                    // as minutes, so 15 gives 86400 / 900 = 96. Otherwise the default of 60 stands
                    // unless the visible-label branch replaces it.
                    if ((this.VisibilityLblFastestTrend == Visibility.Visible && this.MedinaRegularTrends.Count > 0)
                        || (this.VisibilityLblFastestTrend == Visibility.Hidden
                        && Settings.Default.BattCalcsMedinaFastestTrendingPoint != 0))
                    {
                        if (this.VisibilityLblFastestTrend == Visibility.Visible)
                        {
                            if (Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint != 0
                                && (int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint < (int)this.MedinaRegularTrends.Min())
                            {
                                bestSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay
                                    / ((int)Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint * Station.ONE_MINUTE_IN_SECONDS) * slider);
                            }
                        }
                        else
                        {
                            bestSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay
                                / ((int)Settings.Default.BattCalcsMedinaFastestTrendingPoint * Station.ONE_MINUTE_IN_SECONDS) * slider);
                        }
                    }
                }

                // Diagnostic on-time is backup runs per day, with DiagnosticBackup taken as
                // minutes, times the DiagsOnDuration fraction. A backup of 60 gives 86400 / 3600 =
                // 24 runs, and Normal Full (5/7) makes 24 × 5/7 ≈ 17.14, rounded to 17. A zero
                // backup ends in an OverflowException from Convert.ToInt32.
                diagnosticOnSecondsPerDay = Convert.ToInt32((this.bCalcs.SecondsInDay / (this.pointConfig.DiagnosticBackup * (double)60)) * this.DiagsOnDuration);

                // Alarm checks add SecondsInDay / AlarmCheck, so an AlarmCheck of 300 adds 288. A
                // zero AlarmCheck ends in an exception from the division or from Convert.ToInt32.
                alarmOnSecondsPerDay = Convert.ToInt32(this.bCalcs.SecondsInDay / this.pointConfig.AlarmCheck * (double)1);
                this.OnSecondsPerDay = bestSecondsPerDay + diagnosticOnSecondsPerDay + alarmOnSecondsPerDay;

                // The summed on-seconds are stored for TotalSleepmAh and priced at the CPU idle
                // current. Seconds × current / SecondsInHour gives mAh per day.
                return this.OnSecondsPerDay * this.bCalcs.CpuIdleCurrent / this.bCalcs.SecondsInHour;
            }
        }

        /// <summary>
        /// Returns the seconds per day on time of the diagnostic backup based on the chosen level (full, basic etc)
        /// </summary>
        public double DiagsOnDuration
        {
            get
            {
                // Each level maps to a step of one seventh, from 1/7 for No Diagnostics to 6/7 for
                // Expanded Full. An unrecognised or null level name counts as 2/7, the same as
                // Basic Current Inputs.
                var retVal = 0.0;
                switch (this.pointConfig.SelectedDiagnosticLevel)
                {
                    case "No Diagnostics": retVal = 1;
                        break;
                    case "Basic Current Inputs": retVal = 2;
                        break;
                    case "Basic Battery": retVal = 3;
                        break;
                    case "Basic Full": retVal = 4;
                        break;
                    case "Normal Full": retVal = 5;
                        break;
                    case "Expanded Full": retVal = 6;
                        break;
                    default: retVal = 2;
                        break;
                }

                return retVal / 7.0;
            }
        }

        /// <summary>
        /// Returns the total available sleep
        /// </summary>
        public double TotalSleepmAh
        {
            get
            {
                // Sleep time is what remains of the day after the on, trending, modem and loop
                // figures that the other total getters last stored. Read on its own, it uses
                // whatever those getters left behind. If those figures exceed SecondsInDay the
                // result is negative and lowers TotalCurrentDraw.
                var totalAvailableSleep = this.bCalcs.SecondsInDay - (this.OnSecondsPerDay + this.secondsPerDayTrending + this.ModemSecondsPerDay + this.LoopSecondsPerDay);
                var totalSleepFactor = this.bCalcs.CurrentDrawSleep / 1;
                return totalAvailableSleep * totalSleepFactor / this.bCalcs.SecondsInHour;
            }
        }

        /// <summary>
        /// Returns the corrected sensor mAh consumption per day, this is returned from TotalSensorSupplymAh
        /// </summary>
        /// <param name="poolTime">The duration of time that the sensor consumes its max current per call</param>
        /// <param name="channelType">The type of Io channel being measured</param>
        /// <returns>The corrected sensor mAh per day (true usage)</returns>
        private double ReturnCorrectedSensormAh(double poolTime, ChannelType channelType)
        {
            // poolTime arrives in milliseconds and becomes hours of full draw per scan: 1000 ms is
            // 1 s, which is 1/3600 h.
            poolTime /= 1000;
            var hours = poolTime / this.bCalcs.SecondsInHour;
            var slider = 0.0;
            double uncorrected;
            // Powered sensor channel types are scaled by the sensor current-draw slider, and
            // switched voltage counts at full weight. Any other channel type gets a weight of 0
            // and contributes nothing.
            switch (channelType)
            {
                case ChannelType.ActiveLoop:
                case ChannelType.ActiveVoltage:
                case ChannelType.SDI12:
                case ChannelType.SDI12OnMSIO:
                case ChannelType.SIP5MRIO:
                case ChannelType.SIP5MSIO:
                    slider = Settings.Default.BattCalcsSensorCurrentDrawSlider;
                    break;
                case ChannelType.SwitchedVoltage:
                    slider = 1.0;
                    break;
                default:
                    slider = 0.0;
                    break;
            }

            // The per-day figure is gain × slider × hours per scan × scans per day. With slider
            // 0.5, 1/3600 h and 288 scans, that is gain × 0.04.
            uncorrected = this.bCalcs.SensorSupplyGain * slider * hours * this.secondsPerDayTrending;
            // Applies when dynamic trending is on for a serial or active-voltage point and the
            // fastest-dynamic setting is non-zero. The result then blends hours × slider ×
            // secondsPerDayDynamicTrending, weighted by the dynamic trending slider, with the
            // uncorrected value, weighted by its complement, the same way TotalLoopmAh blends
            // loops.
            if (this.DynamicTrendingEnabledOnAnySerialOrActiveVoltageWithLevelChange)
            {
                if (Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint != 0)
                {
                    return ((hours * slider * this.secondsPerDayDynamicTrending
                        * Settings.Default.BattCalcsDynamicTrendingSlider)
                        + (uncorrected * (1 - Settings.Default.BattCalcsDynamicTrendingSlider))) / 1;
                }
            }

            return uncorrected;
        }

        /// <summary>
        /// Returns the internal battery life calculation
        /// </summary>
        public double BatteryLifeInternal
        {
            get
            {
                // These reads run every total once in sleep-last order, refreshing the shared
                // seconds fields before TotalCurrentDraw recomputes all five.
                var loop = this.TotalLoopmAh;
                var sensor = this.TotalSensorSupplymAh;
                var modem = this.TotalModemmAh;
                var onTime = this.TotalRegularWakeupmAh;
                var sleep = this.TotalSleepmAh;
                // Daily draw × DaysInWeek × WeeksInYear is a year's use, so the result is
                // EffectiveInternal divided by a year's mAh. For example, 10000 over 1 mAh × 7 ×
                // 52 = 364 gives about 27.5. Anything above 120, including the infinity that a
                // zero draw gives with a positive capacity, is clamped to 120. A negative draw
                // passes through unchanged.
                var ret = this.bCalcs.EffectiveInternal / (this.TotalCurrentDraw * (this.bCalcs.DaysInWeek * this.bCalcs.WeeksInYear));
                if (ret > 120)
                {
                    return 120;
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the external 4 C cell battery life value
        /// </summary>
        public double BatteryLifeExternal4Cell
        {
            get
            {
                // Same formula and 120 cap with the EffectiveInternalPlusFour capacity. It reads
                // TotalCurrentDraw directly, whose own left-to-right order already puts sleep
                // last.
                var ret = this.bCalcs.EffectiveInternalPlusFour / (this.TotalCurrentDraw * (this.bCalcs.DaysInWeek * this.bCalcs.WeeksInYear));
                if (ret > 120)
                {
                    return 120;
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the total current draw of all sub systems (P&BD, loop, sensor, modem and sleep)
        /// </summary>
        public double TotalCurrentDraw
        {
            get
            {
                // C# evaluates this sum left to right. TotalSleepmAh therefore runs after the
                // getters that set LoopSecondsPerDay, secondsPerDayTrending, ModemSecondsPerDay
                // and OnSecondsPerDay in this same pass. Moving it earlier would price sleep from
                // the previous pass's figures.
                return this.TotalLoopmAh + this.TotalSensorSupplymAh + this.TotalModemmAh + this.TotalRegularWakeupmAh + this.TotalSleepmAh;
            }
        }

        /// <summary>
        /// Used in the creation of a static list of battery calculations to check against one another.
        /// </summary>
        /// <param name="p">The current point configuration</param>
        /// <returns>A list of Battery calculations</returns>
        public static List<BatteryCalculation> Calculate(PointConfiguration p)
        {
            // Each instance subscribes to the configuration and the settings and starts its own
            // timer, until Release. Calcs selects which total BattUsage returns. Setting Calcs
            // here raises nothing, because no handler is attached yet.
            BatteryCalculation bestCalcs = new BatteryCalculation(p) { Calcs = "best" },
            loopCalcs = new BatteryCalculation(p) { Calcs = "loop" },
            sensorCalcs = new BatteryCalculation(p) { Calcs = "sensor" },
            pbdCalcs = new BatteryCalculation(p) { Calcs = "spbd" },
            sleepCalcs = new BatteryCalculation(p) { Calcs = "sleep" };

            // All five instances share the same PointConfiguration. One configuration change marks
            // every instance, and each then raises its own batch on its own timer.
            return new List<BatteryCalculation> { bestCalcs, loopCalcs, sensorCalcs, pbdCalcs, sleepCalcs };
        }

        /// <summary>
        /// Returns only medina trending frequencies, used in calculation for the fastest regular trending frequency displaying within the device configuration
        /// </summary>
        public List<MedinaRegularTrendingFrequencyType> MedinaRegularTrends
        {
            get
            {
                // Only configured, selected analogue points with dynamic trending on contribute
                // their Medina regular frequency, and EventOnlyNoClose is left out. The list can
                // be empty.
                var retVal = new List<MedinaRegularTrendingFrequencyType>();
                retVal.Clear();
                foreach (var point in this.pointConfig.Points)
                {
                    if (point is AnalogueInputPoint)
                    {
                        if (point.IsSelectedForUse && point.IsConfigured)
                        {
                            var p = point as AnalogueInputPoint;
                            if (p.IsConfigured && p.IsSelectedForUse && p.LevelChange.DynamicTrendingEnabled
                                && p.LevelChange.RegularTrendingFrequencyMedina != MedinaRegularTrendingFrequencyType.EventOnlyNoClose)
                            {
                                retVal.Add(p.LevelChange.RegularTrendingFrequencyMedina);
                            }
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the content in string format of the fastest regular trending frequency
        /// </summary>
        public string LblFastestTrendContent
        {
            get
            {
                if (this.pointConfig.Stack == StackType.Medina)
                {
                    if (this.MedinaRegularTrends.Count > 0)
                    {
                        // Min compares the enum values, so the entry with the smallest underlying
                        // value is chosen. Its description is shown only when that value is above
                        // EventOnlyNoClose; otherwise the text is None.
                        if ((int)this.MedinaRegularTrends.Min() > (int)MedinaRegularTrendingFrequencyType.EventOnlyNoClose)
                        {
                            return EnumToFriendlyNameConverter.GetEnumDescription(this.MedinaRegularTrends.Min());
                        }
                    }

                    return "None";
                }

                // Outside Medina the fastest trend must exceed 60 seconds to be shown. A minimum
                // of 00:15:00 gives "00:15:00 (Hours:Minutes:Seconds)", while a minimum of
                // 00:01:00 or an empty list gives None.
                if (this.TrendFrequencies.Count > 0)
                {
                    var minSpan = this.TrendFrequencies.Min();
                    if (minSpan.TotalSeconds > 60)
                    {
                        minSpan = this.TrendFrequencies.Min();
                        return new StringBuilder(minSpan.ToString(@"hh\:mm\:ss") + " (Hours:Minutes:Seconds)").ToString();
                    }
                }

                return "None";
            }
        }

        /// <summary>
        /// Gets the content in string format of the fastest dynamic trending frequency
        /// </summary>
        public string LblFastestDynamicTrendContent
        {
            get
            {
                // Collects dynamic frequencies from configured, selected analogue points without
                // checking their trend flag or event mode. If none has dynamic trending the text
                // is None. A Medina configuration always ends in None, and elsewhere the
                // fastest-trend label's over-60-seconds rule and format apply.
                var retVal = false;
                var dynamicFreqs = new List<TimeSpan>();
                foreach (var point in this.pointConfig.Points)
                {
                    if (point is AnalogueInputPoint)
                    {
                        if (point.IsSelectedForUse && point.IsConfigured)
                        {
                            var p = point as AnalogueInputPoint;
                            if (p.LevelChange.DynamicTrendingEnabled)
                            {
                                retVal = true;
                                dynamicFreqs.Add(p.LevelChange.DynamicTrendingFrequency);
                            }
                        }
                    }
                }

                if (!retVal)
                {
                    return "None";
                }

                if (!this.ConfigIsMedina)
                {
                    if (dynamicFreqs.Count > 0)
                    {
                        var minSpan = dynamicFreqs.Min();
                        if (minSpan.TotalSeconds > 60)
                        {
                            minSpan = dynamicFreqs.Min();
                            return new StringBuilder(minSpan.ToString(@"hh\:mm\:ss") + " (Hours:Minutes:Seconds)").ToString();
                        }
                    }
                }

                return "None";
            }
        }

        /// <summary>
        /// Gets the visibility of the dynamic trending slider property
        /// </summary>
        public Visibility VisibilityDynamicTrendingSlider
        {
            get
            {
                // Shown when dynamic trending is active for an active loop point or a serial or
                // active-voltage point. These are the conditions under which TotalLoopmAh and
                // ReturnCorrectedSensormAh can apply the slider's weight.
                if (this.DynamicTrendingEnabledOnAnyActiveLoopWithLevelChange
                    || this.DynamicTrendingEnabledOnAnySerialOrActiveVoltageWithLevelChange)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the configuration is medina property
        /// </summary>
        public Visibility VisibilityConfigIsMedina
        {
            get
            {
                if (this.ConfigIsMedina)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the fastest trending frequency property
        /// </summary>
        public Visibility VisibilityLblFastestTrend
        {
            get
            {
                // On Medina the label appears when at least one point is configured and selected
                // and none of those is an analogue point with dynamic trending. Any other case,
                // and any non-Medina stack, hides it. TotalRegularWakeupmAh reads this result to
                // choose its Medina branch.
                var visibleOne = false;
                var visibleTwo = false;
                if (this.ConfigIsMedina)
                {
                    foreach (var point in this.pointConfig.Points)
                    {
                        if (point.IsSelectedForUse && point.IsConfigured)
                        {
                            visibleOne = true;
                            if (point is AnalogueInputPoint)
                            {
                                if ((point as AnalogueInputPoint).LevelChange.DynamicTrendingEnabled)
                                {
                                    visibleTwo = true;
                                }
                            }
                        }
                    }

                    if (visibleOne && !visibleTwo)
                    {
                        return Visibility.Visible;
                    }

                    return Visibility.Hidden;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the fastest trending frequency combo property
        /// </summary>
        public Visibility VisibilityCmbFastestTrend
        {
            get
            {
                // The combo is the label's complement, so outside Medina the combo is always
                // visible.
                if (this.VisibilityLblFastestTrend == Visibility.Visible)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the visibility of the fastest dynamic trending frequency property
        /// </summary>
        public Visibility VisibilityLblFastestDynamicTrend
        {
            get
            {
                // Same scan as VisibilityLblFastestTrend, but visible when a configured, selected
                // analogue point has dynamic trending. On Medina with any point in use, exactly
                // one of the two labels is visible.
                var visibleOne = false;
                var visibleTwo = false;
                if (this.ConfigIsMedina)
                {
                    foreach (var point in this.pointConfig.Points)
                    {
                        if (point.IsSelectedForUse && point.IsConfigured)
                        {
                            visibleOne = true;
                            if (point is AnalogueInputPoint)
                            {
                                if ((point as AnalogueInputPoint).LevelChange.DynamicTrendingEnabled)
                                {
                                    visibleTwo = true;
                                }
                            }
                        }
                    }

                    if (visibleOne && visibleTwo)
                    {
                        return Visibility.Visible;
                    }

                    return Visibility.Hidden;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the fastest dynamic trending frequency combo property
        /// </summary>
        public Visibility VisibilityCmbFastestDynamicTrend
        {
            get
            {
                // Complement of the dynamic label, as the trend combo is of the trend label, so it
                // is always visible outside Medina.
                if (this.VisibilityLblFastestDynamicTrend == Visibility.Visible)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the visibility of the sensor controls property
        /// </summary>
        public Visibility VisibilitySensorControls
        {
            get
            {
                // Visible when any of these six channel counts is positive. A configuration with
                // only active loop channels leaves the sensor controls hidden.
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12Count > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.ModbusRS232Count > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.ModbusRS485FullCount > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.ModbusRS485HalfCount > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.ActiveVoltageCount > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the response time controls property
        /// </summary>
        public Visibility VisibilityResponseTimeControls
        {
            get
            {
                // SDI-12 and multidrop channels take their pool time from SDI12ResponseTime in
                // TotalSensorSupplymAh. The response-time controls are hidden whenever either kind
                // is allocated.
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12Count > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.SDI12MultidropCount > 0)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the visibility of the unsupported channel label property
        /// </summary>
        public Visibility VisibilityUnsupportedChannelLabel
        {
            get
            {
                // Shown when a DorsaNix or PeldevexCT channel is allocated.
                if (this.pointConfig.IoConfiguration.AllocatedIoConfig.DorsaNixCount > 0
                    || this.pointConfig.IoConfiguration.AllocatedIoConfig.PeldevexCTCount > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the stack panel main property
        /// </summary>
        public Visibility VisibilityStackPanelMain
        {
            get
            {
                // Colour names are compared case-insensitively through ToLower, so Pearl or RACER
                // also match. Those two colours show the main panel only with an Iridium_9523
                // modem. ToLower throws NullReferenceException if the colour setting is null.
                if ((Settings.Default.ColourToConfigure.ToLower() != "pearl" && Settings.Default.ColourToConfigure.ToLower() != "racer") || this.pointConfig.Modem == ModemType.Iridium_9523)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Gets the visibility of the stack panel not available. Mutually exclusive from
        /// stack panel main
        /// </summary>
        public Visibility VisibilityStackPanelNotAvailable
        {
            get
            {
                // Repeats the test of VisibilityStackPanelMain with the results swapped. Editing
                // one test without the other would let both panels show or both hide.
                if ((Settings.Default.ColourToConfigure.ToLower() != "pearl"
                    && Settings.Default.ColourToConfigure.ToLower() != "racer")
                    || this.pointConfig.Modem == ModemType.Iridium_9523)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscribe: combine with the delegate just read, then publish only if
                // the field still holds that same delegate. If another thread changed it in the
                // meantime, CompareExchange returns the newer delegate and the loop retries from
                // it.
                var prevHandler = this.propertyChanged;
                PropertyChangedEventHandler currentHandler;
                do
                {
                    currentHandler = prevHandler;
                    var newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(currentHandler, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange(
                            ref this.propertyChanged, newHandler, currentHandler);
                }
                while (prevHandler != currentHandler);
            }

            remove
            {
                // Same retry loop using Delegate.Remove. Removing a handler that was never added
                // leaves the delegate as it was, so the first exchange succeeds and the loop ends.
                var prevHandler = this.propertyChanged;
                PropertyChangedEventHandler currentHandler;
                do
                {
                    currentHandler = prevHandler;
                    var newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(currentHandler, value);
                    prevHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, currentHandler);
                }
                while (prevHandler != currentHandler);
            }
        }

        /// <summary>
        /// Gets the battery usage used when selected from the manual screen
        /// </summary>
        public double BattUsage
        {
            get
            {
                // Picks one sub-total by the calcs key. A key outside the five cases returns the
                // previous batUsage.
                var calcs = this.Calcs;
                switch (calcs)
                {
                    case "best": this.batUsage = this.TotalModemmAh;
                        break;
                    case "loop": this.batUsage = this.TotalLoopmAh;
                        break;
                    case "sensor": this.batUsage = this.TotalSensorSupplymAh;
                        break;
                    case "spbd": this.batUsage = this.TotalRegularWakeupmAh;
                        break;
                    case "sleep": this.batUsage = this.TotalSleepmAh;
                        break;
                }

                return this.batUsage;
            }
        }

        /// <summary>
        /// Gets or sets the calcs used in the manual screen
        /// </summary>
        public string Calcs
        {
            get
            {
                return this.calcs;
            }

            set
            {
                // Announces BatteryLifeManual on every set, even when the value does not change.
                this.calcs = value;
                this.RaisePropertyChangeEvent("BatteryLifeManual");
            }
        }

        /// <summary>
        /// Checks for a regular configuration change
        /// </summary>
        /// <param name="sender">Object that invokes</param>
        /// <param name="e">The event arguments</param>
        public void PointConfigChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any named configuration property marks the totals stale for the next tick. An event
            // whose PropertyName is null, which by the INotifyPropertyChanged convention means
            // every property changed, is ignored here.
            if (e.PropertyName != null)
            {
                this.regularPointConfigChange = true;
            }
        }

        private void RouteGsmCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A change to the GSM number list refreshes the fastest-trend label text and the four
            // trend label and combo visibilities at once, without waiting for the timer.
            if (this.propertyChanged != null && e != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs("LblFastestTrendContent"));
                this.RaisePropertyChangeEvent("VisibilityLblFastestTrend");
                this.RaisePropertyChangeEvent("VisibilityCmbFastestTrend");
                this.RaisePropertyChangeEvent("VisibilityLblFastestDynamicTrend");
                this.RaisePropertyChangeEvent("VisibilityCmbFastestDynamicTrend");
            }
        }

        private void RouteGprsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Mirrors the GSM handler, except that it announces LblFastestDynamicTrendContent
            // instead of LblFastestTrendContent.
            if (this.propertyChanged != null && e != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs("LblFastestDynamicTrendContent"));
                this.RaisePropertyChangeEvent("VisibilityLblFastestTrend");
                this.RaisePropertyChangeEvent("VisibilityCmbFastestTrend");
                this.RaisePropertyChangeEvent("VisibilityLblFastestDynamicTrend");
                this.RaisePropertyChangeEvent("VisibilityCmbFastestDynamicTrend");
            }
        }

        /// <summary>
        /// Stops the timer and drops the handlers the constructor attached, so a calculation the
        /// calculator window no longer shows is released.
        /// </summary>
        public void Release()
        {
            // Undoes what the constructor attached. Afterwards the instance no longer reacts to
            // configuration, settings or number-list changes, and its timer raises nothing.
            this.timer.Stop();
            this.pointConfig.PropertyChanged -= this.PointConfigChanged;
            Settings.Default.PropertyChanged -= this.SettingsChanged;
            this.pointConfig.GprsNumbers.CollectionChanged -= this.RouteGprsCollectionChanged;
            this.pointConfig.GsmNumbers.CollectionChanged -= this.RouteGsmCollectionChanged;
        }

        private void SettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the fastest-dynamic setting triggers notifications here, and then only the
            // dynamic label text and the four visibilities. Other setting changes, such as the
            // sliders or alarm values, raise nothing from this class and do not set the flag the
            // timer waits for.
            if (this.propertyChanged != null)
            {
                if (e != null)
                {
                    if (e.PropertyName == "BattCalcsMedinaFastestDynamicTrendingPoint")
                    {
                        this.RaisePropertyChangeEvent("LblFastestDynamicTrendContent");
                        this.RaisePropertyChangeEvent("VisibilityLblFastestTrend");
                        this.RaisePropertyChangeEvent("VisibilityCmbFastestTrend");
                        this.RaisePropertyChangeEvent("VisibilityLblFastestDynamicTrend");
                        this.RaisePropertyChangeEvent("VisibilityCmbFastestDynamicTrend");
                    }
                }
            }
        }

        /// <summary>
        /// Used in the NotifyPropertyChanged callable call from RaisePropertyChangeEvent
        /// </summary>
        /// <param name="propertyName">The property name to notify</param>
        public void RaisePropertyChangeEvent(string propertyName)
        {
            // Does nothing while no handler is attached. The timer batch, the collection handlers,
            // the settings handler and the Calcs setter all raise through here or through the same
            // null check.
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds the settle time and trending periods found for one active loop channel
        /// </summary>
        private struct LoopChannelValues
        {
            public bool IsSet;

            /// <summary>
            /// Compared against 60 and 300 in TotalLoopmAh, then multiplied by the slot's regular
            /// and dynamic trends per day.
            /// </summary>
            public uint SettleTime;

            /// <summary>
            /// Remains TimeSpan.MinValue when no point with this slot's number was found, which
            /// leaves the slot's non-Medina trend count at 0.
            /// </summary>
            public TimeSpan TrendPeriod;

            /// <summary>
            /// Filled only outside Medina, from a dynamic-trending point's frequency. Otherwise it
            /// stays at MinValue and the slot's dynamic count remains 0.
            /// </summary>
            public TimeSpan DynamicFrequency;

            public LoopChannelValues(bool isSet, uint settleTime, TimeSpan trendPeriod, TimeSpan dynamicFrequency)
            {
                this.IsSet = isSet;
                this.SettleTime = settleTime;
                this.TrendPeriod = trendPeriod;
                this.DynamicFrequency = dynamicFrequency;
            }
        }
    }
}
