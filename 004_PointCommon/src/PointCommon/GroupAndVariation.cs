using System;
using System.Collections.Generic;
using System.Reflection;

namespace PointCommon
{
    /// <summary>
    /// This class is used to organize a collection of DNP3 Group/Variations (GVs).
    /// In particular it provides the strings describing GVs.
    /// </summary>
    public partial class GroupAndVariation
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // Group number (e.g. 30 for Analog Input)
        int group;

        // Variation number (vary depending on Group)
        int variation;

        // Text description of the Group
        string groupDescription;

        // Text description of the Variation
        string variationDescription;

        // Flag for event producing group variations
        bool isForEvent;

        /// <summary>
        /// Initializes another GroupAndVariation but with a specified group, variation, and text descriptions.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="variation"></param>
        /// <param name="groupDescription"></param>
        /// <param name="variationDescription"></param>
        /// <param name="isForEvent"></param>
        private GroupAndVariation(int group, int variation, string groupDescription, string variationDescription, bool isForEvent)
        {
            this.group = group;
            this.variation = variation;

            this.groupDescription = groupDescription;
            this.variationDescription = variationDescription;

            this.isForEvent = isForEvent;
        }

        /// <summary>
        /// Initializes another GroupAndVariation but with a specified group and variation number.
        /// Uses look-up table to set the text descriptions. If the group and variation are not found,
        /// an exception is thrown.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="variation"></param>
        public GroupAndVariation(int group, int variation)
        {
            bool found = false;
            // Scans the full list in its build order and keeps the first entry whose group and
            // variation both match. Groups 31 and 32 appear twice for variations 1 to 6 or 1 to 8,
            // once with the event flag off and once with it on. Because the non-event copies are
            // added first, a pair such as (31, 1) always resolves to the non-event copy.
            // Reordering the table would change which copy supplies the descriptions here.
            foreach (GroupAndVariation gv in GetListOfAllGroupAndVariations())
                if (gv.Group == group)
                    if (gv.Variation == variation)
                    {
                        this.group = group;
                        this.variation = variation;

                        this.groupDescription = gv.GroupDescription;
                        this.variationDescription = gv.VariationDescription;
                        this.isForEvent = gv.IsForEvent;

                        found = true;
                        break;
                    }

            // The pair must appear in the table. A pair that is not listed, such as (30, 0) or
            // (50, 2), ends in ArgumentException, so no half-filled instance is ever returned to
            // the caller.
            if (found == false)
                throw new ArgumentException("Did not locate a GroupAndVariation with group = " + group.ToString() + " and variation = " + variation.ToString());
        }

        /// <summary>
        /// This constructor take a GroupAndVariation and creates a copy of it.
        /// </summary>
        /// <param name="gv"></param>
        public GroupAndVariation(GroupAndVariation gv)
        {
            this.group = gv.group;
            this.groupDescription = gv.groupDescription;

            this.variation = gv.variation;
            this.variationDescription = gv.variationDescription;

            this.isForEvent = gv.isForEvent;
        }


        /// <summary>
        /// This constructor initializes this class with a default group/variation.
        /// </summary>
        public GroupAndVariation()
        {
            // The non-event list keeps the build order of the full list. Every group 30 entry is
            // flagged as an event, so the first non-event entry is (31, 0), "G31 Frozen AI".
            // Adding a non-event entry ahead of it in the table would change this default.
            GroupAndVariation gv = GetListOfNonEventGroupAndVariations()[0];

            this.group = gv.Group;
            this.variation = gv.variation;

            this.groupDescription = gv.groupDescription;
            this.variationDescription = gv.variationDescription;
        }


        /// <summary>
        /// These three caches start null and are filled on first use. After that, every caller gets
        /// the same List instance. Adding, removing or reordering items in a returned list changes
        /// what every later lookup in this class sees.
        /// </summary>
        private static List<GroupAndVariation> allGroupAndVariations = null;
        /// <summary>
        /// Filled only from the full list, so its contents and order depend on
        /// allGroupAndVariations being built first.
        /// </summary>
        private static List<GroupAndVariation> nonEventGroupAndVariations = null;
        /// <summary>
        /// Same rule as the non-event cache, holding the entries whose event flag is true.
        /// </summary>
        private static List<GroupAndVariation> eventOnlyGroupAndVariations = null; 


        /// <summary>
        /// DNP3 Group number
        /// </summary>
        public int Group
        {
            get { return group; }
        }

        /// <summary>
        /// DNP3 Variation number
        /// </summary>
        public int Variation
        {
            get { return variation; }
        }

        /// <summary>
        /// Text description of the group this GV uses
        /// </summary>
        public string GroupDescription
        {
            get { return groupDescription; }
        }

        /// <summary>
        /// Text description of the variation this GV uses
        /// </summary>
        public string VariationDescription
        {
            get { return variationDescription; }
        }

