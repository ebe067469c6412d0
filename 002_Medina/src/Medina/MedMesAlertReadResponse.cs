using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using log4net;
using System.Reflection;
using Support;

namespace Medina
{
    /// <summary>
    /// A Medina message representing an Alert Read Response message.
    /// The alert read response message returns alert messages for a requested operation. 
    /// This may be message for a single MIU or if multiple addressing is being used it 
    /// will be be returned from every MIU responding to the multiple address that is used 
    /// from the message. Destructively is chosen by the message and may only request 
    /// destructive reads for multi address requests where the size of the outstation is known 
    /// (the MIU Plus does not requalify).
    /// </summary>
    /// <remarks>
    /// The message with the Med poll prefixes the Primary Outstation message that is being 
    /// responded to. This is not returned with the alert read message. When transferring though a 
    /// radio link the loss of the Med poll restricts the functionality of the message as the 
    /// transfer is not handshaked. Therefore it is important that when transferring alerts 
    /// through a radio link the highest integrity level is used.
    /// </remarks>
    public class MedMesAlertReadResponse : MedinaMessageResponse 
    {   
        private Alert[] _alerts;
        private bool _destructive;
        private bool _alarm;
        private bool _further;
        private UInt16 _series;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MedMesAlertReadResponse"/> message class.
        /// </summary>
        /// <param name="groupAddress">The message group address.</param>
        /// <param name="outstationNumber">The message outstation number.</param>
        /// <param name="isAlternate">The message alternate flag status. Set true if the message is alternate.</param>
        /// <param name="osErrBitSet">The message outstation error bit status. Set true if an error exists in the outstation.</param>
        /// <param name="alertArray">Alert array to be transmitted in the message.</param>
        /// <param name="destructive">Transmitted alerts are destructively read - true or not destructive - false.</param>
        /// <param name="alarm">Set true if transmitted alerts are alarm alerts.
        /// A flag for each alert can indicate the alert is an alarm alert type.
        /// </param>
        /// <param name="seriesNumber">The 16 bit series number of the first entry.</param>
        /// <param name="further">On if further messages are required to read the alert buffer.</param>
         public MedMesAlertReadResponse(int groupAddress, int outstationNumber,bool isAlternate, bool osErrBitSet, 
            Alert[] alertArray, bool destructive, bool alarm, UInt16 seriesNumber, bool further):
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = @"Medina-2 message class - Medina Alert Read Response";
            _messageIdent = @"R078";

            _alerts = alertArray;
            _destructive = destructive;
            _alarm = alarm;
            _series = seriesNumber;
            _further = further;
        }

        #endregion

        #region Message Property

