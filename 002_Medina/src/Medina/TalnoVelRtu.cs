/*
 * Builds and maintains the point model of an RTU family: typed arrays of digital, pulse counter,
 * analogue and string points, a combined array and a trend array over the same objects, the
 * scaling that turns raw values into display text or numbers, and the shopping lists of point
 * ranges. InitialiseCommonProperties builds everything from the NumberOf* counts already set on
 * the unit, fills each point from the HelperSupportedPoints tables by index, applies the common
 * scaling and then runs a subclass hook. RemoveUnsupportedPoints rebuilds the same structures for
 * firmware older than the latest known, keeping only points introduced at or below that firmware,
 * and ApplyConfiguration can trigger that rebuild. The remaining methods build the lookup, bitmap,
 * linear and binary scalings that SetCommonScaling applies at fixed point indices.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using Support;

namespace Medina
{
    /// <summary>
    /// Abstract base on top of Rtu; subclasses extend it through the empty virtual hooks
    /// InitialiseAdditionalProperties and SetAdditionalScaling, and by overriding SetCommonScaling,
    /// while sharing the protected point and shopping-list fields with this class.
    /// </summary>
    public abstract class TalnoVelRtu : Rtu
    {
        /// <summary>
        /// Backing store for the OperationalState property; nothing else in this class reads or
        /// writes it.
        /// </summary>
        protected OperationalState _operationalState;
  
        /// <summary>
        /// Neither constructor builds any points; the arrays come from InitialiseCommonProperties
        /// or RemoveUnsupportedPoints.
        /// </summary>
        public TalnoVelRtu() : base()
        {
        }

        /// <summary>
        /// Passes the existing unit to the Rtu base constructor and adds nothing further here.
        /// </summary>
        public TalnoVelRtu(Rtu existing) :
            base(existing)
        {
        }

        public OperationalState OperationalState
        {
            get { return _operationalState; }
            set { _operationalState = value; }
        }

        /// <summary>
        /// Returns false and changes nothing when the firmware is at or above
        /// HelperSupportedPoints.LatestFirmware for this unit; otherwise it rebuilds every point
        /// array, count, scaling and shopping list for the older firmware and returns true.
        /// </summary>
        public bool RemoveUnsupportedPoints()
        {
            if (FirmwareVersionShort < HelperSupportedPoints.LatestFirmware(this))
            {
                int digitals = 0;
                int analogues = 0;
                int pulseCounters = 0;
                int strings = 0;

                // The three bands are exclusive: firmware 322 takes the first branch and is forced
                // to 16-bit analogues with all three polls on, 400 takes the second and keeps the
                // current analogue width with polls on, and 401 or more turns the polls off.
                if (FirmwareVersionShort < 323)
                {
                    _analogueWidth = AnaloguePointWidth.Pointwidth16Bit;
                    _supportsPollba = true;
                    _supportsPollYB = true;
                    _supportsPollIB = true;
                }
                else if (FirmwareVersionShort < 401)
                {
                    _supportsPollba = true;
                    _supportsPollYB = true;
                    _supportsPollIB = true;
                }
                else
                {
                    _supportsPollba = false;
                    _supportsPollYB = false;
                    _supportsPollIB = false;
                }

                // Each count is the number of table entries whose introduced version is at or
                // below the firmware, and the loops further down keep the first that many entries,
                // so for example entries introduced at 300, 300 and 350 with firmware 320 give a
                // count of 2 and keep points 0 and 1; this matches only while each table lists
                // points in the order they were introduced.
                for (int i = 0; i < HelperSupportedPoints.DigitalInfo.Length; i += 1)
                {
                    if (HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeDIGITAL, i, this) <= FirmwareVersionShort)
                    {
                        digitals += 1;
                    }
                }
                for (int i = 0; i < HelperSupportedPoints.AnalogueInfo.Length; i += 1)
                {
                    if (HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeANALOGUE, i, this) <= FirmwareVersionShort)
                    {
                        analogues += 1;
                    }
                }

                for (int i = 0; i < HelperSupportedPoints.PulseCounterInfo.Length; i += 1)
                {
                    if (HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypePULSECOUNTER, i, this) <= FirmwareVersionShort)
                    {
                        pulseCounters += 1;
                    }
                }

                for (int i = 0; i < HelperSupportedPoints.StringInfo.Length; i += 1)
                {
                    if (HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeSTRING, i, this) <= FirmwareVersionShort)
                    {
                        ++strings;
                    }
                }

                _allPoints = null;
                _trendPoints = null;
                _digitalPoints = null;
                _pulseCounterPoints = null;
                _analoguePoints = null;
                _stringPoints = null;

                // The combined array holds digitals, then pulse counters, then analogues, then
                // strings, and the trend array holds pulse counters then analogues; with 9, 5, 10
                // and 2 points the combined array has 26 slots and the first analogue sits at
                // combined index 14 and trend index 5.
                _allPoints = new Point[digitals + pulseCounters + analogues + strings];
                int index = 0;
                _trendPoints = new Point[pulseCounters + analogues];
                int trendIndex = 0;

                // Each typed array and the combined and trend arrays store the same point objects,
                // so a change made through one view is seen through the others.
                _digitalPoints = new PointArray<DigitalPoint>(digitals);

                for (int i = 0; i < digitals; ++i)
                {
                    // Each digital point gets its index, the false flag, the table's name and
                    // descriptions, its introduced version and nature, and the Input direction.
                    _digitalPoints[i] = new DigitalPoint(i, false,
                                                         HelperSupportedPoints.DigitalInfo[i].Name,
                                                         HelperSupportedPoints.DigitalInfo[i].DescriptionShort,
                                                         HelperSupportedPoints.DigitalInfo[i].DescriptionLong,
                                                         HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeDIGITAL, i, this),
                                                         HelperSupportedPoints.DigitalInfo[i].Nature,
                                                         PointDirection.Input);
                    _allPoints[index] = _digitalPoints[i];
                    ++index;
                }

                _pulseCounterPoints = new PointArray<PulseCounterPoint>(pulseCounters);

                for (int i = 0; i < pulseCounters; ++i)
                {
                    // Pulse counters are created without a direction argument, unlike the other
                    // three kinds.
                    _pulseCounterPoints[i] = new PulseCounterPoint(i, false,
                                                                     HelperSupportedPoints.PulseCounterInfo[i].Name,
                                                                     HelperSupportedPoints.PulseCounterInfo[i].DescriptionShort,
                                                                     HelperSupportedPoints.PulseCounterInfo[i].DescriptionLong,
                                                                     HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypePULSECOUNTER, i, this),
                                                                     HelperSupportedPoints.PulseCounterInfo[i].Nature);
                    _allPoints[index] = _pulseCounterPoints[i];
                    ++index;
                    // Pulse counters go into the trend array ahead of analogues, which fixes the
                    // offsets the analogue loop continues from.
                    _trendPoints[trendIndex] = _pulseCounterPoints[i];
                    ++trendIndex;
                }

                _analoguePoints = new PointArray<AnaloguePoint>(analogues);

                for (int i = 0; i < analogues; ++i)
                {
                    // Analogues take the width chosen in the firmware branches above, so those
                    // branches must run before this loop.
                    _analoguePoints[i] = new AnaloguePoint(i, false,
                                                               HelperSupportedPoints.AnalogueInfo[i].Name,
                                                               HelperSupportedPoints.AnalogueInfo[i].DescriptionShort,
                                                               HelperSupportedPoints.AnalogueInfo[i].DescriptionLong,
                                                               _analogueWidth,
                                                               HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeANALOGUE, i, this),
                                                               HelperSupportedPoints.AnalogueInfo[i].Nature,
                                                               PointDirection.Input);
                    _allPoints[index] = _analoguePoints[i];
                    ++index;
                    _trendPoints[trendIndex] = _analoguePoints[i];
                    ++trendIndex;
                }

                // Strings use a plain array rather than a PointArray and are left out of the trend
                // array and of every shopping list.
                _stringPoints = new StringPoint[strings];

                for (int i = 0; i < strings; ++i)
                {
                    _stringPoints[i] = new StringPoint(i, false,
                                                         HelperSupportedPoints.StringInfo[i].Name,
                                                         HelperSupportedPoints.StringInfo[i].DescriptionShort,
                                                         HelperSupportedPoints.StringInfo[i].DescriptionLong,
                                                         HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeSTRING, i, this),
                                                         HelperSupportedPoints.StringInfo[i].Nature,
                                                         PointDirection.Input);
                    _allPoints[index] = _stringPoints[i];
                    ++index;
                }

                // The counts must be stored before the scaling calls, because SetCommonScaling and
                // its helpers check them before touching any index.
                NumberOfDigitals = digitals;
                NumberOfAnalogues = analogues;
                NumberOfPulseCounters = pulseCounters;
                NumberOfStrings = strings;

                // Common scaling runs first and the subclass hook second, so a subclass can
                // replace a scaling the common step set.
                SetCommonScaling();
                SetAdditionalScaling();

                // Each range spans indices 0 to count minus 1; with no points of a kind the end
                // index becomes -1.
                PointRange digitalRange = new PointRange(PointType.pointtypeDIGITAL, 0,
                                                        digitals - 1, true);
                _digitalShoppingList = new ShoppingList();
                _digitalShoppingList.PointRanges.Add(digitalRange);

                PointRange pulseCounterRange = new PointRange(PointType.pointtypePULSECOUNTER, 0,
                                                        pulseCounters - 1, true);
                _pulseCounterShoppingList = new ShoppingList();
                _pulseCounterShoppingList.PointRanges.Add(pulseCounterRange);

                PointRange analogueRange = new PointRange(PointType.pointtypeANALOGUE, 0,
                                                        analogues - 1, true);
                _analogueShoppingList = new ShoppingList();
                _analogueShoppingList.PointRanges.Add(analogueRange);

                // The combined list asks for digitals, pulse counters and analogues in that order,
                // matching their order in the combined array.
                ShoppingList list = new ShoppingList();
                list.PointRanges.Add(digitalRange);
                list.PointRanges.Add(pulseCounterRange);
                list.PointRanges.Add(analogueRange);

                // Slot 0 gets the combined list and slot 1 the pulse-counter-only list; this
                // writes into the existing array, which InitialiseCommonProperties allocates, so
                // that method must have run first.
                _shoppingListIndex = 0;
                _shoppingLists[_shoppingListIndex] = list;
                _shoppingLists[1] = _pulseCounterShoppingList;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// No processing happens at this level; the override has an empty body.
        /// </summary>
        public override void ProcessPoints()
        {
        }

        /// <summary>
        /// Keeps the configuration info and rebuilds the points when the two characters at offset 2
        /// of VersionAndConfigString are a multiple of 10, so "30" there triggers
        /// RemoveUnsupportedPoints and "31" does not.
        /// </summary>
        override internal void ApplyConfiguration(MedMesConfigurationResponse config)
        {
            _configInfo = new RtuConfigInfo(config.ConfigInfo);

            // Substring throws ArgumentOutOfRangeException when the string is shorter than 4
            // characters, and Convert.ToInt16 throws FormatException when the two characters are
            // not a number.
            if (System.Convert.ToInt16(_configInfo.VersionAndConfigString.Substring(2, 2)) % 10 == 0)
            {
                RemoveUnsupportedPoints();
            }
        }

        /// <summary>
        /// Precondition: NumberOfDigitals, NumberOfPulseCounters, NumberOfAnalogues and
        /// NumberOfStrings must already be set and must not exceed the lengths of the matching
        /// HelperSupportedPoints tables, or the table lookups in the loops go out of range.
        /// </summary>
        protected virtual void InitialiseCommonProperties()
        {
            // Analogue width is set before the analogue loop, which copies it into each point, and
            // the counter format is fixed at 24 bits for every unit built here.
            _analogueWidth = AnaloguePointWidth.Pointwidth16Bit;
            _counterFormat = CounterFormatType.CounterFormat24Bit;
            // Same layout as in RemoveUnsupportedPoints: digitals, pulse counters, analogues,
            // strings in the combined array, with pulse counters then analogues in the trend
            // array.
            _allPoints = new Point[NumberOfDigitals + NumberOfPulseCounters + NumberOfAnalogues + NumberOfStrings];
            _trendPoints = new Point[NumberOfPulseCounters + NumberOfAnalogues];
            int index = 0;
            int trendIndex = 0;

            _digitalPoints = new PointArray<DigitalPoint>(NumberOfDigitals);

            for (int i = 0; i < NumberOfDigitals; ++i)
            {
                _digitalPoints[i] = new DigitalPoint(i, false,
                                                           HelperSupportedPoints.DigitalInfo[i].Name,
                                                           HelperSupportedPoints.DigitalInfo[i].DescriptionShort,
                                                           HelperSupportedPoints.DigitalInfo[i].DescriptionLong,
                                                           HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeDIGITAL, i, this),
                                                           HelperSupportedPoints.DigitalInfo[i].Nature,
                                                           PointDirection.Input);
                _allPoints[index] = _digitalPoints[i];
                ++index;
            }

            _pulseCounterPoints = new PointArray<PulseCounterPoint>(NumberOfPulseCounters);

            for (int i = 0; i < NumberOfPulseCounters; ++i)
            {
                _pulseCounterPoints[i] = new PulseCounterPoint(i, false,
                                                                 HelperSupportedPoints.PulseCounterInfo[i].Name,
                                                                 HelperSupportedPoints.PulseCounterInfo[i].DescriptionShort,
                                                                 HelperSupportedPoints.PulseCounterInfo[i].DescriptionLong,
                                                                 HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypePULSECOUNTER, i, this),
                                                                 HelperSupportedPoints.PulseCounterInfo[i].Nature);
                _allPoints[index] = _pulseCounterPoints[i];
                ++index;
                _trendPoints[trendIndex] = _pulseCounterPoints[i];
                ++trendIndex;
            }

            _analoguePoints = new PointArray<AnaloguePoint>(NumberOfAnalogues);

            for (int i = 0; i < NumberOfAnalogues; ++i)
            {
                _analoguePoints[i] = new AnaloguePoint(i, false,
                                                           HelperSupportedPoints.AnalogueInfo[i].Name,
                                                           HelperSupportedPoints.AnalogueInfo[i].DescriptionShort,
                                                           HelperSupportedPoints.AnalogueInfo[i].DescriptionLong,
                                                           _analogueWidth,
                                                           HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeANALOGUE, i, this),
                                                           HelperSupportedPoints.AnalogueInfo[i].Nature,
                                                           PointDirection.Input);
                _allPoints[index] = _analoguePoints[i];
                ++index;
                _trendPoints[trendIndex] = _analoguePoints[i];
                ++trendIndex;
            }

            _stringPoints = new StringPoint[NumberOfStrings];

            for (int i = 0; i < NumberOfStrings; ++i)
            {
                _stringPoints[i] = new StringPoint(i, false,
                                                       HelperSupportedPoints.StringInfo[i].Name,
                                                       HelperSupportedPoints.StringInfo[i].DescriptionShort,
                                                       HelperSupportedPoints.StringInfo[i].DescriptionLong,
                                                       HelperSupportedPoints.VersionPointIntroduced(PointType.pointtypeSTRING, i, this),
                                                       HelperSupportedPoints.StringInfo[i].Nature,
                                                       PointDirection.Input);
                _allPoints[index] = _stringPoints[i];
                ++index;
            }

            // Scaling can only be applied after the typed arrays exist; SetAdditionalScaling is
            // not called here, so subclasses that need more scaling on this path do it from
            // InitialiseAdditionalProperties.
            SetCommonScaling();

            PointRange digitalRange = new PointRange(PointType.pointtypeDIGITAL, 0,
                                                    NumberOfDigitals - 1, true);
            _digitalShoppingList = new ShoppingList();
            _digitalShoppingList.PointRanges.Add(digitalRange);

            PointRange pulseCounterRange = new PointRange(PointType.pointtypePULSECOUNTER, 0,
                                                    NumberOfPulseCounters - 1, true);
            _pulseCounterShoppingList = new ShoppingList();
            _pulseCounterShoppingList.PointRanges.Add(pulseCounterRange);

            PointRange analogueRange = new PointRange(PointType.pointtypeANALOGUE, 0,
                                                    NumberOfAnalogues - 1, true);
            _analogueShoppingList = new ShoppingList();
            _analogueShoppingList.PointRanges.Add(analogueRange);

            // The combined list covers digitals, pulse counters and analogues but no strings.
            ShoppingList list = new ShoppingList();
            list.PointRanges.Add(digitalRange);
            list.PointRanges.Add(pulseCounterRange);
            list.PointRanges.Add(analogueRange);
            // Three slots are allocated but only 0 and 1 are filled here, so slot 2 stays null
            // unless a subclass sets it.
            _shoppingLists = new ShoppingList[3];
            _shoppingListIndex = 0;
            _shoppingLists[_shoppingListIndex] = list;
            _shoppingLists[1] = _pulseCounterShoppingList;

            // The filesystem list is cleared first, so repeated initialisation leaves exactly the
            // two names added here.
            _filesystems.Clear();
            _filesystems.Add("mdb");
            _filesystems.Add("hex");

            // The hook runs last, so a subclass sees every point, scaling and shopping list
            // already in place.
            InitialiseAdditionalProperties();
        }

        /// <summary>
        /// Empty by default; overrides run at the end of InitialiseCommonProperties.
        /// </summary>
        protected virtual void InitialiseAdditionalProperties()
        {
        }

        // Texts of the common digitals: the plain one for a raw 0, the Enabled one for a raw 1.
        private const string DigitalManualKeyMessage = "Manual Key Off";
        private const string DigitalManualKeyEnabledMessage = "Manual Key On";
        private const string DigitalAutoKeyMessage = "Auto Key Off";
        private const string DigitalAutoKeyEnabledMessage = "Auto Key On";
        private const string DigitalKeySwitchMessage = "Key Switch Off";
        private const string DigitalKeySwitchEnabledMessage = "Key Switch On";
        private const string DigitalLowBatteryMessage = "Battery OK";
        private const string DigitalLowBatteryEnabledMessage = "Low Battery";
        private const string DigitalModuleFailMessage = "Module OK";
        private const string DigitalModuleFailEnabledMessage = "Module Fail";
        private const string DigitalModemFailMessage = "Modem OK";
        private const string DigitalModemFailEnabledMessage = "Modem Fail";
        private const string DigitalClockFailMessage = "Clock OK";
        private const string DigitalClockFailEnabledMessage = "Clock Fail";
        private const string DigitalBatterySwitchMessage = "Battery Switch Off";
        private const string DigitalBatterySwitchEnabledMessage = "Battery Switch On";
        private const string DigitalModemRingingMessage = "Modem Not Ringing";
        private const string DigitalModemRingingEnabledMessage = "Modem Ringing";

        /// <summary>
        /// Scalings are bound to fixed indices, and every step is guarded by the current count, so
        /// a unit with fewer points just skips the missing ones; with NumberOfAnalogues of 7,
        /// analogues 0 to 6 are scaled and the two Switch scalings and the network technology
        /// lookup are skipped.
        /// </summary>
        protected virtual void SetCommonScaling()
        {
            // Digitals 0 to 8 each get a two-state text pair through SetDigitalScaling, which does
            // its own bounds check.
            SetDigitalScaling(0, DigitalManualKeyMessage, DigitalManualKeyEnabledMessage);
            SetDigitalScaling(1, DigitalAutoKeyMessage, DigitalAutoKeyEnabledMessage);
            SetDigitalScaling(2, DigitalKeySwitchMessage, DigitalKeySwitchEnabledMessage);
            SetDigitalScaling(3, DigitalLowBatteryMessage, DigitalLowBatteryEnabledMessage);
            SetDigitalScaling(4, DigitalModuleFailMessage, DigitalModuleFailEnabledMessage);
            SetDigitalScaling(5, DigitalModemFailMessage, DigitalModemFailEnabledMessage);
            SetDigitalScaling(6, DigitalClockFailMessage, DigitalClockFailEnabledMessage);
            SetDigitalScaling(7, DigitalBatterySwitchMessage, DigitalBatterySwitchEnabledMessage);
            SetDigitalScaling(8, DigitalModemRingingMessage, DigitalModemRingingEnabledMessage);

            // Analogues
            if (NumberOfAnalogues >= 1) _analoguePoints[0].Scale = GetModemFailLookup();
            if (NumberOfAnalogues >= 2) _analoguePoints[1].Scale = GetRegistrationLookup();
            // Analogue 2 is shown as a time span rather than through a lookup.
            if (NumberOfAnalogues >= 3) _analoguePoints[2].Scale = new TimeSpanScaling();
            if (NumberOfAnalogues >= 4) _analoguePoints[3].Scale = GetIINBitmap();
            if (NumberOfAnalogues >= 5) _analoguePoints[4].Scale = GetConfigCodeLookup();
            if (NumberOfAnalogues >= 6) _analoguePoints[5].Scale = GetModemTypeLookup();
            if (NumberOfAnalogues >= 7) _analoguePoints[6].Scale = GetSerialErrorLookup();
            if (NumberOfAnalogues >= 8)
            {
                // Raw 0 to 7 maps onto engineering 0 to 7, so the shown value equals the raw one
                // with the unit text Switch.
                AddAnalogueScaling(7, true, 0, 7, 0, 7, "Switch");
            }
            if (NumberOfAnalogues >= 9)
            {
                AddAnalogueScaling(8, true, 0, 7, 0, 7, "Switch");
            }
            if (NumberOfAnalogues >= 10) _analoguePoints[9].Scale = GetNetworkTechnologyLookup();
            
            // Counters
            if (NumberOfPulseCounters >= 1) _pulseCounterPoints[0].Scale = new EpochScaling(EpochScaling.EpochKind.Unix);
            if (NumberOfPulseCounters >= 2) _pulseCounterPoints[1].Scale = new TimeSpanScaling();
            if (NumberOfPulseCounters >= 3) _pulseCounterPoints[2].Scale = new TimeSpanScaling();
            if (NumberOfPulseCounters >= 4) _pulseCounterPoints[3].Scale = new TimeSpanScaling();
            if (NumberOfPulseCounters >= 5) _pulseCounterPoints[4].Scale = new TimeSpanScaling();

        }

        /// <summary>
        /// Empty by default; RemoveUnsupportedPoints calls it right after SetCommonScaling.
        /// </summary>
        protected virtual void SetAdditionalScaling()
        {
        }

        /// <summary>
        /// Sets a linear scaling defined by the two raw and engineering pairs, only when the point
        /// index is below NumberOfAnalogues; with 8 analogues, point 7 is scaled and point 8 is
        /// silently skipped.
        /// </summary>
        protected void AddAnalogueScaling(int point, bool enabled, long raw1, long raw2, double engineering1, double engineering2, string units)
        {
            if (NumberOfAnalogues >= point + 1) _analoguePoints[point].Scale = new PointScalingLinear(enabled, raw1, raw2, engineering1, engineering2, units);
        }

        /// <summary>
        /// Passes the two texts, in the order given, to PointScalingBinary, and does nothing when
        /// the index is at or beyond NumberOfDigitals.
        /// </summary>
        private void SetDigitalScaling(int index, string nameOne, string nameZero)
        {
            if (NumberOfDigitals >= index + 1) _digitalPoints[index].Scale = new PointScalingBinary(nameOne, nameZero);
        }

        /// <summary>
        /// Code 0 means no data connection, and codes 1 to 31 step up by 2 dBm from -113 dBm, so
        /// code n is -113 plus 2 times (n minus 1); code 10 gives -113 + 18 = -95 dBm.
        /// </summary>
        protected IPointScaling GetSignalStrengthLookupThreeG()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "No Data Connection");
            scale.AddEntry(1, "-113dBm and less");
            scale.AddEntry(2, "-111dBm");
            scale.AddEntry(3, "-109dBm");
            scale.AddEntry(4, "-107dBm");
            scale.AddEntry(5, "-105dBm");
            scale.AddEntry(6, "-103dBm");
            scale.AddEntry(7, "-101dBm");
            scale.AddEntry(8, "-99dBm");
            scale.AddEntry(9, "-97dBm");
            scale.AddEntry(10, "-95dBm");
            scale.AddEntry(11, "-93dBm");
            scale.AddEntry(12, "-91dBm");
            scale.AddEntry(13, "-89dBm");
            scale.AddEntry(14, "-87dBm");
            scale.AddEntry(15, "-85dBm");
            scale.AddEntry(16, "-83dBm");
            scale.AddEntry(17, "-81dBm");
            scale.AddEntry(18, "-79dBm");
            scale.AddEntry(19, "-77dBm");
            scale.AddEntry(20, "-75dBm");
            scale.AddEntry(21, "-73dBm");
            scale.AddEntry(22, "-71dBm");
            scale.AddEntry(23, "-69dBm");
            scale.AddEntry(24, "-67dBm");
            scale.AddEntry(25, "-65dBm");
            scale.AddEntry(26, "-63dBm");
            scale.AddEntry(27, "-61dBm");
            scale.AddEntry(28, "-59dBm");
            scale.AddEntry(29, "-57dBm");
            scale.AddEntry(30, "-55dBm");
            scale.AddEntry(31, "-53dBm and greater");
            return scale;
        }

        /// <summary>
        /// Unlike the 3G table, this one labels each code with a range and adds 99 for an unknown
        /// reading.
        /// </summary>
        protected IPointScaling GetSignalStrengthLookupIoT()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "No Data Connection");
            // Codes 1 to 31 each cover a 2 dBm band: code 1 gives "-113 to -111 dBm" and code 31
            // gives "-53 to -51 dBm".
            int lo = -113;
            // Each pass appends the current lower bound, raises it by 2 and appends the new value
            // as the upper bound, so code 2 reads "-111 to -109 dBm".
            for (int i = 1; i <= 31; i++)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(lo.ToString() + " to ");
                lo += 2;
                sb.Append(lo.ToString() + " dBm");
                scale.AddEntry(i, sb.ToString());
            }
            scale.AddEntry(99, "Not known or not detectable");
            return scale;
        }

        /// <summary>
        /// Codes 0 to 7 give text bands of a percentage, and 99 marks an unknown reading.
        /// </summary>
        protected IPointScaling GetSignalQualityLookupThreeG()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "< 0.5%");
            scale.AddEntry(1, "< 1%");
            scale.AddEntry(2, "2% to 3%");
            scale.AddEntry(3, "3% to 4%");
            scale.AddEntry(4, "4% to 5%");
            scale.AddEntry(5, "5% to 6%");
            scale.AddEntry(6, "6% to 7%");
            scale.AddEntry(7, "7% to 8");
            scale.AddEntry(99, "Not known or not detectable");
            return scale;
        }

        /// <summary>
        /// Code 0 is fixed text; codes 1 to 7 are built in 0.5 steps, so code 1 reads "0.5 to 1%"
        /// and code 7 reads "3.5 to 4%".
        /// </summary>
        protected IPointScaling GetSignalQualityLookupIoT()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "0 to 0.5%");
            float lo = 0.5f;
            for (int i = 1; i <= 7; i++)
            {
                StringBuilder sb = new StringBuilder();
                // The interpolation formats the float with the current culture, so the decimal
                // separator follows the machine's settings.
                sb.Append($"{lo} to ");
                lo += 0.5f;
                sb.Append($"{lo}%");
                scale.AddEntry(i, sb.ToString());
            }
            scale.AddEntry(99, "Not known or not detectable");
            return scale;
        }

        /// <summary>
        /// Applied to analogue 0 by SetCommonScaling; codes 0 to 31 each map to one status text.
        /// </summary>
        protected IPointScaling GetModemFailLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "Normal");
            scale.AddEntry(1, "Modem Timeout");
            scale.AddEntry(2, "SAF Full");
            scale.AddEntry(3, "Switch On Failed");
            scale.AddEntry(4, "Defaults Not Loaded");
            scale.AddEntry(5, "WEBMOD Error");
            scale.AddEntry(6, "No Data Carrier Detect");
            scale.AddEntry(7, "No Dial Tone");
            scale.AddEntry(8, "No ACK Received");
            scale.AddEntry(9, "Authentication Failed");
            scale.AddEntry(10, "Network Refused Connection");
            scale.AddEntry(11, "Disconnected");
            scale.AddEntry(12, "No Response");
            scale.AddEntry(13, "No CHAP Response");
            scale.AddEntry(14, "PAP Authentication Failed");
            scale.AddEntry(15, "CHAP Authentication Failed");
            scale.AddEntry(16, "No SIM Card");
            scale.AddEntry(17, "Cannot Get Network Registration");
            scale.AddEntry(18, "No APN Specified For 3G");
            scale.AddEntry(19, "Modem Init Failed");
            scale.AddEntry(20, "Modem Call Failed");
            scale.AddEntry(21, "Bad Paging Code");
            scale.AddEntry(22, "No Paging Response");
            scale.AddEntry(23, "Local Failure");
            scale.AddEntry(24, "SMS Failure");
            scale.AddEntry(25, "Connect Timeout");
            scale.AddEntry(26, "Authentication Challenge");
            scale.AddEntry(27, "Authentication Accepted");
            scale.AddEntry(28, "Authentication Rejected");
            scale.AddEntry(29, "Authentication Acknowledged");
            scale.AddEntry(30, "Authentication Not Acknowledged");
            scale.AddEntry(31, "Authentication Key Request");
            return scale;
        }

        /// <summary>
        /// Applied to analogue 1 by SetCommonScaling; codes 0 to 5 map to registration states.
        /// </summary>
        protected IPointScaling GetRegistrationLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "Not Registered");
            scale.AddEntry(1, "Registered, home network");
            scale.AddEntry(2, "Searching");
            scale.AddEntry(3, "Registration denied");
            scale.AddEntry(4, "Unknown");
            scale.AddEntry(5, "Registered, roaming");
            return scale;
        }

        /// <summary>
        /// Applied to analogue 4; only the eight listed codes have text, and they are not
        /// consecutive.
        /// </summary>
        protected IPointScaling GetConfigCodeLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(3, "Cellular WakeUp / On-Demand");
            scale.AddEntry(9, "Cellular Dialup / Scheduled");
            scale.AddEntry(13, "Cellular HTTP / On-Demand");
            scale.AddEntry(19, "Cellular HTTP / Scheduled");
            scale.AddEntry(23, "Cellular HTTPS / On-Demand");
            scale.AddEntry(29, "Cellular HTTP POST / On-Demand");
            scale.AddEntry(33, "Cellular HTTP REST POST / On-Demand");
            scale.AddEntry(39, "Cellular HTTPS / Scheduled");
            return scale;
        }

        /// <summary>
        /// Applied to analogue 5; codes 0 to 5 map to modem kinds.
        /// </summary>
        protected IPointScaling GetModemTypeLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "No Modem");
            scale.AddEntry(1, "Direct Connect");
            scale.AddEntry(2, "Cellular GSM");
            scale.AddEntry(3, "Analogue Radio");
            scale.AddEntry(4, "Cellular CDMA");
            scale.AddEntry(5, "Satellite");
            return scale;
        }

        /// <summary>
        /// Applied to analogue 6; codes 1 to 8, 10 to 18 and 999 are written here, and further code
        /// and text pairs are read from ConstantResources and StringResources.
        /// </summary>
        protected IPointScaling GetSerialErrorLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(1, "Parity Error");
            scale.AddEntry(2, "Framing Error");
            scale.AddEntry(3, "Over Run Error");
            scale.AddEntry(4, "Flush Error");
            scale.AddEntry(5, "New Packet");
            scale.AddEntry(6, "Network Error");
            scale.AddEntry(7, "Packet Over Length Error");
            scale.AddEntry(8, "Packet Over Fill Error");
            scale.AddEntry(10, "Not Enough Header Error");
            scale.AddEntry(11, "Bad Minor Version");
            scale.AddEntry(12, "Domain Mismatch");
            scale.AddEntry(13, "Wakeup Retry");
            scale.AddEntry(14, "Connect Error");
            scale.AddEntry(15, "ID Garbled");
            scale.AddEntry(16, "Connect Retry");
            scale.AddEntry(17, "Reject");
            scale.AddEntry(18, "Send Failure");
            scale.AddEntry(999, "COMS ID Failure");
            scale.AddEntry(ConstantResources.ReadInt32(9658), StringResources.ReadString(37000));
            scale.AddEntry(ConstantResources.ReadInt32(9662), StringResources.ReadString(37083));
            scale.AddEntry(ConstantResources.ReadInt32(9666), StringResources.ReadString(37178));
            scale.AddEntry(ConstantResources.ReadInt32(9670), StringResources.ReadString(37239));
            scale.AddEntry(ConstantResources.ReadInt32(9674), StringResources.ReadString(37320));
            scale.AddEntry(ConstantResources.ReadInt32(9678), StringResources.ReadString(37353));
            scale.AddEntry(ConstantResources.ReadInt32(9682), StringResources.ReadString(37476));
            scale.AddEntry(ConstantResources.ReadInt32(9686), StringResources.ReadString(37583));
            scale.AddEntry(ConstantResources.ReadInt32(9690), StringResources.ReadString(37666));
            scale.AddEntry(ConstantResources.ReadInt32(9694), StringResources.ReadString(37741));
            scale.AddEntry(ConstantResources.ReadInt32(9698), StringResources.ReadString(37836));
            scale.AddEntry(ConstantResources.ReadInt32(9702), StringResources.ReadString(37905));
            scale.AddEntry(ConstantResources.ReadInt32(9706), StringResources.ReadString(37950));
            scale.AddEntry(ConstantResources.ReadInt32(9710), StringResources.ReadString(37987));
            scale.AddEntry(ConstantResources.ReadInt32(9714), StringResources.ReadString(38026));
            scale.AddEntry(ConstantResources.ReadInt32(9718), StringResources.ReadString(38095));
            scale.AddEntry(ConstantResources.ReadInt32(9722), StringResources.ReadString(38190));
            scale.AddEntry(ConstantResources.ReadInt32(9726), StringResources.ReadString(38293));
            scale.AddEntry(ConstantResources.ReadInt32(9730), StringResources.ReadString(38364));
            scale.AddEntry(ConstantResources.ReadInt32(9734), StringResources.ReadString(38425));
            scale.AddEntry(ConstantResources.ReadInt32(9738), StringResources.ReadString(38484));
            scale.AddEntry(ConstantResources.ReadInt32(9742), StringResources.ReadString(38541));
            scale.AddEntry(ConstantResources.ReadInt32(9746), StringResources.ReadString(38594));
            scale.AddEntry(ConstantResources.ReadInt32(9750), StringResources.ReadString(38667));
            scale.AddEntry(ConstantResources.ReadInt32(9754), StringResources.ReadString(38728));
            return scale;
        }

        /// <summary>
        /// Applied to analogue 9 by SetCommonScaling when at least 10 analogues exist.
        /// </summary>
        protected IPointScaling GetNetworkTechnologyLookup()
        {
            PointScalingLookup scale = new PointScalingLookup();
            scale.AddEntry(0, "Not Known or Not Detectable");
            scale.AddEntry(1, "GPRS");
            scale.AddEntry(2, "EDGE");
            scale.AddEntry(3, "3G");
            scale.AddEntry(4, "HSDPA");
            scale.AddEntry(5, "LTE");
            return scale;
        }

        /// <summary>
        /// Entries are keyed by the values of bits 0 to 13, so several labels can apply at once.
        /// NoBitsValue is shown when no listed bit is set.
        /// </summary>
        protected IPointScaling GetIINBitmap()
        {
            // Applied to analogue 3; each key is a single bit from 1 up to 8192, so a raw value of
            // 129 sets bits 0 and 7 and gives both Service Requested and Device Restart.
            PointScalingBitmap scale = new PointScalingBitmap();
            scale.AddEntry(1 << 0, "Service Requested");
            scale.AddEntry(1 << 1, "First Data");
            scale.AddEntry(1 << 2, "Reserved");
            scale.AddEntry(1 << 3, "Needs Time");
            scale.AddEntry(1 << 4, "Local Control");
            scale.AddEntry(1 << 5, "Defunct Setting");
            scale.AddEntry(1 << 6, "Corrupt");
            scale.AddEntry(1 << 7, "Device Restart");
            scale.AddEntry(1 << 8, "No Func. For Request");
            scale.AddEntry(1 << 9, "Bad Argument");
            scale.AddEntry(1 << 10, "Buffer Overflow");
            scale.AddEntry(1 << 11, "Bad State");
            scale.AddEntry(1 << 12, "Data Lost");
            scale.AddEntry(1 << 13, "Busy");
            scale.NoBitsValue = "Not known or not detectable";
            return scale;
        }

    }
}