        /// <summary>
        /// Full text description of the GV this pair of Group/Variations holds
        /// Setting it only writes the value to the console.
        /// </summary>
        public string GroupVariationDescription
        {
            get { return ToStringLong(); }
            // The value is only printed. The description is always rebuilt from the fields by
            // ToStringLong, so nothing assigned here is kept.
            set { Console.WriteLine("Attempting to set the GroupVariationDescription: " + value); }
        }


        /// <summary>
        /// Full text description of the GV this pair of Group/Variations holds
        /// Setting it resets the group and variation numbers.
        /// </summary>
        public string GroupVariation
        {
            get { return ToStringLong(); }
            // Only the numbers are cleared. The description fields stay as they were, so the
            // getter afterwards reports the old texts next to Gr0 and Var0.
            set { group = 0; variation = 0; }
        }


        /// <summary>
        /// Returns a List<> object with all the predefined Group/Variations.
        /// Uses a private static List<> that's loaded the first time this property is called.
        /// After that, this function returns the same List<> for the entire session.
        /// </summary>
        public List<GroupAndVariation> AllGroupsAndVariations
        {
            get { return GroupAndVariation.GetListOfAllGroupAndVariations(); }
        }


        /// <summary>
        /// Returns a List<> object with the predefined non-event Group/Variations.
        /// Uses a private static List<> that's loaded the first time this property is called.
        /// After that, this function returns the same List<> for the entire session.
        /// </summary>
        public List<GroupAndVariation> AllNonEventGroupsAndVariations
        {
            get { return GroupAndVariation.GetListOfNonEventGroupAndVariations(); }
        }


        /// <summary>
        /// Returns a List<> object with the predefined event-only Group/Variations.
        /// Uses a private static List<> that's loaded the first time this property is called.
        /// After that, this function returns the same List<> for the entire session.
        /// </summary>
        public List<GroupAndVariation> AllEventOnlyGroupsAndVariations
        {
            get { return GroupAndVariation.GetListOfEventOnlyGroupAndVariations(); }
        }


        /// <summary>
        /// Returns true if this is an event only group.
        /// </summary>
        public bool IsForEvent
        {
            get { return isForEvent; }
        }


        /// <summary>
        /// returns group.variation
        /// </summary>
        /// <returns></returns>
        public string ToStringShort()
        {
            // For group 30, variation 1 this yields "30.1". Variation 0 yields, for example,
            // "31.0".
            return group.ToString() + "." + variation.ToString();
        }


        /// <summary>
        /// returns D30 Analog Input, 16 bit with flag
        /// </summary>
        /// <returns></returns>
        public string ToStringMedium()
        {
            // For (30, 1) this yields "G30 AI Group 30 Var 1 - D30 32 bit w/Flag".
            return groupDescription + " " + variationDescription;
        }


        /// <summary>
        /// Returns the group description and number followed by the variation description and number
        /// </summary>
        /// <returns></returns>
        public string ToStringLong()
        {
            // For (30, 1) this yields "G30 AI (Gr30) Group 30 Var 1 - D30 32 bit w/Flag (Var1)".
            // The getters of GroupVariationDescription and GroupVariation and the ToString
            // override all return this text, so changing it changes all of them.
            return groupDescription +
                " (Gr" +
                group.ToString() +
                ") " +
                variationDescription +
                " (Var" +
                variation.ToString() +
                ")"; ;
        }