        private static readonly ILog log = LogManager.GetLogger
                                   (MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The array of alerts returned in the alert read message.
        /// </summary>
        public Alert[] Alerts
        {
            get { return _alerts; }
        }

        /// <summary>
        /// Destructive flag setting. True if the alerts have been read destructively.
        /// </summary>
        public bool Destructive
        {
            get { return _destructive; }
        }

        /// <summary>
        /// Alarm flag setting. True if the alerts are Alarm type alerts.
        /// </summary>
        public bool Alarm
        {
            get { return _alarm; }
        }

        /// <summary>
        /// Further flag setting. True if further messages are required to read the alert buffer.
        /// </summary>
        public bool Further
        {
            get { return _further; }
        }

        public UInt16 FirstSeries
        {
            get { return _series; }
        }

        #endregion

        /// <summary>
        /// Encode the alert read response message into an array of bytes.
        /// The encoded bytes array is returned by this method.
        /// </summary>
        /// <returns>Byte array with the encoded bytes of the message.</returns>
        public override byte[] Encode()
        {
            //Message start characters are added. 
            //These are the length, message id, data and checksum.
            EncodeMessageStart((char)02);

            //Instruction bytes contain the destructive flag and the alarm flag.
            _buf.Add(Convert.ToByte(_destructive));
            _buf.Add(Convert.ToByte(_alarm));

            //16 bit series number added to the buffer.
            AddUInt16(_series);

            // Only process the alerts if those exist.
            if (_alerts.Length > 0)
            {
                //Fixed reference date from which the day count is taken.
                DateTime referenceDate = new DateTime(ConstantResources.ReadInt32(5704),
                            ConstantResources.ReadInt32(5708), ConstantResources.ReadInt32(5712),
                            ConstantResources.ReadInt32(5716), ConstantResources.ReadInt32(5720),
                            ConstantResources.ReadInt32(5724), ConstantResources.ReadInt32(5728),
                            (DateTimeKind)ConstantResources.ReadInt32(5732));

                //Number of days of alert series to decode is added to the buffer.
                AddUInt16MSBFirst(Convert.ToUInt16((_alerts[0].Time - referenceDate).Days));

                //Number of alert structures is added to the buffer.
                _buf.Add(Convert.ToByte(_alerts.Length));

                //the current date is set to the reference date.
                DateTime currentDate = referenceDate;

                //Process all alerts in the array
                foreach (Alert alert in _alerts)
                {
                    //Only real digital alerts are encoded; time markers set the current date.
                    switch (alert.Type)
                    {
                        case AlertType.NoFurtherEntries:
                            //This shouldn't appear in the alerts....
                            continue;

                        case AlertType.RealAnalogue:
                            continue;

                        case AlertType.SequenceDigital:
                            continue;

                        case AlertType.SequenceAnalogue:
                            continue;

                        case AlertType.DerivedDigital:
                            continue;

                        case AlertType.Special:
                            continue;

                        case AlertType.TimeMarker:
                            //Process the TimeMarker alert type.
                            //Add Alert minute to the _buf.
                            _buf.Add(Convert.ToByte(
                                (alert.Time.Minute / 10) << 4
                                | ConstantResources.ReadInt32(5752)));

                            //Add Alert day and hour to the _buf.
                            _buf.Add(Convert.ToByte(
                                ((int)alert.Time.DayOfWeek) * 24
                                + alert.Time.Hour));

                            //Current date is set from the time marker.
                            int minute = alert.Time.Minute / ConstantResources.ReadInt32(5760);
                            currentDate = new DateTime(alert.Time.Year, alert.Time.Month, alert.Time.Day,
                                alert.Time.Hour, minute, 0);
                            continue;

                        case AlertType.RealDigital:
                            //Break out of the switch clause to process real 
                            //digitals after the switch has finished.
                            break;

                        default:
                            continue;
                    }

                    //Process the real digital alert.

                    //Value is low if state is 0x01, otherwise value is high.
                    int value = (alert.State == (AlertState)0x1) ? 0x40 : 0x00;
                    
                    //Value is 0 if alert value is high, otherwise value is 0x20.
                    int stateValue = alert.Value > 0 ? 0x00 : 0x20;
                    
                    _buf.Add(Convert.ToByte(value | stateValue | (int)AlertType.RealDigital));

                    TimeSpan elapsedtime = alert.Time.Subtract(currentDate);
                    
                    _buf.Add(Convert.ToByte((elapsedtime.Minutes) * 0x40 + elapsedtime.Seconds));

                    _buf.Add(0x00);

                    _buf.Add(Convert.ToByte(alert.Point));
                }
            }
            else
            {
                AddUInt16(0xFFFF);
                _buf.Add(0xFF);
            }

            return _buf.ToArray();

        }

        /// <summary>
        /// The alert data is decoded and returned in an array of alert values.
        /// </summary>
        /// <param name="buf">Buffer containing the alert read response message.</param>
        /// <param name="startIndex">Address of the flag byte when destructive and alarm type are transmitted.
        /// following this byte is a 16 bit series number of the first entry and a single
        /// byte entry to indicate if further entries are pending.</param>
        /// <param name="destructive">Destructive flag when set indicates to the MIU that the buffer is to be
        /// cleared as the entries are transmitted.</param>
        /// <param name="alarm">Alarm flag when on indicates all entries are Alarm type alert entries.</param>
        /// <param name="series">Series number of the first entry transmitted in the array</param>
        /// <param name="further">True if more entries are awaiting transfer.</param>
        /// <returns>An alert array containing the alert read entries, returns an empty array if no entries.</returns>
        public static Alert[] GetAlerts(byte[] buf, int startIndex, out bool destructive, out bool alarm, 
            out UInt16 series, out bool further)
        {
            destructive = Convert.ToBoolean(buf[startIndex]);

            alarm = Convert.ToBoolean(buf[startIndex + 1]);

            series = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 2);

            //Fixed reference date from which the day count is taken.
            DateTime daystart = new DateTime(ConstantResources.ReadInt32(5824), ConstantResources.ReadInt32(5828),
                ConstantResources.ReadInt32(5832), ConstantResources.ReadInt32(5836), ConstantResources.ReadInt32(5840),
                ConstantResources.ReadInt32(5844), ConstantResources.ReadInt32(5848),
                (DateTimeKind)ConstantResources.ReadInt32(5852));

            //Number of days is encoded in MSB format.
            UInt16 days = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 4);
            DateTime day = daystart.AddDays(days);
            Console.WriteLine(@"Days = " + days.ToString() + @" date " + day.ToString(@"dd-MM-yyyy 01:00:00"));
            log.Info(@"Days = " + days.ToString() + @" date " + day.ToString(@"dd-MM-yyyy 01:00:00"));

            //Number of alerts in the buffer is byte 7.
            int numberOfAlerts = buf[startIndex + 6];

            //Concatenated bit field is made up of alert number, destructive and alarm flags.
            UInt16 alertNum = Convert.ToUInt16(numberOfAlerts & 0x3f);
            further = ((numberOfAlerts & 0x40) == 1 << 6) == false;

            DateTime time = daystart;

            // New list has all decoded alert added. Array is returned as a list.
            List<Alert> newAlertList = new List<Alert>();


            int n = startIndex + 7;
            while (n < buf.Length)
            {
                switch ((AlertType)(buf[n] & (int)AlertType.DerivedDigital))
                {
                    case AlertType.TimeMarker:
                        if (!EntryFits(buf, n, 2))
                        {
                            n = buf.Length;
                            break;
                        }
                        int minute = buf[n + 1] % 10;
                        time = day.AddHours(minute);
                        int fiveMins = (buf[n] >> 4) * 5;
                        time = time.AddMinutes(fiveMins);
                        n += 2;

                        log.Info(@"MedMesAlertReadResponse: minute = " + minute + "; fiveMins = " + fiveMins + "; time = " + time);
                        //Application message defines a time marker as a timestamp of the hours when an alert 
                        //exists (time of day, us etc.).
                        Alert newTimeMarker = new Alert();
                        newTimeMarker.Type = AlertType.TimeMarker;
                        newTimeMarker.Time = time;
                        newTimeMarker.Series = series++;
                        newAlertList.Add(newTimeMarker);
                        break;

                    case AlertType.RealDigital:
                        if (!EntryFits(buf, n, 3))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newRealDigital = new Alert();
                        newRealDigital.Type = AlertType.RealDigital;
                        newRealDigital.Alarm = alarm;
                        newRealDigital.Value = Convert.ToUInt16(((buf[n] & 0x20) != 0x20) ? 0x01 : 0x8000);
                        newRealDigital.Series = series++;
                        newRealDigital.State = ((buf[n] & 0x40) == 0x00) ? (AlertState)0x01 : (AlertState)0xff;
                        newRealDigital.Time = time.AddSeconds(buf[n + 1]);
                        newRealDigital.Point = buf[n + 2];

                        newAlertList.Add(newRealDigital);

                        n += 4;
                        break;

                    case AlertType.RealAnalogue:
                        if (!EntryFits(buf, n, 5))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newRealAnalogue = new Alert();
                        newRealAnalogue.Type = AlertType.RealAnalogue;
                        newRealAnalogue.Alarm = alarm;
                        newRealAnalogue.State = (AlertState)(buf[n] >> 4);
                        newRealAnalogue.Time = time.AddSeconds(buf[n + 1]);
                        newRealAnalogue.Point = buf[n + 2];
                        newRealAnalogue.Value = MedinaMessage.GetUInt16BigEndian(buf, n + 3);
                        newRealAnalogue.Series = series++;

                        newAlertList.Add(newRealAnalogue);
                        n += 5;
                        break;
                    case AlertType.Special:
                        if (!EntryFits(buf, n, 3))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newSpecial = new Alert();
                        newSpecial.Type = AlertType.Special;
                        newSpecial.Alarm = alarm;
                        newSpecial.Time = time.AddSeconds(buf[n + 1]);
                        switch (buf[n + 2])
                        {
                            case 0x00:
                                newSpecial.State = (AlertState)0x01;
                                newSpecial.Point = 0x0000;
                                newSpecial.Value = 0x0000;
                                newSpecial.Series = series++;
                                newAlertList.Add(newSpecial);
                                break;

                            case 0x02:
                                if (!EntryFits(buf, n, 5))
                                {
                                    n = buf.Length;
                                    break;
                                }
                                newSpecial.State = 0;
                                days = MedinaMessage.GetUInt16BigEndian(buf, n + 3);
                                log.Info(@"MedMesAlertReadResponse: message says less than 1: Value [" + days);
                                day = daystart.AddDays(days);
                                n += 3;
                                log.Info(@"MedMesAlertReadResponse: message says less than 1: First Time [" + daystart + @"] then [" + day);
                                newSpecial.Series = series++;
                                newAlertList.Add(newSpecial);
                                break;

                            case 0x03:
                                if (!EntryFits(buf, n, 20))
                                {
                                    n = buf.Length;
                                    break;
                                }
                                newSpecial.State = 0;
                                new Alert();
                                newSpecial.SetPstnNumber(buf, n + 3);
                                newSpecial.Series = series++;
                                newAlertList.Add(newSpecial);
                                n += 17;
                                break;

                            default:
                                log.Warn(@"Unrecognised alert type.");
                                break;
                        }

                        n += 3;
                        break;

                    case AlertType.DerivedDigital:
                        if (!EntryFits(buf, n, 3))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newDerivedDigital = new Alert();

                        newDerivedDigital.Type = AlertType.DerivedDigital;
                        newDerivedDigital.Alarm = alarm;
                        newDerivedDigital.Value = Convert.ToUInt16((buf[n] & 0x10) == 0x10 ? 0x8000 : 0x01);
                        newDerivedDigital.Series = series++;
                        newDerivedDigital.State = ((buf[n] & 0x20) == 0x20) ? (AlertState)0x01 : (AlertState)0xff;
                        newDerivedDigital.Time = time.AddSeconds(buf[n + 1]);
                        newDerivedDigital.Point = buf[n + 2];

                        newAlertList.Add(newDerivedDigital);

                        n += 4;
                        break;

                    case AlertType.SequenceDigital:
                        if (!EntryFits(buf, n, 3))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newSequenceDigital = new Alert();

                        newSequenceDigital.Type = AlertType.SequenceDigital;
                        newSequenceDigital.Alarm = alarm;
                        newSequenceDigital.Value = Convert.ToUInt16((buf[n] & 0x10) != 0x10 ? 0x01 : 0x8000);
                        newSequenceDigital.Series = series++;
                        newSequenceDigital.State = (AlertState)0x80;
                        newSequenceDigital.Time = time.AddSeconds(buf[n + 1]);
                        newSequenceDigital.Point = buf[n + 2];

                        newAlertList.Add(newSequenceDigital);

                        n += 4;
                        break;

                    case AlertType.SequenceAnalogue:
                        if (!EntryFits(buf, n, 5))
                        {
                            n = buf.Length;
                            break;
                        }
                        Alert newSequenceAnalogue = new Alert();
                        newSequenceAnalogue.Type = AlertType.SequenceAnalogue;
                        newSequenceAnalogue.Alarm = alarm;
                        newSequenceAnalogue.State = (AlertState)0x80;
                        newSequenceAnalogue.Time = time.AddSeconds(buf[n + 1]);
                        newSequenceAnalogue.Point = buf[n + 2];
                        newSequenceAnalogue.Value = MedinaMessage.GetUInt16BigEndian(buf, n + 3);
                        newSequenceAnalogue.Series = series++;

                        newAlertList.Add(newSequenceAnalogue);
                        n += 5;

                        break;

                    case AlertType.NoFurtherEntries:
                        //No more entries to read!
                        n = buf.Length;
                        break;

                    default:
                        log.Warn(@"MedMesAlertReadResponse: Unrecognised alert type.");
                        //The length of an unrecognised entry is unknown, so parsing stops here.
                        n = buf.Length;
                        break;
                }
            }

            return newAlertList.ToArray();
        }

        private static bool EntryFits(byte[] buf, int index, int length)
        {
            if (index + length <= buf.Length)
                return true;
            log.Warn(@"MedMesAlertReadResponse: Truncated alert entry.");
            return false;
        }
    }

}