        /// <summary>
        /// These functions are just so the standard ToString() function will output what we
        /// want when the caller uses string operators. Using the override allows us to use the
        /// GV class in string concatentation and output the text form of the GVQ. Gets rid of the
        /// need to say, e.g. "Label " + gvq.ToStringShort() + MyGV.ToStringMedium() + " and more text"
        /// 
        /// Instead just say "Label " + MyGVQ + "ToString()" + " and more text"
        /// 
        /// Or, "Label " + MyGVQ means the concatenation is done on the string "Label " instead of on
        /// a GV.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lets a GroupAndVariation take part in string concatenation and display. It produces
            // the same long form as ToStringLong.
            return this.ToStringLong();
        }


        /// <summary>
        /// This function can be used to build a pre-allocated list of your own when you want to
        /// limit what the UI will show to Clients. E.g. To send a point with custom groups and
        /// variations to a client construct a list of the few you want and adjust this function
        /// so it returns your list instead of the complete one.
        /// </summary>
        /// <returns></returns>
        public static List<GroupAndVariation> GetListOfAllGroupAndVariations()
        {
            // The table is built once per process, on the first call. Every constructor that looks
            // up entries, the filtered lists and the group lists reach this method, so the first
            // use of any of them pays the cost of building all entries.
            if (allGroupAndVariations == null)
            {
                allGroupAndVariations = new List<GroupAndVariation>();
                // The list was just created empty. This call leaves it empty.
                allGroupAndVariations.Clear();

                #region G30 Analog Input - All Event Objects
                // Group 30 is entered only with the event flag set. So it appears in the
                // event-only list but never in the non-event list, and
                // GetMatchingGroupAndVariation(30, n) always throws.
                allGroupAndVariations.Add(new GroupAndVariation(30, 1, "G30 AI", "Group 30 Var 1 - D30 32 bit w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(30, 2, "G30 AI", "Group 30 Var 2 - D30 16 bit w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(30, 3, "G30 AI", "Group 30 Var 3 - D30 32 bit without Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(30, 4, "G30 AI", "Group 30 Var 4 - D30 16 bit without Flag", true));

                allGroupAndVariations.Add(new GroupAndVariation(30, 5, "G30 AI", "Group 30 Var 5 - D30 Single Float w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(30, 6, "G30 AI", "Group 30 Var 6 - D30 Double Float w/Flag", true));
                #endregion G30 Analog Input - All Event Objects

                #region G31 Frozen Analog Input
                // Variation 0 exists only in the non-event half of groups 31 and 32. The event
                // half starts at variation 1.
                allGroupAndVariations.Add(new GroupAndVariation(31, 0, "G31 Frozen AI", "Group 31 Var 0 - Default Vars for Event Class Objects", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 1, "G31 Frozen AI", "Group 31 Var 1 - D31 32 bit w/Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 2, "G31 Frozen AI", "Group 31 Var 2 - D31 16 bit w/Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 3, "G31 Frozen AI", "Group 31 Var 3 - D31 32 bit w/Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 4, "G31 Frozen AI", "Group 31 Var 4 - D31 16 bit without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 5, "G31 Frozen AI", "Group 31 Var 5 - D31 Single Float w/Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(31, 6, "G31 Frozen AI", "Group 31 Var 6 - D31 Double Float w/Flag", false));
                #endregion G31 Frozen Analog Input

                #region G31 Frozen Analog Input - Event Objects
                // These repeat (31, 1..6) from the block above with the event flag set. The group
                // and variation numbers alone do not tell the two copies apart; only IsForEvent
                // does. Lookups that do not filter by the flag find the non-event copy first.
                allGroupAndVariations.Add(new GroupAndVariation(31, 1, "G31 Frozen AI", "Group 31 Var 1 - D31 32 bit w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(31, 2, "G31 Frozen AI", "Group 31 Var 2 - D31 16 bit w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(31, 3, "G31 Frozen AI", "Group 31 Var 3 - D31 32 bit w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(31, 4, "G31 Frozen AI", "Group 31 Var 4 - D31 16 bit without Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(31, 5, "G31 Frozen AI", "Group 31 Var 5 - D31 Single Float w/Flag", true));
                allGroupAndVariations.Add(new GroupAndVariation(31, 6, "G31 Frozen AI", "Group 31 Var 6 - D31 Double Float w/Flag", true));
                #endregion G31 Frozen Analog Input - Event Objects

                #region G32 Analog Input Change
                // Group 32 is the event group that GetMatchingEventGroup returns for group 30. Its
                // non-event copies here still land in the non-event list.
                allGroupAndVariations.Add(new GroupAndVariation(32, 0, "G32 AI Change", "Group 32 Var 0 - Default Vars for Event Class Objects", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 1, "G32 AI Change", "Group 32 Var 1 - D32 32 bit w/o Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 2, "G32 AI Change", "Group 32 Var 2 - D32 16 bit w/o Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 3, "G32 AI Change", "Group 32 Var 3 - D32 32 bit w/Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 4, "G32 AI Change", "Group 32 Var 4 - D32 16 bit w/Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 5, "G32 AI Change", "Group 32 Var 5 - D32 Single Float w/o Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 6, "G32 AI Change", "Group 32 Var 6 - D32 Double Float w/o Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 7, "G32 AI Change", "Group 32 Var 7 - D32 Single Float w/Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(32, 8, "G32 AI Change", "Group 32 Var 8 - D32 Double Float w/Time", false));
                #endregion G32 Analog Input Change

                #region G32 Analog Input Change - Event Objects
                // These event copies of group 32 are what GetMatchingEventGroupsAndVariations(30)
                // returns: the eight entries, variations 1 to 8, in this order.
                allGroupAndVariations.Add(new GroupAndVariation(32, 1, "G32 AI Change", "Group 32 Var 1 - D32 32 bit w/o Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 2, "G32 AI Change", "Group 32 Var 2 - D32 16 bit w/o Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 3, "G32 AI Change", "Group 32 Var 3 - D32 32 bit w/Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 4, "G32 AI Change", "Group 32 Var 4 - D32 16 bit w/Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 5, "G32 AI Change", "Group 32 Var 5 - D32 Single Float w/o Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 6, "G32 AI Change", "Group 32 Var 6 - D32 Double Float w/o Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 7, "G32 AI Change", "Group 32 Var 7 - D32 Single Float w/Time", true));
                allGroupAndVariations.Add(new GroupAndVariation(32, 8, "G32 AI Change", "Group 32 Var 8 - D32 Double Float w/Time", true));
                #endregion G32 Analog Input Change - Event Objects

                #region G50 Time and Date
                // There is no variation 2 entry, so the pair (50, 2) is not found by any lookup.
                allGroupAndVariations.Add(new GroupAndVariation(50, 1, "G50 Time&Date", "Group 50 Var 1 - DNP Abs. UTC Time in Big Endian Sequence", false));
                allGroupAndVariations.Add(new GroupAndVariation(50, 3, "G50 Time&Date", "Group 50 Var 3 - UTC Time of Last Recording Event", false));
                #endregion G50 Time and Date

                #region G60 DNP Out Event, Event/Class Poll Commands
                allGroupAndVariations.Add(new GroupAndVariation(60, 1, "G60 Class Poll", "Group 60 Var 1 - Class 0 (all) Event Data", false));
                allGroupAndVariations.Add(new GroupAndVariation(60, 2, "G60 Class Poll", "Group 60 Var 2 - Class 1 Event Data", false));
                allGroupAndVariations.Add(new GroupAndVariation(60, 3, "G60 Class Poll", "Group 60 Var 3 - Class 2 Event Data", false));
                allGroupAndVariations.Add(new GroupAndVariation(60, 4, "G60 Class Poll", "Group 60 Var 4 - Class 3 Event Data", false));
                #endregion G60 DNP Out Event, Event/Class Poll Commands

                #region G80 Internal Indicators
                allGroupAndVariations.Add(new GroupAndVariation(80, 1, "G80 IIN bits", "Group 80 Var 1 - Packed Format", false));
                #endregion G80 Internal Indicators

                #region G110 Octet String, Length X Bytes
                allGroupAndVariations.Add(new GroupAndVariation(110, 0, "G110 Oct. String", "Group 110 Var 0 - Attribute Request/Response Qualifier 2/0x28", false));
                allGroupAndVariations.Add(new GroupAndVariation(110, 1, "G110 Oct. String", "Group 110 Var 1 - Octet String Prefix Code (not a string)", false));
                allGroupAndVariations.Add(new GroupAndVariation(110, 2, "G110 Oct. String", "Group 110 Var 2 - Prefix code read not supported.", false));
                #endregion G110 Octet String, Length X Bytes

                #region G111 Octet String Event, Length X Bytes
                allGroupAndVariations.Add(new GroupAndVariation(111, 1, "G111 Oct Event", "Group 111 Var 1 - Octet String Prefix Event", false));
                allGroupAndVariations.Add(new GroupAndVariation(111, 2, "G111 Oct Event", "Group 111 Var 2 - General Octet String Prefix Event", false));
                #endregion G111 Octet String Event, Length X Bytes

                #region G112 Virtual Terminal Data, Any Length
                allGroupAndVariations.Add(new GroupAndVariation(112, 0, "G112 V.T. Data", "Group 112 Var 0 - Attribute Request/Response Qualifier 2/0x28", false));
                allGroupAndVariations.Add(new GroupAndVariation(112, 1, "G112 V.T. Data", "Group 112 Var 1 - Virtual Terminal Data Event", false));
                allGroupAndVariations.Add(new GroupAndVariation(112, 2, "G112 V.T. Data", "Group 112 Var 2 - Virtual Terminal Data Event", false));
                #endregion G112 Virtual Terminal Data, Any Length

                #region No Range Check Variations

                #region G2 Binary Input Change
                // Group 2 is the event group mapped from group 1, but every group 2 entry here has
                // the event flag off. So the event-side lookups for group 1 find nothing.
                allGroupAndVariations.Add(new GroupAndVariation(2, 0, "G2 BI Change", "Group 2 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(2, 1, "G2 BI Change", "Group 2 Variation 1 - Binary Input Change Event w/o Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(2, 2, "G2 BI Change", "Group 2 Variation 2 - Binary Input Change Event w/ Absolute Time", false));
                #endregion G2 Binary Input Change

                #region G12 Control Relay Output Block
                allGroupAndVariations.Add(new GroupAndVariation(12, 0, "G12", "Group 12 Variation 0 - Control Relay Output Block", false));
                allGroupAndVariations.Add(new GroupAndVariation(12, 1, "G12", "Group 12 Variation 1 - Control Relay Output Block", false));
                allGroupAndVariations.Add(new GroupAndVariation(12, 2, "G12", "Group 12 Variation 2 - Pattern Control Block", false));
                allGroupAndVariations.Add(new GroupAndVariation(12, 3, "G12", "Group 12 Variation 3 - Pattern Mask", false));
                #endregion G12

                #region G20 Binary Counter
                // Group 20 maps to event group 22, but group 22 below is entered only as
                // non-event. So the event-side lookups for group 20 return an empty list or throw.
                allGroupAndVariations.Add(new GroupAndVariation(20, 0, "G20", "Group 20 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 1, "G20", "Group 20 Variation 1 - 32-Bit Binary Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 2, "G20", "Group 20 Variation 2 - 16-Bit Binary Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 3, "G20", "Group 20 Variation 3 - 32-Bit Delta Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 4, "G20", "Group 20 Variation 4 - 16-Bit Delta Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 5, "G20", "Group 20 Variation 5 - 32-Bit Binary Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 6, "G20", "Group 20 Variation 6 - 16-Bit Binary Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 7, "G20", "Group 20 Variation 7 - 32-Bit Delta Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(20, 8, "G20", "Group 20 Variation 8 - 16-Bit Delta Counter without Flag", false));
                #endregion G20 Binary Counter

                #region G21 Frozen Counter
                allGroupAndVariations.Add(new GroupAndVariation(21, 0, "G21", "Group 21 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 1, "G21", "Group 21 Variation 1 - 32-Bit Frozen Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 2, "G21", "Group 21 Variation 2 - 16-Bit Frozen Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 3, "G21", "Group 21 Variation 3 - 32-Bit Frozen Delta Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 4, "G21", "Group 21 Variation 4 - 16-Bit Frozen Delta Counter with Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 5, "G21", "Group 21 Variation 5 - 32-Bit Frozen Counter with Flag and Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 6, "G21", "Group 21 Variation 6 - 16-Bit Frozen Counter with Flag and Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 7, "G21", "Group 21 Variation 7 - 32-Bit Frozen Delta Counter with Flag and Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 8, "G21", "Group 21 Variation 8 - 16-Bit Frozen Delta Counter with Flag and Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 9, "G21", "Group 21 Variation 9 - 32-Bit Frozen Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 10, "G21", "Group 21 Variation 10 - 16-Bit Frozen Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 11, "G21", "Group 21 Variation 11 - 32-Bit Frozen Delta Counter without Flag", false));
                allGroupAndVariations.Add(new GroupAndVariation(21, 12, "G21", "Group 21 Variation 12 - 16-Bit Frozen Delta Counter without Flag", false));
                #endregion G21 Frozen Counter

                #region G22 Counter Change Event
                // These entries are all non-event, so they show up in the non-event list and in
                // GetNonEventGroupsList.
                allGroupAndVariations.Add(new GroupAndVariation(22, 0, "G22", "Group 22 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 1, "G22", "Group 22 Variation 1 - 32-Bit Counter Change Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 2, "G22", "Group 22 Variation 2 - 16-Bit Counter Change Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 3, "G22", "Group 22 Variation 3 - 32-Bit Delta Counter Change Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 4, "G22", "Group 22 Variation 4 - 16-Bit Delta Counter Change Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 5, "G22", "Group 22 Variation 5 - 32-Bit Counter Change Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 6, "G22", "Group 22 Variation 6 - 16-Bit Counter Change Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 7, "G22", "Group 22 Variation 7 - 32-Bit Delta Counter Change Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(22, 8, "G22", "Group 22 Variation 8 - 16-Bit Delta Counter Change Event with Time", false));
                #endregion G22 Counter Change Event

                #region G23 Frozen Counter Event
                allGroupAndVariations.Add(new GroupAndVariation(23, 0, "G23", "Group 23 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 1, "G23", "Group 23 Variation 1 - 32-Bit  Frozen Counter Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 2, "G23", "Group 23 Variation 2 - 16-Bit Frozen Counter Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 3, "G23", "Group 23 Variation 3 - 32-Bit Frozen Delta Counter Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 4, "G23", "Group 23 Variation 4 - 16-Bit Frozen Delta Counter Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 5, "G23", "Group 23 Variation 5 - 32-Bit Frozen Counter Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 6, "G23", "Group 23 Variation 6 - 16-Bit Frozen Counter Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 7, "G23", "Group 23 Variation 7 - 32-Bit Frozen Delta Counter Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(23, 8, "G23", "Group 23 Variation 8 - 16-Bit Frozen Delta Counter Event with Time", false));
                #endregion G23 Frozen Counter Event

                #region G34  Analog Input Deadband
                allGroupAndVariations.Add(new GroupAndVariation(34, 0, "G34 AI Deadband", "Group 34 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(34, 1, "G34 AI Deadband", "Group 34 Variation 1 - Change Event Object Variation 0", false));
                allGroupAndVariations.Add(new GroupAndVariation(34, 2, "G34 AI Deadband", "Group 34 Variation 2 - Change Event Object Variation 1", false));
                #endregion G34 Analog Input Deadband

                #region G41 Analog Output Block
                allGroupAndVariations.Add(new GroupAndVariation(41, 0, "G41 AO Block", "Group 41 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(41, 1, "G41 AO Block", "Group 41 Variation 1 -  Analog Output Block - 32 bit", false));
                allGroupAndVariations.Add(new GroupAndVariation(41, 2, "G41 AO Block", "Group 41 Variation 2 -  Analog Output Block - 16 bit", false));
                allGroupAndVariations.Add(new GroupAndVariation(41, 3, "G41 AO Block", "Group 41 Variation 3 -  Analog Output Block - Single Float", false));
                allGroupAndVariations.Add(new GroupAndVariation(41, 4, "G41 AO Block", "Group 41 Variation 4 -  Analog Output Block - Double Float", false));
                #endregion G41 Analog Output Block

                #region G42 Analog Output
                // Group 42 is the event group mapped from group 40. Only non-event copies exist,
                // so event-side lookups for group 40 find nothing.
                allGroupAndVariations.Add(new GroupAndVariation(42, 0, "G42 AO", "Group 42 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 1, "G42 AO", "Group 42 Variation 1 - 32-Bit Analog Output", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 2, "G42 AO", "Group 42 Variation 2 - 16-Bit Analog Output", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 3, "G42 AO", "Group 42 Variation 3 - Single Float", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 4, "G42 AO", "Group 42 Variation 4 - Double Float", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 5, "G42 AO", "Group 42 Variation 5 - 32-Bit Analog Output with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 6, "G42 AO", "Group 42 Variation 6 - 16-Bit Analog Output with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 7, "G42 AO", "Group 42 Variation 7 - Single Float with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(42, 8, "G42 AO", "Group 42 Variation 8 - Double Float with Time", false));
                #endregion G42 Analog Output

                #region G43 Analog Output Event
                allGroupAndVariations.Add(new GroupAndVariation(43, 0, "G43 AO", "Group 43 Variation 0 - Any Variation (Attribute ?)", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 1, "G43 AO", "Group 43 Variation 1 - 32-Bit AO Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 2, "G43 AO", "Group 43 Variation 2 - 16-Bit AO Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 3, "G43 AO", "Group 43 Variation 3 - Single Float AO Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 4, "G43 AO", "Group 43 Variation 4 - Double Float AO Event without Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 5, "G43 AO", "Group 43 Variation 5 - 32-Bit AO Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 6, "G43 AO", "Group 43 Variation 6 - 16-Bit AO Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 7, "G43 AO", "Group 43 Variation 7 - Single Float AO Event with Time", false));
                allGroupAndVariations.Add(new GroupAndVariation(43, 8, "G43 AO", "Group 43 Variation 8 - Double Float AO Event with Time", false));
                #endregion G43 Analog Output Event

                #endregion No Range Check Variations

                // Done loading the list of Group and Variations
                Console.WriteLine("Loaded total of " + allGroupAndVariations.Count.ToString() + " Group and Variation combinations");
            }

            // Return the only list we use
            return GroupAndVariation.allGroupAndVariations;
        }



        /// <summary>
        /// This function can be used to build a pre-allocated list of your own when you want to
        /// limit what the UI will show to Clients. E.g. To send a point with custom groups and
        /// variations to a client construct a list of the few you want and adjust this function
        /// so it returns your list instead of the complete one.
        /// </summary>
        /// <returns></returns>
        public static List<GroupAndVariation> GetListOfNonEventGroupAndVariations()
        {
            // Built once from the full list, in its order. The first call also forces the full
            // list to be built if it was not already.
            if (nonEventGroupAndVariations == null)
            {
                nonEventGroupAndVariations = new List<GroupAndVariation>();
                // The list was just created empty. This call leaves it empty.
                nonEventGroupAndVariations.Clear();

                // Extract out the items of interest from the AllGVs list
                foreach (GroupAndVariation gv in GetListOfAllGroupAndVariations())
                    if (gv.IsForEvent == false)
                        nonEventGroupAndVariations.Add(gv);
            }

            // Return the only list we use
            return GroupAndVariation.nonEventGroupAndVariations;
        }


        /// <summary>
        /// This function can be used to build a pre-allocated list of your own when you want to
        /// limit what the UI will show to Clients. E.g. To send a point with custom groups and
        /// variations to a client construct a list of the few you want and adjust this function
        /// so it returns your list instead of the complete one.
        /// </summary>
        /// <returns></returns>
        public static List<GroupAndVariation> GetListOfEventOnlyGroupAndVariations()
        {
            // Built once from the full list, in its order. Only the 20 entries of groups 30, 31
            // and 32 pass the filter.
            if (eventOnlyGroupAndVariations == null)
            {
                eventOnlyGroupAndVariations = new List<GroupAndVariation>();
                // The list was just created empty. This call leaves it empty.
                eventOnlyGroupAndVariations.Clear();

                // Extract out the items of interest from the AllGVs list
                foreach (GroupAndVariation gv in GetListOfAllGroupAndVariations())
                    if (gv.IsForEvent == true)
                        eventOnlyGroupAndVariations.Add(gv);
            }

            // Return the only list we use
            return GroupAndVariation.eventOnlyGroupAndVariations;
        }


        #region Collecting lists of Group Objects from the Master List of Groups and Variations

        /// <summary>
        /// This function guarantees no duplicates in the list of Groups
        /// </summary>
        /// <returns></returns>
        public static List<Group> GetAllGroupsList()
        {
            // Builds a fresh list on every call, so callers may change it without affecting the
            // cached lists.
            List<Group> groups = new List<Group>();

            // Loop through all available GroupAndVariations
            foreach (GroupAndVariation gv in GetListOfAllGroupAndVariations())
            {
                // selectedGroup is assigned but not read in this loop.
                int selectedGroup = gv.Group;
                bool foundIt = false;

                // If the group is already added ignore it
                // This prevents duplicates
                foreach (Group aGroup in groups)
                    if (aGroup.Number == gv.Group)
                        foundIt = true;

                // If we didn't find it add it
                if (foundIt == false)
                    groups.Add(new Group(gv.Group, gv.GroupDescription));
            }

            return groups;
        }


        /// <summary>
        /// This function guarantees no duplicates in the list of Groups
        /// </summary>
        /// <returns></returns>
        public static List<Group> GetNonEventGroupsList()
        {
            // Builds a fresh list on every call. Group 30 is absent because all of its entries are
            // event entries, so the result starts with 31.
            List<Group> groups = new List<Group>();

            // Loop through all available GroupAndVariations
            foreach (GroupAndVariation gv in GetListOfNonEventGroupAndVariations())
            {
                int selectedGroup = gv.Group;
                bool foundIt = false;

                // If the group is already added ignore it
                // This prevents duplicates
                foreach (Group aGroup in groups)
                    if (aGroup.Number == gv.Group)
                        foundIt = true;

                // If we didn't find it add it
                if (foundIt == false)
                    groups.Add(new Group(gv.Group, gv.GroupDescription));
            }

            return groups;
        }


        /// <summary>
        /// This function guarantees no duplicates in the list of Groups
        /// </summary>
        /// <returns></returns>
        public static List<Group> GetEventOnlyGroupsList()
        {
            // Builds a fresh list on every call. With the table as built, the result is 30, 31,
            // 32, in that order.
            List<Group> groups = new List<Group>();

            // Loop through all available GroupAndVariations
            foreach (GroupAndVariation gv in GetListOfEventOnlyGroupAndVariations())
            {
                int selectedGroup = gv.Group;
                bool foundIt = false;

                // If the group is already added ignore it
                // This prevents duplicates
                foreach (Group aGroup in groups)
                    if (aGroup.Number == gv.Group)
                        foundIt = true;

                // If we didn't find it add it
                if (foundIt == false)
                    groups.Add(new Group(gv.Group, gv.GroupDescription));
            }

            return groups;
        }

        #endregion

        #region Returning Filtered Lists of GVs

        /// <summary>
        /// Returns the event GVs whose group is the event group matching the given GV's group
        /// </summary>
        /// <param name="nonEventGv"></param>
        /// <returns></returns>
        public static List<GroupAndVariation> GetMatchingEventGroupsAndVariations(GroupAndVariation nonEventGv)
        {
            // Only the group number of the argument is used. A null argument ends in
            // NullReferenceException.
            return GroupAndVariation.GetMatchingEventGroupsAndVariations(nonEventGv.Group);
        }


        /// <summary>
        /// Returns the event GVs whose group is the event group matching the given group
        /// </summary>
        /// <param name="nonEventGroup"></param>
        /// <returns></returns>
        public static List<GroupAndVariation> GetMatchingEventGroupsAndVariations(int nonEventGroup)
        {
            // A fresh list on every call. When no event group matches, it is returned empty rather
            // than null.
            List<GroupAndVariation> groups = new List<GroupAndVariation>();
            // Groups without a mapping give 0. No entry uses group 0, so the result is then empty.
            // Example: 30 maps to 32 and yields the eight event entries of group 32, while 31 maps
            // to 0 and yields none.
            int eventGroup = GroupAndVariation.GetMatchingEventGroup(nonEventGroup);

            groups.Clear();

            foreach (GroupAndVariation gv in GroupAndVariation.GetListOfEventOnlyGroupAndVariations())
            {
                // Only event entries are searched. So the non-event copies of group 32 are never
                // returned here.
                if (gv.Group == eventGroup)
                    groups.Add(gv);
            }

            return groups;
        }


        /// <summary>
        /// Returns the non-event GVs with the same group as the given GV
        /// </summary>
        /// <param name="nonEventGv"></param>
        /// <returns></returns>
        public static List<GroupAndVariation> GetMatchingGroupsAndVariations(GroupAndVariation nonEventGv)
        {
            // Only the group number of the argument is used. A null argument ends in
            // NullReferenceException.
            return GroupAndVariation.GetMatchingGroupsAndVariations(nonEventGv.Group);
        }


        /// <summary>
        /// Returns the non-event GVs with the given group
        /// </summary>
        /// <param name="nonEventGroup"></param>
        /// <returns></returns>
        public static List<GroupAndVariation> GetMatchingGroupsAndVariations(int nonEventGroup)
        {
            // A fresh list on every call. It is empty when the group has no non-event entries, as
            // for group 30.
            List<GroupAndVariation> groups = new List<GroupAndVariation>();

            groups.Clear();

            foreach (GroupAndVariation gv in GroupAndVariation.GetListOfNonEventGroupAndVariations())
            {
                // Only non-event entries are compared. For group 31 this returns the seven entries
                // with variations 0 to 6, never the event copies.
                if (gv.Group == nonEventGroup)
                    groups.Add(gv);
            }

            return groups;
        }


        #endregion

        /// <summary>
        /// This function is used to find the specific Group and Variation object we use for a specific Group
        /// and Variation. The object created contains the string descriptions of the GV the numbers represent.
        /// This function only works for the 'Non-Event Group and Variations'.
        /// </summary>
        /// <param name="nonEventGroup"></param>
        /// <param name="variation"></param>
        /// <returns></returns>
        public static GroupAndVariation GetMatchingGroupAndVariation(int nonEventGroup, int variation)
        {
            // Try to find the matching non-event G and V
            foreach (GroupAndVariation gv in GroupAndVariation.GetListOfNonEventGroupAndVariations())
            {
                // Returns the shared cached object, not a new instance, so changing it would
                // change the catalogue. For (31, 1) this is the non-event copy.
                if (gv.Group == nonEventGroup)
                {
                    if (gv.Variation == variation)
                    {
                        return gv;
                    }
                }
            }

            // Reached when the pair is absent from the non-event list, for example (30, 1), which
            // exists only as an event entry.
            throw new System.ArgumentException("Did not locate a GroupAndVariation with group = " + nonEventGroup + " and variation = " + variation + " in the non-event list");
        }


        /// <summary>
        /// This function is used to find the specific Group and Variation object we use for a specific Group
        /// and Variation. The object created contains the string descriptions of the GV the numbers represent.
        /// This function only works for the 'Event-Only Group and Variations'.
        /// </summary>
        /// <param name="nonEventGroup"></param>
        /// <param name="variation"></param>
        /// <returns></returns>
        public static GroupAndVariation GetMatchingEventGroupAndVariation(int nonEventGroup, int variation)
        {
            // The group passed in is translated first, and the search runs on the translated
            // number. Calling this with 32 maps to 0 and throws; calling it with 30 finds the
            // group 32 entries.
            int eventGroup = GetMatchingEventGroup(nonEventGroup);

            // Try to find the matching event G and V
            foreach (GroupAndVariation gv in GroupAndVariation.GetListOfEventOnlyGroupAndVariations())
            {
                if (gv.Group == eventGroup)
                {
                    if (gv.Variation == variation)
                    {
                        // Returns the shared cached event entry. For (30, 3) this is the group 32,
                        // variation 3 entry flagged as an event.
                        return gv;
                    }
                }
            }

            // The message names both the group passed in and the translated group. A translated
            // value of 0 shows that the input group has no mapping.
            throw new System.ArgumentException("Did not locate a GroupAndVariation with Non-Event Group = " + nonEventGroup + 
                " (Event Group = " + eventGroup + " and variation = " + variation + ")");
        }

        
        /// <summary>
        /// Since we don't know if we comparing to the master or event groups, this function is our
        /// catch all to tie them together
        /// </summary>
        /// <param name="nonEventGroup"></param>
        /// <returns></returns>
        public static int GetMatchingEventGroup(int nonEventGroup)
        {
            // 0 is the result for every group not listed below. No table entry uses group 0, so
            // lookups using the result find nothing or throw.
            int eventGroup = 0;

            switch (nonEventGroup)
            {
                // Only these five groups have a mapping: 1 to 2, 10 to 11, 20 to 22, 30 to 32 and
                // 40 to 42. Any other input, including event groups themselves, gives 0.
                case 1:
                    eventGroup = 2;
                    break;

                case 10:
                    eventGroup = 11;
                    break;

                case 20:
                    eventGroup = 22;
                    break;

                case 30:
                    eventGroup = 32;
                    break;

                case 40:
                    eventGroup = 42;
                    break;

                default: // Leaves eventGroup = 0 which should trip errors
                    break;
            }

            return eventGroup;
        }


        /// <summary>
        ///  Returns true if any event GV in the list uses the given group
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool IsEventGroup(int group)
        {
            bool returnValue = false;

            // Searches the full list rather than the event-only list. The result is the same,
            // because only event entries can set the result to true.
            List<GroupAndVariation> gvs = GetListOfAllGroupAndVariations();

            // The loop does not stop at the first hit, so every entry is examined on each call.
            // With the table as built, the result is true only for 30, 31 and 32. Group 31 and 32
            // count as event groups even though they also have non-event entries.
            foreach (GroupAndVariation gv in gvs)
            {
                if (gv.Group == group)
                {
                    if (gv.IsForEvent == true)
                        returnValue = true;
                }
            }

            return returnValue;
        }
    }
}
