/*
 * Holds four static tables of PointInfo, one per point kind, where each entry's array position is
 * the point number, and uses them to answer firmware questions about an RTU. Every entry is built
 * when the class is first initialised, from strings read out of StringResources and integers read
 * out of ConstantResources by numeric key. VersionPointIntroduced picks a table from the point
 * type, indexes it by point number and returns the firmware property that matches the RTU's
 * concrete class. LatestFirmware reads one entry counted back from the end of each table for the
 * RTU's family and keeps the largest value found. NetworkTechnologyString and FirmwareIsBeta do
 * not touch the tables: they parse part of a firmware version string and compare it with resource
 * constants, either to choose which point's value to show or to return a flag.
 */
using System;
using System.Collections.Generic;
using Support;

namespace Medina
{
    /// <summary>
    /// Static class, so LatestFirmware and NetworkTechnologyString can be called as extension
    /// methods on any Rtu, and everything else is reached through the type name. The four arrays
    /// are shared by the whole process. readonly fixes each array reference but not its elements,
    /// so a write to an element from anywhere changes what every later lookup returns. The arrays
    /// are filled in declaration order when the type is first used. If a ReadString or ReadInt32
    /// call throws during that step, it surfaces as a TypeInitializationException on first use of
    /// any member, including the methods that never read the tables.
    /// </summary>
    public static class HelperSupportedPoints
    {
        /// <summary>
        /// Table shared by PointType.Digital and PointType.DoubleDigital and indexed by point
        /// number. The trailing two-digit comments give each entry's index, 00 to 25, so the table
        /// holds 26 entries. Every entry passes, in this order: a string, three integers, a
        /// PointNature cast from an integer, and a fifth string, all read from resources; the sixth
        /// string is either "" or also read from resources. Inserting, removing or reordering
        /// entries shifts the point number of every later entry and changes which entry
        /// LatestFirmware reads from the end. Each entry has its own integer keys, but string keys
        /// can be shared: entries 07 and 08 both use key 2154 for the fifth string, so editing that
        /// resource changes both.
        /// </summary>
        public static readonly PointInfo[] DigitalInfo =
            new[]
            {
                new PointInfo(
                    StringResources.ReadString(1418), ConstantResources.ReadInt32(1060),
                    ConstantResources.ReadInt32(1064), ConstantResources.ReadInt32(1068),
                    (PointNature)ConstantResources.ReadInt32(1072),  // 00
                    StringResources.ReadString(1425), ""),
                new PointInfo(
                    StringResources.ReadString(1456), ConstantResources.ReadInt32(1080),
                    ConstantResources.ReadInt32(1084), ConstantResources.ReadInt32(1088),
                    (PointNature)ConstantResources.ReadInt32(1092),  // 01
                    StringResources.ReadString(1463), ""),
                new PointInfo(
                    StringResources.ReadString(1494), ConstantResources.ReadInt32(1100),
                    ConstantResources.ReadInt32(1104), ConstantResources.ReadInt32(1108),
                    (PointNature)ConstantResources.ReadInt32(1112),  // 02
                    StringResources.ReadString(1501), ""),
                new PointInfo(
                    StringResources.ReadString(1532), ConstantResources.ReadInt32(1120),
                    ConstantResources.ReadInt32(1124), ConstantResources.ReadInt32(1128),
                    (PointNature)ConstantResources.ReadInt32(1132),  // 03
                    StringResources.ReadString(1539), ""),
                new PointInfo(
                    StringResources.ReadString(1570), ConstantResources.ReadInt32(1140),
                    ConstantResources.ReadInt32(1144), ConstantResources.ReadInt32(1148),
                    (PointNature)ConstantResources.ReadInt32(1152),  // 04
                    StringResources.ReadString(1577), ""),
                new PointInfo(
                    StringResources.ReadString(1608), ConstantResources.ReadInt32(1160),
                    ConstantResources.ReadInt32(1164), ConstantResources.ReadInt32(1168),
                    (PointNature)ConstantResources.ReadInt32(1172),  // 05
                    StringResources.ReadString(1637),
                    StringResources.ReadString(1750)),
                new PointInfo(
                    StringResources.ReadString(1976), ConstantResources.ReadInt32(1180),
                    ConstantResources.ReadInt32(1184), ConstantResources.ReadInt32(1188),
                    (PointNature)ConstantResources.ReadInt32(1192),  // 06
                    StringResources.ReadString(1999),
                    StringResources.ReadString(2056)),
                new PointInfo(
                    StringResources.ReadString(2147), ConstantResources.ReadInt32(1200),
                    ConstantResources.ReadInt32(1204), ConstantResources.ReadInt32(1208),
                    (PointNature)ConstantResources.ReadInt32(1212),  // 07
                    StringResources.ReadString(2154), ""),
                new PointInfo(
                    StringResources.ReadString(2171), ConstantResources.ReadInt32(1220),
                    ConstantResources.ReadInt32(1224), ConstantResources.ReadInt32(1228),
                    (PointNature)ConstantResources.ReadInt32(1232),  // 08
                    StringResources.ReadString(2154), ""),
                new PointInfo(
                    StringResources.ReadString(2178), ConstantResources.ReadInt32(1240),
                    ConstantResources.ReadInt32(1244), ConstantResources.ReadInt32(1248),
                    (PointNature)ConstantResources.ReadInt32(1252),  // 09
                    StringResources.ReadString(2203),
                    StringResources.ReadString(2308)),
                new PointInfo(
                    StringResources.ReadString(2518), ConstantResources.ReadInt32(1260),
                    ConstantResources.ReadInt32(1264), ConstantResources.ReadInt32(1268),
                    (PointNature)ConstantResources.ReadInt32(1272),  // 10
                    StringResources.ReadString(2541),
                    StringResources.ReadString(2618)),
                new PointInfo(
                    StringResources.ReadString(2798), ConstantResources.ReadInt32(1280),
                    ConstantResources.ReadInt32(1284), ConstantResources.ReadInt32(1288),
                    (PointNature)ConstantResources.ReadInt32(1292),  // 11
                    StringResources.ReadString(2813),
                    StringResources.ReadString(2896)),
                new PointInfo(
                    StringResources.ReadString(3036), ConstantResources.ReadInt32(1300),
                    ConstantResources.ReadInt32(1304), ConstantResources.ReadInt32(1308),
                    (PointNature)ConstantResources.ReadInt32(1312),  // 12
                    StringResources.ReadString(3057),
                    StringResources.ReadString(3126)),
                new PointInfo(
                    StringResources.ReadString(3264), ConstantResources.ReadInt32(1320),
                    ConstantResources.ReadInt32(1324), ConstantResources.ReadInt32(1328),
                    (PointNature)ConstantResources.ReadInt32(1332),  // 13
                    StringResources.ReadString(3291),
                    StringResources.ReadString(3370)),
                new PointInfo(
                    StringResources.ReadString(3534), ConstantResources.ReadInt32(1340),
                    ConstantResources.ReadInt32(1344), ConstantResources.ReadInt32(1348),
                    (PointNature)ConstantResources.ReadInt32(1352),  // 14
                    StringResources.ReadString(3571),
                    StringResources.ReadString(3606) + Environment.NewLine +
                    StringResources.ReadString(3723)),
                new PointInfo(
                    StringResources.ReadString(3842), ConstantResources.ReadInt32(1360),
                    ConstantResources.ReadInt32(1364), ConstantResources.ReadInt32(1368),
                    (PointNature)ConstantResources.ReadInt32(1372),  // 15
                    StringResources.ReadString(3875),
                    StringResources.ReadString(3960)),
                new PointInfo(
                    StringResources.ReadString(4079), ConstantResources.ReadInt32(1380),
                    ConstantResources.ReadInt32(1384), ConstantResources.ReadInt32(1388),
                    (PointNature)ConstantResources.ReadInt32(1392),  // 16
                    StringResources.ReadString(4100), ""),
                new PointInfo(
                    StringResources.ReadString(4145), ConstantResources.ReadInt32(1400),
                    ConstantResources.ReadInt32(1404), ConstantResources.ReadInt32(1408),
                    (PointNature)ConstantResources.ReadInt32(1412),  // 17
                    StringResources.ReadString(4166), ""),
                new PointInfo(
                    StringResources.ReadString(4211), ConstantResources.ReadInt32(1420),
                    ConstantResources.ReadInt32(1424), ConstantResources.ReadInt32(1428),
                    (PointNature)ConstantResources.ReadInt32(1432),  // 18
                    StringResources.ReadString(4232), ""),
                new PointInfo(
                    StringResources.ReadString(4277), ConstantResources.ReadInt32(1440),
                    ConstantResources.ReadInt32(1444), ConstantResources.ReadInt32(1448),
                    (PointNature)ConstantResources.ReadInt32(1452),  // 19
                    StringResources.ReadString(4298), ""),
                new PointInfo(
                    StringResources.ReadString(4343), ConstantResources.ReadInt32(1460),
                    ConstantResources.ReadInt32(1464), ConstantResources.ReadInt32(1468),
                    (PointNature)ConstantResources.ReadInt32(1472),  // 20
                    StringResources.ReadString(4364), ""),
                new PointInfo(
                    StringResources.ReadString(4409), ConstantResources.ReadInt32(1480),
                    ConstantResources.ReadInt32(1484), ConstantResources.ReadInt32(1488),
                    (PointNature)ConstantResources.ReadInt32(1492),  // 21
                    StringResources.ReadString(4430), ""),
                new PointInfo(
                    StringResources.ReadString(4475), ConstantResources.ReadInt32(1500),
                    ConstantResources.ReadInt32(1504), ConstantResources.ReadInt32(1508),
                    (PointNature)ConstantResources.ReadInt32(1512),  // 22
                    StringResources.ReadString(4496), ""),
                new PointInfo(
                    StringResources.ReadString(4541), ConstantResources.ReadInt32(1520),
                    ConstantResources.ReadInt32(1524), ConstantResources.ReadInt32(1528),
                    (PointNature)ConstantResources.ReadInt32(1532),  // 23
                    StringResources.ReadString(4562), ""),
                new PointInfo(
                    StringResources.ReadString(4607), ConstantResources.ReadInt32(1540),
                    ConstantResources.ReadInt32(1544), ConstantResources.ReadInt32(1548),
                    (PointNature)ConstantResources.ReadInt32(1552),  // 24
                    StringResources.ReadString(4628), ""),
                new PointInfo(
                    StringResources.ReadString(4673), ConstantResources.ReadInt32(1560),
                    ConstantResources.ReadInt32(1564), ConstantResources.ReadInt32(1568),
                    (PointNature)ConstantResources.ReadInt32(1572),  // 25
                    StringResources.ReadString(4694), ""),
            };

        /// <summary>
        /// Table for PointType.Analogue, indexed by point number from 00 to 69, so it holds 70
        /// entries and is the longest of the four. For several entries the sixth string is built
        /// from many resources joined by Environment.NewLine. Entries 12, 23, 28, 40 and 49 start
        /// that joined text with the same key they pass as the fifth argument, so the fifth string
        /// reappears as its first line. Entry 12's joined text is the only one that ends with a
        /// trailing Environment.NewLine. Some keys are shared with DigitalInfo: entry 04's fifth
        /// string uses key 2154, entry 09's first string uses key 3036 (as DigitalInfo entry 12
        /// does), and entry 49's first string uses key 3534 (as DigitalInfo entry 14 does).
        /// </summary>
        public static readonly PointInfo[] AnalogueInfo =
            new[]
            {
                new PointInfo(
                    StringResources.ReadString(4739), ConstantResources.ReadInt32(1584),
                    ConstantResources.ReadInt32(1588), ConstantResources.ReadInt32(1592),
                    (PointNature)ConstantResources.ReadInt32(1596),  //00
                    StringResources.ReadString(4746), ""),
                new PointInfo(
                    StringResources.ReadString(4779), ConstantResources.ReadInt32(1604),
                    ConstantResources.ReadInt32(1608), ConstantResources.ReadInt32(1612),
                    (PointNature)ConstantResources.ReadInt32(1616),  //01
                    StringResources.ReadString(4786), ""),
                new PointInfo(
                    StringResources.ReadString(4819), ConstantResources.ReadInt32(1624),
                    ConstantResources.ReadInt32(1628), ConstantResources.ReadInt32(1632),
                    (PointNature)ConstantResources.ReadInt32(1636),  //02
                    StringResources.ReadString(4826), ""),
                new PointInfo(
                    StringResources.ReadString(4859), ConstantResources.ReadInt32(1644),
                    ConstantResources.ReadInt32(1648), ConstantResources.ReadInt32(1652),
                    (PointNature)ConstantResources.ReadInt32(1656),  //03
                    StringResources.ReadString(4866), ""),
                new PointInfo(
                    StringResources.ReadString(4899), ConstantResources.ReadInt32(1664),
                    ConstantResources.ReadInt32(1668), ConstantResources.ReadInt32(1672),
                    (PointNature)ConstantResources.ReadInt32(1676),  //04
                    StringResources.ReadString(2154), ""),
                new PointInfo(
                    StringResources.ReadString(4906), ConstantResources.ReadInt32(1684),
                    ConstantResources.ReadInt32(1688), ConstantResources.ReadInt32(1692),
                    (PointNature)ConstantResources.ReadInt32(1696),  //05
                    StringResources.ReadString(4929), ""),
                new PointInfo(
                    StringResources.ReadString(4994), ConstantResources.ReadInt32(1704),
                    ConstantResources.ReadInt32(1708), ConstantResources.ReadInt32(1712),
                    (PointNature)ConstantResources.ReadInt32(1716),  //06
                    StringResources.ReadString(5025), ""),
                new PointInfo(
                    StringResources.ReadString(5074), ConstantResources.ReadInt32(1724),
                    ConstantResources.ReadInt32(1728), ConstantResources.ReadInt32(1732),
                    (PointNature)ConstantResources.ReadInt32(1736),  //07
                    StringResources.ReadString(5107), ""),
                new PointInfo(
                    StringResources.ReadString(5154), ConstantResources.ReadInt32(1744),
                    ConstantResources.ReadInt32(1748), ConstantResources.ReadInt32(1752),
                    (PointNature)ConstantResources.ReadInt32(1756),  //08
                    StringResources.ReadString(5197), ""),
                new PointInfo(
                    StringResources.ReadString(3036), ConstantResources.ReadInt32(1764),
                    ConstantResources.ReadInt32(1768), ConstantResources.ReadInt32(1772),
                    (PointNature)ConstantResources.ReadInt32(1776),  //09
                    StringResources.ReadString(5240), ""),
                new PointInfo(
                    StringResources.ReadString(5287), ConstantResources.ReadInt32(1784),
                    ConstantResources.ReadInt32(1788), ConstantResources.ReadInt32(1792),
                    (PointNature)ConstantResources.ReadInt32(1796),  //10
                    StringResources.ReadString(5330),
                    StringResources.ReadString(5391)),
                new PointInfo(
                    StringResources.ReadString(5518), ConstantResources.ReadInt32(1804),
                    ConstantResources.ReadInt32(1808), ConstantResources.ReadInt32(1812),
                    (PointNature)ConstantResources.ReadInt32(1816),  //11
                    StringResources.ReadString(5559),
                    StringResources.ReadString(5618)),
                new PointInfo(
                    StringResources.ReadString(5741), ConstantResources.ReadInt32(1824),
                    ConstantResources.ReadInt32(1828), ConstantResources.ReadInt32(1832),
                    (PointNature)ConstantResources.ReadInt32(1836),  //12
                    StringResources.ReadString(5772),
                    StringResources.ReadString(5772) + Environment.NewLine +
                    StringResources.ReadString(5885) + Environment.NewLine +
                    StringResources.ReadString(5898) + Environment.NewLine +
                    StringResources.ReadString(5963) + Environment.NewLine +
                    StringResources.ReadString(6032) + Environment.NewLine +
                    StringResources.ReadString(6093) + Environment.NewLine +
                    StringResources.ReadString(6154) + Environment.NewLine +
                    StringResources.ReadString(6223) + Environment.NewLine +
                    StringResources.ReadString(6302) + Environment.NewLine +
                    StringResources.ReadString(6377) + Environment.NewLine +
                    StringResources.ReadString(6430) + Environment.NewLine +
                    StringResources.ReadString(6489) + Environment.NewLine +
                    StringResources.ReadString(6548) + Environment.NewLine +
                    StringResources.ReadString(6645) + Environment.NewLine +
                    StringResources.ReadString(6718) + Environment.NewLine +
                    StringResources.ReadString(6799) + Environment.NewLine +
                    StringResources.ReadString(6880) + Environment.NewLine +
                    StringResources.ReadString(6949) + Environment.NewLine +
                    StringResources.ReadString(7026) + Environment.NewLine +
                    StringResources.ReadString(7127) + Environment.NewLine +
                    StringResources.ReadString(7230) + Environment.NewLine +
                    StringResources.ReadString(7307) + Environment.NewLine +
                    StringResources.ReadString(7358) + Environment.NewLine +
                    StringResources.ReadString(7407) + Environment.NewLine +
                    StringResources.ReadString(7480) + Environment.NewLine +
                    StringResources.ReadString(7551) + Environment.NewLine +
                    StringResources.ReadString(7632) + Environment.NewLine +
                    StringResources.ReadString(7711) + Environment.NewLine +
                    StringResources.ReadString(7776) + Environment.NewLine +
                    StringResources.ReadString(7847) + Environment.NewLine +
                    StringResources.ReadString(7922) + Environment.NewLine +
                    StringResources.ReadString(7981) + Environment.NewLine +
                    StringResources.ReadString(8044) + Environment.NewLine),
                new PointInfo(
                    StringResources.ReadString(8117), ConstantResources.ReadInt32(2112),
                    ConstantResources.ReadInt32(2116), ConstantResources.ReadInt32(2120),
                    (PointNature)ConstantResources.ReadInt32(2124),  //13
                    StringResources.ReadString(8152),
                    StringResources.ReadString(8219) + Environment.NewLine +
                    StringResources.ReadString(8401) + Environment.NewLine +
                    StringResources.ReadString(8577) + Environment.NewLine +
                    StringResources.ReadString(8644) + Environment.NewLine +
                    StringResources.ReadString(8683) + Environment.NewLine +
                    StringResources.ReadString(8742) + Environment.NewLine +
                    StringResources.ReadString(8789) + Environment.NewLine +
                    StringResources.ReadString(8812)),
                new PointInfo(
                    StringResources.ReadString(8857), ConstantResources.ReadInt32(2196),
                    ConstantResources.ReadInt32(2200), ConstantResources.ReadInt32(2204),
                    (PointNature)ConstantResources.ReadInt32(2208),  //14
                    StringResources.ReadString(8894),
                    StringResources.ReadString(8965) + Environment.NewLine +
                    StringResources.ReadString(9115)),
                new PointInfo(
                    StringResources.ReadString(9319), ConstantResources.ReadInt32(2216),
                    ConstantResources.ReadInt32(2220), ConstantResources.ReadInt32(2224),
                    (PointNature)ConstantResources.ReadInt32(2228),  //15
                    StringResources.ReadString(9362), ""),
                new PointInfo(
                    StringResources.ReadString(9457), ConstantResources.ReadInt32(2236),
                    ConstantResources.ReadInt32(2240), ConstantResources.ReadInt32(2244),
                    (PointNature)ConstantResources.ReadInt32(2248),  //16
                    StringResources.ReadString(9464), ""),
                new PointInfo(
                    StringResources.ReadString(9503), ConstantResources.ReadInt32(2256),
                    ConstantResources.ReadInt32(2260), ConstantResources.ReadInt32(2264),
                    (PointNature)ConstantResources.ReadInt32(2268),  //17
                    StringResources.ReadString(9510), ""),
                new PointInfo(
                    StringResources.ReadString(9549), ConstantResources.ReadInt32(2276),
                    ConstantResources.ReadInt32(2280), ConstantResources.ReadInt32(2284),
                    (PointNature)ConstantResources.ReadInt32(2288),  //18
                    StringResources.ReadString(9572),
                    StringResources.ReadString(9637) + Environment.NewLine +
                    StringResources.ReadString(9809) + Environment.NewLine +
                    StringResources.ReadString(9852) + Environment.NewLine +
                    StringResources.ReadString(9990) + Environment.NewLine +
                    StringResources.ReadString(10186) + Environment.NewLine +
                    StringResources.ReadString(10328)),
                new PointInfo(
                    StringResources.ReadString(10375), ConstantResources.ReadInt32(2344),
                    ConstantResources.ReadInt32(2348), ConstantResources.ReadInt32(2352),
                    (PointNature)ConstantResources.ReadInt32(2356),  //19
                    StringResources.ReadString(10424),
                    StringResources.ReadString(10513)),
                new PointInfo(
                    StringResources.ReadString(10711), ConstantResources.ReadInt32(2364),
                    ConstantResources.ReadInt32(2368), ConstantResources.ReadInt32(2372),
                    (PointNature)ConstantResources.ReadInt32(2376),  //20
                    StringResources.ReadString(10760),
                    StringResources.ReadString(10849)),
                new PointInfo(
                    StringResources.ReadString(11047), ConstantResources.ReadInt32(2384),
                    ConstantResources.ReadInt32(2388), ConstantResources.ReadInt32(2392),
                    (PointNature)ConstantResources.ReadInt32(2396),  //21
                    StringResources.ReadString(11064),
                    StringResources.ReadString(11105) + Environment.NewLine +
                    StringResources.ReadString(11307) + Environment.NewLine +
                    StringResources.ReadString(11414) + Environment.NewLine +
                    StringResources.ReadString(11564) + Environment.NewLine +
                    StringResources.ReadString(11714) + Environment.NewLine +
                    StringResources.ReadString(11864) + Environment.NewLine +
                    StringResources.ReadString(11977) + Environment.NewLine +
                    StringResources.ReadString(12113) + Environment.NewLine +
                    StringResources.ReadString(12206) + Environment.NewLine +
                    StringResources.ReadString(12299) + Environment.NewLine +
                    StringResources.ReadString(12435) + Environment.NewLine +
                    StringResources.ReadString(12528) + Environment.NewLine +
                    StringResources.ReadString(12625) + Environment.NewLine +
                    StringResources.ReadString(12746) + Environment.NewLine +
                    StringResources.ReadString(12878)),
                new PointInfo(
                    StringResources.ReadString(12983), ConstantResources.ReadInt32(2524),
                    ConstantResources.ReadInt32(2528), ConstantResources.ReadInt32(2532),
                    (PointNature)ConstantResources.ReadInt32(2536),  //22
                    StringResources.ReadString(13006),
                    StringResources.ReadString(13061) + Environment.NewLine +
                    StringResources.ReadString(13178) + Environment.NewLine +
                    StringResources.ReadString(13259) + Environment.NewLine +
                    StringResources.ReadString(13350) + Environment.NewLine +
                    StringResources.ReadString(13437) + Environment.NewLine +
                    StringResources.ReadString(13510) + Environment.NewLine +
                    StringResources.ReadString(13593)),
                new PointInfo(
                    StringResources.ReadString(13672), ConstantResources.ReadInt32(2600),
                    ConstantResources.ReadInt32(2604), ConstantResources.ReadInt32(2608),
                    (PointNature)ConstantResources.ReadInt32(2612),  //23
                    StringResources.ReadString(13693),
                    StringResources.ReadString(13693) + Environment.NewLine +
                    StringResources.ReadString(13778) + Environment.NewLine +
                    StringResources.ReadString(13801) + Environment.NewLine +
                    StringResources.ReadString(13820) + Environment.NewLine +
                    StringResources.ReadString(13845) + Environment.NewLine +
                    StringResources.ReadString(13870)),
                new PointInfo(
                    StringResources.ReadString(13917), ConstantResources.ReadInt32(2668),
                    ConstantResources.ReadInt32(2672), ConstantResources.ReadInt32(2676),
                    (PointNature)ConstantResources.ReadInt32(2680),  //24
                    StringResources.ReadString(13948),
                    StringResources.ReadString(14001)),
                new PointInfo(
                    StringResources.ReadString(14082), ConstantResources.ReadInt32(2688),
                    ConstantResources.ReadInt32(2692), ConstantResources.ReadInt32(2696),
                    (PointNature)ConstantResources.ReadInt32(2700),  //25
                    StringResources.ReadString(14113),
                    StringResources.ReadString(14166)),
                new PointInfo(
                    StringResources.ReadString(14247), ConstantResources.ReadInt32(2708),
                    ConstantResources.ReadInt32(2712), ConstantResources.ReadInt32(2716),
                    (PointNature)ConstantResources.ReadInt32(2720),  //26
                    StringResources.ReadString(14278),
                    StringResources.ReadString(14331)),
                new PointInfo(
                    StringResources.ReadString(14412), ConstantResources.ReadInt32(2728),
                    ConstantResources.ReadInt32(2732), ConstantResources.ReadInt32(2736),
                    (PointNature)ConstantResources.ReadInt32(2740),  //27
                    StringResources.ReadString(14443),
                    StringResources.ReadString(14496)),
                new PointInfo(
                    StringResources.ReadString(14577), ConstantResources.ReadInt32(2748),
                    ConstantResources.ReadInt32(2752), ConstantResources.ReadInt32(2756),
                    (PointNature)ConstantResources.ReadInt32(2760),  //28
                    StringResources.ReadString(14612),
                    StringResources.ReadString(14612) + Environment.NewLine +
                    StringResources.ReadString(14719) + Environment.NewLine +
                    StringResources.ReadString(14744) + Environment.NewLine +
                    StringResources.ReadString(14799) + Environment.NewLine +
                    StringResources.ReadString(14862) + Environment.NewLine +
                    StringResources.ReadString(14921) + Environment.NewLine +
                    StringResources.ReadString(14984) + Environment.NewLine +
                    StringResources.ReadString(15045) + Environment.NewLine +
                    StringResources.ReadString(15102) + Environment.NewLine +
                    StringResources.ReadString(15165) + Environment.NewLine +
                    StringResources.ReadString(15226) + Environment.NewLine +
                    StringResources.ReadString(15277) + Environment.NewLine +
                    StringResources.ReadString(15344) + Environment.NewLine +
                    StringResources.ReadString(15411) + Environment.NewLine +
                    StringResources.ReadString(15478) + Environment.NewLine +
                    StringResources.ReadString(15521) + Environment.NewLine +
                    StringResources.ReadString(15586) + Environment.NewLine +
                    StringResources.ReadString(15645) + Environment.NewLine +
                    StringResources.ReadString(15720) + Environment.NewLine +
                    StringResources.ReadString(15799) + Environment.NewLine +
                    StringResources.ReadString(15894) + Environment.NewLine +
                    StringResources.ReadString(16001) + Environment.NewLine +
                    StringResources.ReadString(16074) + Environment.NewLine +
                    StringResources.ReadString(16167) + Environment.NewLine +
                    StringResources.ReadString(16212) + Environment.NewLine +
                    StringResources.ReadString(16348) + Environment.NewLine +
                    StringResources.ReadString(16467) + Environment.NewLine +
                    StringResources.ReadString(16562) + Environment.NewLine +
                    StringResources.ReadString(16649) + Environment.NewLine +
                    StringResources.ReadString(16756) + Environment.NewLine +
                    StringResources.ReadString(16837) + Environment.NewLine +
                    StringResources.ReadString(16894) + Environment.NewLine +
                    StringResources.ReadString(16943) + Environment.NewLine +
                    StringResources.ReadString(16994) + Environment.NewLine +
                    StringResources.ReadString(17075) + Environment.NewLine +
                    StringResources.ReadString(17182) + Environment.NewLine +
                    StringResources.ReadString(17297) + Environment.NewLine +
                    StringResources.ReadString(17380) + Environment.NewLine +
                    StringResources.ReadString(17453) + Environment.NewLine +
                    StringResources.ReadString(17524) + Environment.NewLine +
                    StringResources.ReadString(17593) + Environment.NewLine +
                    StringResources.ReadString(17658) + Environment.NewLine +
                    StringResources.ReadString(17743) + Environment.NewLine +
                    StringResources.ReadString(17816)),
                new PointInfo(
                    StringResources.ReadString(17893), ConstantResources.ReadInt32(3120),
                    ConstantResources.ReadInt32(3124), ConstantResources.ReadInt32(3128),
                    (PointNature)ConstantResources.ReadInt32(3132),  //29
                    StringResources.ReadString(17914), ""),
                new PointInfo(
                    StringResources.ReadString(17961), ConstantResources.ReadInt32(3140),
                    ConstantResources.ReadInt32(3144), ConstantResources.ReadInt32(3148),
                    (PointNature)ConstantResources.ReadInt32(3152),  //30
                    StringResources.ReadString(17982), ""),
                new PointInfo(
                    StringResources.ReadString(18029), ConstantResources.ReadInt32(3160),
                    ConstantResources.ReadInt32(3164), ConstantResources.ReadInt32(3168),
                    (PointNature)ConstantResources.ReadInt32(3172),  //31
                    StringResources.ReadString(18050), ""),
                new PointInfo(
                    StringResources.ReadString(18097), ConstantResources.ReadInt32(3180),
                    ConstantResources.ReadInt32(3184), ConstantResources.ReadInt32(3188),
                    (PointNature)ConstantResources.ReadInt32(3192),  //32
                    StringResources.ReadString(18118), ""),
                new PointInfo(
                    StringResources.ReadString(18165), ConstantResources.ReadInt32(3200),
                    ConstantResources.ReadInt32(3204), ConstantResources.ReadInt32(3208),
                    (PointNature)ConstantResources.ReadInt32(3212),  //33
                    StringResources.ReadString(18186), ""),
                new PointInfo(
                    StringResources.ReadString(18233), ConstantResources.ReadInt32(3220),
                    ConstantResources.ReadInt32(3224), ConstantResources.ReadInt32(3228),
                    (PointNature)ConstantResources.ReadInt32(3232),  //34
                    StringResources.ReadString(18254), ""),
                new PointInfo(
                    StringResources.ReadString(18301), ConstantResources.ReadInt32(3240),
                    ConstantResources.ReadInt32(3244), ConstantResources.ReadInt32(3248),
                    (PointNature)ConstantResources.ReadInt32(3252),  //35
                    StringResources.ReadString(18322), ""),
                new PointInfo(
                    StringResources.ReadString(18369), ConstantResources.ReadInt32(3260),
                    ConstantResources.ReadInt32(3264), ConstantResources.ReadInt32(3268),
                    (PointNature)ConstantResources.ReadInt32(3272),  //36
                    StringResources.ReadString(18390), ""),
                new PointInfo(
                    StringResources.ReadString(18437), ConstantResources.ReadInt32(3280),
                    ConstantResources.ReadInt32(3284), ConstantResources.ReadInt32(3288),
                    (PointNature)ConstantResources.ReadInt32(3292),  //37
                    StringResources.ReadString(18458), ""),
                new PointInfo(
                    StringResources.ReadString(18505), ConstantResources.ReadInt32(3300),
                    ConstantResources.ReadInt32(3304), ConstantResources.ReadInt32(3308),
                    (PointNature)ConstantResources.ReadInt32(3312),  //38
                    StringResources.ReadString(18526), ""),
                new PointInfo(
                    StringResources.ReadString(18573), ConstantResources.ReadInt32(3320),
                    ConstantResources.ReadInt32(3324), ConstantResources.ReadInt32(3328),
                    (PointNature)ConstantResources.ReadInt32(3332),  //39
                    StringResources.ReadString(18604), ""),
                new PointInfo(
                    StringResources.ReadString(18725), ConstantResources.ReadInt32(3340),
                    ConstantResources.ReadInt32(3344), ConstantResources.ReadInt32(3348),
                    (PointNature)ConstantResources.ReadInt32(3352),  //40
                    StringResources.ReadString(18742),
                    StringResources.ReadString(18742) + Environment.NewLine +
                    StringResources.ReadString(18803) + Environment.NewLine +
                    StringResources.ReadString(18864)),
                new PointInfo(
                    StringResources.ReadString(18937), ConstantResources.ReadInt32(3384),
                    ConstantResources.ReadInt32(3388), ConstantResources.ReadInt32(3392),
                    (PointNature)ConstantResources.ReadInt32(3396),  //41
                    StringResources.ReadString(18968),
                    StringResources.ReadString(19039)),
                new PointInfo(
                    StringResources.ReadString(19136), ConstantResources.ReadInt32(3404),
                    ConstantResources.ReadInt32(3408), ConstantResources.ReadInt32(3412),
                    (PointNature)ConstantResources.ReadInt32(3416),  //42
                    StringResources.ReadString(19167),
                    StringResources.ReadString(19238)),
                new PointInfo(
                    StringResources.ReadString(19335), ConstantResources.ReadInt32(3424),
                    ConstantResources.ReadInt32(3428), ConstantResources.ReadInt32(3432),
                    (PointNature)ConstantResources.ReadInt32(3436),  //43
                    StringResources.ReadString(19366),
                    StringResources.ReadString(19437)),
                new PointInfo(
                    StringResources.ReadString(19534), ConstantResources.ReadInt32(3444),
                    ConstantResources.ReadInt32(3448), ConstantResources.ReadInt32(3452),
                    (PointNature)ConstantResources.ReadInt32(3456),  //44
                    StringResources.ReadString(19565),
                    StringResources.ReadString(19636)),
                new PointInfo(
                    StringResources.ReadString(19733), ConstantResources.ReadInt32(3464),
                    ConstantResources.ReadInt32(3468), ConstantResources.ReadInt32(3472),
                    (PointNature)ConstantResources.ReadInt32(3476),  //45
                    StringResources.ReadString(19764),
                    StringResources.ReadString(19835)),
                new PointInfo(
                    StringResources.ReadString(19932), ConstantResources.ReadInt32(3484),
                    ConstantResources.ReadInt32(3488), ConstantResources.ReadInt32(3492),
                    (PointNature)ConstantResources.ReadInt32(3496),  //46
                    StringResources.ReadString(19973),
                    StringResources.ReadString(20020)),
                new PointInfo(
                    StringResources.ReadString(20194), ConstantResources.ReadInt32(3504),
                    ConstantResources.ReadInt32(3508), ConstantResources.ReadInt32(3512),
                    (PointNature)ConstantResources.ReadInt32(3516),  //47
                    StringResources.ReadString(20217), ""),
                new PointInfo(
                    StringResources.ReadString(20272), ConstantResources.ReadInt32(3524),
                    ConstantResources.ReadInt32(3528), ConstantResources.ReadInt32(3532),
                    (PointNature)ConstantResources.ReadInt32(3536),  //48
                    StringResources.ReadString(20303), ""),
                new PointInfo(
                    StringResources.ReadString(3534), ConstantResources.ReadInt32(3544),
                    ConstantResources.ReadInt32(3548), ConstantResources.ReadInt32(3552),
                    (PointNature)ConstantResources.ReadInt32(3556),  //49
                    StringResources.ReadString(20372),
                    StringResources.ReadString(20372) + Environment.NewLine +
                    StringResources.ReadString(20445) + Environment.NewLine +
                    StringResources.ReadString(20468) + Environment.NewLine +
                    StringResources.ReadString(20491) + Environment.NewLine +
                    StringResources.ReadString(20508) + Environment.NewLine +
                    StringResources.ReadString(20531) + Environment.NewLine +
                    StringResources.ReadString(20558)),
                new PointInfo(
                    StringResources.ReadString(20585), ConstantResources.ReadInt32(3620),
                    ConstantResources.ReadInt32(3624), ConstantResources.ReadInt32(3628),
                    (PointNature)ConstantResources.ReadInt32(3632),  //50
                    StringResources.ReadString(20608), ""),
                new PointInfo(
                    StringResources.ReadString(20657), ConstantResources.ReadInt32(3640),
                    ConstantResources.ReadInt32(3644), ConstantResources.ReadInt32(3648),
                    (PointNature)ConstantResources.ReadInt32(3652),  //51
                    StringResources.ReadString(20680), ""),
                new PointInfo(
                    StringResources.ReadString(20729), ConstantResources.ReadInt32(3660),
                    ConstantResources.ReadInt32(3664), ConstantResources.ReadInt32(3668),
                    (PointNature)ConstantResources.ReadInt32(3672),  //52
                    StringResources.ReadString(20752), ""),
                new PointInfo(
                    StringResources.ReadString(20801), ConstantResources.ReadInt32(3680),
                    ConstantResources.ReadInt32(3684), ConstantResources.ReadInt32(3688),
                    (PointNature)ConstantResources.ReadInt32(3692),  //53
                    StringResources.ReadString(20824), ""),
                new PointInfo(
                    StringResources.ReadString(20873), ConstantResources.ReadInt32(3700),
                    ConstantResources.ReadInt32(3704), ConstantResources.ReadInt32(3708),
                    (PointNature)ConstantResources.ReadInt32(3712),  //54
                    StringResources.ReadString(20896), ""),
                new PointInfo(
                    StringResources.ReadString(20945), ConstantResources.ReadInt32(3720),
                    ConstantResources.ReadInt32(3724), ConstantResources.ReadInt32(3728),
                    (PointNature)ConstantResources.ReadInt32(3732),  //55
                    StringResources.ReadString(20968), ""),
                new PointInfo(
                    StringResources.ReadString(21017), ConstantResources.ReadInt32(3740),
                    ConstantResources.ReadInt32(3744), ConstantResources.ReadInt32(3748),
                    (PointNature)ConstantResources.ReadInt32(3752),  //56
                    StringResources.ReadString(21040), ""),
                new PointInfo(
                    StringResources.ReadString(21089), ConstantResources.ReadInt32(3760),
                    ConstantResources.ReadInt32(3764), ConstantResources.ReadInt32(3768),
                    (PointNature)ConstantResources.ReadInt32(3772),  //57
                    StringResources.ReadString(21112), ""),
                new PointInfo(
                    StringResources.ReadString(21161), ConstantResources.ReadInt32(3780),
                    ConstantResources.ReadInt32(3784), ConstantResources.ReadInt32(3788),
                    (PointNature)ConstantResources.ReadInt32(3792),  //58
                    StringResources.ReadString(21184), ""),
                new PointInfo(
                    StringResources.ReadString(21233), ConstantResources.ReadInt32(3800),
                    ConstantResources.ReadInt32(3804), ConstantResources.ReadInt32(3808),
                    (PointNature)ConstantResources.ReadInt32(3812),  //59
                    StringResources.ReadString(21256), ""),
                new PointInfo(
                    StringResources.ReadString(21305), ConstantResources.ReadInt32(3820),
                    ConstantResources.ReadInt32(3824), ConstantResources.ReadInt32(3828),
                    (PointNature)ConstantResources.ReadInt32(3832),  //60
                    StringResources.ReadString(21328), ""),
                new PointInfo(
                    StringResources.ReadString(21377), ConstantResources.ReadInt32(3840),
                    ConstantResources.ReadInt32(3844), ConstantResources.ReadInt32(3848),
                    (PointNature)ConstantResources.ReadInt32(3852),  //61
                    StringResources.ReadString(21400), ""),
                new PointInfo(
                    StringResources.ReadString(21449), ConstantResources.ReadInt32(3860),
                    ConstantResources.ReadInt32(3864), ConstantResources.ReadInt32(3868),
                    (PointNature)ConstantResources.ReadInt32(3872),  //62
                    StringResources.ReadString(21472), ""),
                new PointInfo(
                    StringResources.ReadString(21521), ConstantResources.ReadInt32(3880),
                    ConstantResources.ReadInt32(3884), ConstantResources.ReadInt32(3888),
                    (PointNature)ConstantResources.ReadInt32(3892),  //63
                    StringResources.ReadString(21544), ""),
                new PointInfo(
                    StringResources.ReadString(21593), ConstantResources.ReadInt32(3900),
                    ConstantResources.ReadInt32(3904), ConstantResources.ReadInt32(3908),
                    (PointNature)ConstantResources.ReadInt32(3912),  //64
                    StringResources.ReadString(21616), ""),
                new PointInfo(
                    StringResources.ReadString(21665), ConstantResources.ReadInt32(3920),
                    ConstantResources.ReadInt32(3924), ConstantResources.ReadInt32(3928),
                    (PointNature)ConstantResources.ReadInt32(3932),  //65
                    StringResources.ReadString(21688), ""),
                new PointInfo(
                    StringResources.ReadString(21737), ConstantResources.ReadInt32(3940),
                    ConstantResources.ReadInt32(3944), ConstantResources.ReadInt32(3948),
                    (PointNature)ConstantResources.ReadInt32(3952),  //66
                    StringResources.ReadString(21760), ""),
                new PointInfo(
                    StringResources.ReadString(21809), ConstantResources.ReadInt32(3960),
                    ConstantResources.ReadInt32(3964), ConstantResources.ReadInt32(3968),
                    (PointNature)ConstantResources.ReadInt32(3972),  //67
                    StringResources.ReadString(21832), ""),
                new PointInfo(
                    StringResources.ReadString(21881), ConstantResources.ReadInt32(3980),
                    ConstantResources.ReadInt32(3984), ConstantResources.ReadInt32(3988),
                    (PointNature)ConstantResources.ReadInt32(3992),  //68
                    StringResources.ReadString(21904), ""),
                new PointInfo(
                    StringResources.ReadString(21953), ConstantResources.ReadInt32(4000),
                    ConstantResources.ReadInt32(4004), ConstantResources.ReadInt32(4008),
                    (PointNature)ConstantResources.ReadInt32(4012),  //69
                    StringResources.ReadString(21976), ""),
            };

        /// <summary>
        /// Table for PointType.PulseCounter, indexed by point number from 00 to 30, so it holds 31
        /// entries. It is built the same way as the other tables, and each sixth string is either
        /// "" or a single resource. Entries 09 and 10 both pass key 2154 as the fifth string, the
        /// same key several DigitalInfo and AnalogueInfo entries use, so that one resource appears
        /// in all three tables. As in the other tables, the array position is the point number, so
        /// entries must keep their order for VersionPointIntroduced to find the right one.
        /// </summary>
        public static readonly PointInfo[] PulseCounterInfo =
            new[]
            {
                new PointInfo(
                    StringResources.ReadString(22025), ConstantResources.ReadInt32(4024),
                    ConstantResources.ReadInt32(4028), ConstantResources.ReadInt32(4032),
                    (PointNature)ConstantResources.ReadInt32(4036),  // 00
                    StringResources.ReadString(22032), ""),
                new PointInfo(
                    StringResources.ReadString(22063), ConstantResources.ReadInt32(4044),
                    ConstantResources.ReadInt32(4048), ConstantResources.ReadInt32(4052),
                    (PointNature)ConstantResources.ReadInt32(4056),  // 01
                    StringResources.ReadString(22070), ""),
                new PointInfo(
                    StringResources.ReadString(22101), ConstantResources.ReadInt32(4064),
                    ConstantResources.ReadInt32(4068), ConstantResources.ReadInt32(4072),
                    (PointNature)ConstantResources.ReadInt32(4076),  // 02
                    StringResources.ReadString(22108), ""),
                new PointInfo(
                    StringResources.ReadString(22139), ConstantResources.ReadInt32(4084),
                    ConstantResources.ReadInt32(4088), ConstantResources.ReadInt32(4092),
                    (PointNature)ConstantResources.ReadInt32(4096),  // 03
                    StringResources.ReadString(22146), ""),
                new PointInfo(
                    StringResources.ReadString(22177), ConstantResources.ReadInt32(4104),
                    ConstantResources.ReadInt32(4108), ConstantResources.ReadInt32(4112),
                    (PointNature)ConstantResources.ReadInt32(4116),  // 04
                    StringResources.ReadString(22184),
                    StringResources.ReadString(22215)),
                new PointInfo(
                    StringResources.ReadString(22304), ConstantResources.ReadInt32(4124),
                    ConstantResources.ReadInt32(4128), ConstantResources.ReadInt32(4132),
                    (PointNature)ConstantResources.ReadInt32(4136),  // 05
                    StringResources.ReadString(22339),
                    StringResources.ReadString(22442)),
                new PointInfo(
                    StringResources.ReadString(22660), ConstantResources.ReadInt32(4144),
                    ConstantResources.ReadInt32(4148), ConstantResources.ReadInt32(4152),
                    (PointNature)ConstantResources.ReadInt32(4156),  // 06
                    StringResources.ReadString(22705),
                    StringResources.ReadString(22776)),
                new PointInfo(
                    StringResources.ReadString(22922), ConstantResources.ReadInt32(4164),
                    ConstantResources.ReadInt32(4168), ConstantResources.ReadInt32(4172),
                    (PointNature)ConstantResources.ReadInt32(4176),  // 07
                    StringResources.ReadString(22971),
                    StringResources.ReadString(23046)),
                new PointInfo(
                    StringResources.ReadString(23196), ConstantResources.ReadInt32(4184),
                    ConstantResources.ReadInt32(4188), ConstantResources.ReadInt32(4192),
                    (PointNature)ConstantResources.ReadInt32(4196),  // 08
                    StringResources.ReadString(23239),
                    StringResources.ReadString(23320)),
                new PointInfo(
                    StringResources.ReadString(23470), ConstantResources.ReadInt32(4204),
                    ConstantResources.ReadInt32(4208), ConstantResources.ReadInt32(4212),
                    (PointNature)ConstantResources.ReadInt32(4216),  // 09
                    StringResources.ReadString(2154), ""),
                new PointInfo(
                    StringResources.ReadString(23519), ConstantResources.ReadInt32(4224),
                    ConstantResources.ReadInt32(4228), ConstantResources.ReadInt32(4232),
                    (PointNature)ConstantResources.ReadInt32(4236),  // 10
                    StringResources.ReadString(2154), ""),
                new PointInfo(
                    StringResources.ReadString(23568), ConstantResources.ReadInt32(4244),
                    ConstantResources.ReadInt32(4248), ConstantResources.ReadInt32(4252),
                    (PointNature)ConstantResources.ReadInt32(4256),  // 11
                    StringResources.ReadString(23595), ""),
                new PointInfo(
                    StringResources.ReadString(23686), ConstantResources.ReadInt32(4264),
                    ConstantResources.ReadInt32(4268), ConstantResources.ReadInt32(4272),
                    (PointNature)ConstantResources.ReadInt32(4276),  // 12
                    StringResources.ReadString(23709), ""),
                new PointInfo(
                    StringResources.ReadString(23816), ConstantResources.ReadInt32(4284),
                    ConstantResources.ReadInt32(4288), ConstantResources.ReadInt32(4292),
                    (PointNature)ConstantResources.ReadInt32(4296),  // 13
                    StringResources.ReadString(23839), ""),
                new PointInfo(
                    StringResources.ReadString(23948), ConstantResources.ReadInt32(4304),
                    ConstantResources.ReadInt32(4308), ConstantResources.ReadInt32(4312),
                    (PointNature)ConstantResources.ReadInt32(4316),  // 14
                    StringResources.ReadString(23975),
                    StringResources.ReadString(24068)),
                new PointInfo(
                    StringResources.ReadString(24304), ConstantResources.ReadInt32(4324),
                    ConstantResources.ReadInt32(4328), ConstantResources.ReadInt32(4332),
                    (PointNature)ConstantResources.ReadInt32(4336),  // 15
                    StringResources.ReadString(24345),
                    StringResources.ReadString(24452)),
                new PointInfo(
                    StringResources.ReadString(24724), ConstantResources.ReadInt32(4344),
                    ConstantResources.ReadInt32(4348), ConstantResources.ReadInt32(4352),
                    (PointNature)ConstantResources.ReadInt32(4356),  // 16
                    StringResources.ReadString(24745), ""),
                new PointInfo(
                    StringResources.ReadString(24790), ConstantResources.ReadInt32(4364),
                    ConstantResources.ReadInt32(4368), ConstantResources.ReadInt32(4372),
                    (PointNature)ConstantResources.ReadInt32(4376),  // 17
                    StringResources.ReadString(24811), ""),
                new PointInfo(
                    StringResources.ReadString(24856), ConstantResources.ReadInt32(4384),
                    ConstantResources.ReadInt32(4388), ConstantResources.ReadInt32(4392),
                    (PointNature)ConstantResources.ReadInt32(4396),  // 18
                    StringResources.ReadString(24877), ""),
                new PointInfo(
                    StringResources.ReadString(24922), ConstantResources.ReadInt32(4404),
                    ConstantResources.ReadInt32(4408), ConstantResources.ReadInt32(4412),
                    (PointNature)ConstantResources.ReadInt32(4416),  // 19
                    StringResources.ReadString(24943), ""),
                new PointInfo(
                    StringResources.ReadString(24988), ConstantResources.ReadInt32(4424),
                    ConstantResources.ReadInt32(4428), ConstantResources.ReadInt32(4432),
                    (PointNature)ConstantResources.ReadInt32(4436),  // 20
                    StringResources.ReadString(25009), ""),
                new PointInfo(
                    StringResources.ReadString(25054), ConstantResources.ReadInt32(4444),
                    ConstantResources.ReadInt32(4448), ConstantResources.ReadInt32(4452),
                    (PointNature)ConstantResources.ReadInt32(4456),  // 21
                    StringResources.ReadString(25075), ""),
                new PointInfo(
                    StringResources.ReadString(25120), ConstantResources.ReadInt32(4464),
                    ConstantResources.ReadInt32(4468), ConstantResources.ReadInt32(4472),
                    (PointNature)ConstantResources.ReadInt32(4476),  // 22
                    StringResources.ReadString(25141), ""),
                new PointInfo(
                    StringResources.ReadString(25186), ConstantResources.ReadInt32(4484),
                    ConstantResources.ReadInt32(4488), ConstantResources.ReadInt32(4492),
                    (PointNature)ConstantResources.ReadInt32(4496),  // 23
                    StringResources.ReadString(25207), ""),
                new PointInfo(
                    StringResources.ReadString(25252), ConstantResources.ReadInt32(4504),
                    ConstantResources.ReadInt32(4508), ConstantResources.ReadInt32(4512),
                    (PointNature)ConstantResources.ReadInt32(4516),  // 24
                    StringResources.ReadString(25273), ""),
                new PointInfo(
                    StringResources.ReadString(25318), ConstantResources.ReadInt32(4524),
                    ConstantResources.ReadInt32(4528), ConstantResources.ReadInt32(4532),
                    (PointNature)ConstantResources.ReadInt32(4536),  // 25
                    StringResources.ReadString(25339), ""),
                new PointInfo(
                    StringResources.ReadString(25384), ConstantResources.ReadInt32(4544),
                    ConstantResources.ReadInt32(4548), ConstantResources.ReadInt32(4552),
                    (PointNature)ConstantResources.ReadInt32(4556),  // 26
                    StringResources.ReadString(25407), ""),
                new PointInfo(
                    StringResources.ReadString(25486), ConstantResources.ReadInt32(4564),
                    ConstantResources.ReadInt32(4568), ConstantResources.ReadInt32(4572),
                    (PointNature)ConstantResources.ReadInt32(4576),  // 27
                    StringResources.ReadString(25509), ""),
                new PointInfo(
                    StringResources.ReadString(25588), ConstantResources.ReadInt32(4584),
                    ConstantResources.ReadInt32(4588), ConstantResources.ReadInt32(4592),
                    (PointNature)ConstantResources.ReadInt32(4596),  // 28
                    StringResources.ReadString(25611), ""),
                new PointInfo(
                    StringResources.ReadString(25690), ConstantResources.ReadInt32(4604),
                    ConstantResources.ReadInt32(4608), ConstantResources.ReadInt32(4612),
                    (PointNature)ConstantResources.ReadInt32(4616),  // 29
                    StringResources.ReadString(25713), ""),
                new PointInfo(
                    StringResources.ReadString(25792), ConstantResources.ReadInt32(4624),
                    ConstantResources.ReadInt32(4628), ConstantResources.ReadInt32(4632),
                    (PointNature)ConstantResources.ReadInt32(4636),  // 30
                    StringResources.ReadString(25815), ""),
            };

        /// <summary>
        /// Table for PointType.String, indexed by point number from 00 to 13, so it holds 14
        /// entries and is the shortest of the four. Entry 02 is the only one whose sixth string is
        /// read from resources; every other entry passes "". Because LatestFirmware counts back
        /// from infos.Length, appending an entry here changes which entry it reads for this table.
        /// </summary>
        public static readonly PointInfo[] StringInfo =
            new[]
            {
                new PointInfo(
                    StringResources.ReadString(25894), ConstantResources.ReadInt32(4648),
                    ConstantResources.ReadInt32(4652), ConstantResources.ReadInt32(4656),
                    (PointNature)ConstantResources.ReadInt32(4660),  // 00
                    StringResources.ReadString(25921), ""),
                new PointInfo(
                    StringResources.ReadString(25970), ConstantResources.ReadInt32(4668),
                    ConstantResources.ReadInt32(4672), ConstantResources.ReadInt32(4676),
                    (PointNature)ConstantResources.ReadInt32(4680),  // 01
                    StringResources.ReadString(25985), ""),
                new PointInfo(
                    StringResources.ReadString(26090), ConstantResources.ReadInt32(4688),
                    ConstantResources.ReadInt32(4692), ConstantResources.ReadInt32(4696),
                    (PointNature)ConstantResources.ReadInt32(4700),  // 02
                    StringResources.ReadString(26099),
                    StringResources.ReadString(26150)),
                new PointInfo(
                    StringResources.ReadString(26300), ConstantResources.ReadInt32(4708),
                    ConstantResources.ReadInt32(4712), ConstantResources.ReadInt32(4716),
                    (PointNature)ConstantResources.ReadInt32(4720),  // 03
                    StringResources.ReadString(26329), ""),
                new PointInfo(
                    StringResources.ReadString(26388), ConstantResources.ReadInt32(4728),
                    ConstantResources.ReadInt32(4732), ConstantResources.ReadInt32(4736),
                    (PointNature)ConstantResources.ReadInt32(4740),  // 04
                    StringResources.ReadString(26411), ""),
                new PointInfo(
                    StringResources.ReadString(26524), ConstantResources.ReadInt32(4748),
                    ConstantResources.ReadInt32(4752), ConstantResources.ReadInt32(4756),
                    (PointNature)ConstantResources.ReadInt32(4760),  // 05
                    StringResources.ReadString(26531), ""),
                new PointInfo(
                    StringResources.ReadString(26568), ConstantResources.ReadInt32(4768),
                    ConstantResources.ReadInt32(4772), ConstantResources.ReadInt32(4776),
                    (PointNature)ConstantResources.ReadInt32(4780),  // 06
                    StringResources.ReadString(26583), ""),
                new PointInfo(
                    StringResources.ReadString(26610), ConstantResources.ReadInt32(4788),
                    ConstantResources.ReadInt32(4792), ConstantResources.ReadInt32(4796),
                    (PointNature)ConstantResources.ReadInt32(4800),  // 07
                    StringResources.ReadString(26633), ""),
                new PointInfo(
                    StringResources.ReadString(26712), ConstantResources.ReadInt32(4808),
                    ConstantResources.ReadInt32(4812), ConstantResources.ReadInt32(4816),
                    (PointNature)ConstantResources.ReadInt32(4820),  // 08
                    StringResources.ReadString(26733), ""),
                new PointInfo(
                    StringResources.ReadString(26776), ConstantResources.ReadInt32(4828),
                    ConstantResources.ReadInt32(4832), ConstantResources.ReadInt32(4836),
                    (PointNature)ConstantResources.ReadInt32(4840),  // 09
                    StringResources.ReadString(26797), ""),
                new PointInfo(
                    StringResources.ReadString(26840), ConstantResources.ReadInt32(4848),
                    ConstantResources.ReadInt32(4852), ConstantResources.ReadInt32(4856),
                    (PointNature)ConstantResources.ReadInt32(4860),  // 10
                    StringResources.ReadString(26861), ""),
                new PointInfo(
                    StringResources.ReadString(26904), ConstantResources.ReadInt32(4868),
                    ConstantResources.ReadInt32(4872), ConstantResources.ReadInt32(4876),
                    (PointNature)ConstantResources.ReadInt32(4880),  // 11
                    StringResources.ReadString(26925), ""),
                new PointInfo(
                    StringResources.ReadString(26968), ConstantResources.ReadInt32(4888),
                    ConstantResources.ReadInt32(4892), ConstantResources.ReadInt32(4896),
                    (PointNature)ConstantResources.ReadInt32(4900),  // 12
                    StringResources.ReadString(26989), ""),
                new PointInfo(
                    StringResources.ReadString(27032), ConstantResources.ReadInt32(4908),
                    ConstantResources.ReadInt32(4912), ConstantResources.ReadInt32(4916),
                    (PointNature)ConstantResources.ReadInt32(4920),  // 13
                    StringResources.ReadString(27053), ""),
            };

        /// <summary>
        /// Returns the firmware property of the PointInfo at position pointNumber in the table
        /// chosen by pointType, picking one of three per-family properties by the concrete class of
        /// pRtu. Point types without a table, and RTUs of any other class, get the constant at key
        /// 980 instead. A null pRtu also gets that constant, because is yields false for null.
        /// Whenever a family matches, pointNumber must lie between 0 and the table's length minus
        /// one, or the array access throws IndexOutOfRangeException. For example,
        /// PointType.DoubleDigital with point number 5 on a PointGreen3gRtu returns
        /// DigitalInfo[5].SupportedFirmwareGreen3G.
        /// </summary>
        public static int VersionPointIntroduced(PointType pointType, int pointNumber, TalnoVelRtu pRtu)
        {
            // Every switch branch that does not return assigns this, so it is definitely assigned
            // before the RTU checks below read it.
            PointInfo[] infos;
            // Only these five enum members select a table. Any other value leaves through the
            // default branch before pRtu is examined at all.
            switch (pointType)
            {
                // Analogue points index the 70-entry AnalogueInfo, so valid point numbers here are
                // 0 to 69.
                case PointType.Analogue:
                    infos = AnalogueInfo;
                    break;
                // DoubleDigital has no case body of its own and falls through to Digital. Both
                // kinds therefore share DigitalInfo, and a double digital point number indexes the
                // same 26 entries as a plain digital one.
                case PointType.Digital:
                case PointType.DoubleDigital:
                    infos = DigitalInfo;
                    break;
                // Pulse counters index the 31-entry PulseCounterInfo, so valid point numbers are 0
                // to 30.
                case PointType.PulseCounter:
                    infos = PulseCounterInfo;
                    break;
                // String points index the 14-entry StringInfo, so valid point numbers are 0 to 13.
                case PointType.String:
                    infos = StringInfo;
                    break;
                // Point types with no table return the constant at key 980 without looking at
                // pRtu. The same key is used as the fallback at the end of the method, so a caller
                // cannot tell an unknown point type from an unknown RTU class by the result.
                default:
                    return ConstantResources.ReadInt32(980);
            }

            // PointOrange3gRtu and PointBlue3gRtu share one firmware property. The tests run in
            // this order, and is also matches derived classes, so if any of these classes derives
            // from another, the first test that matches decides which property is returned. The
            // table is indexed only after a class matches, so an out-of-range pointNumber with an
            // unmatched RTU returns the fallback instead of throwing.
            if (pRtu is PointOrange3gRtu || pRtu is PointBlue3gRtu)
                return infos[pointNumber].SupportedFirmwareOrangeAndBlue3G;
            // PointOrangeIoTRtu has its own property, tested before PointGreen3gRtu here;
            // LatestFirmware tests these two in the opposite order.
            if (pRtu is PointOrangeIoTRtu)
                return infos[pointNumber].SupportedFirmwareOrangeIoT;
            // Last family tested; PointGreen3gRtu reads the third per-family property of the same
            // entry.
            if (pRtu is PointGreen3gRtu)
                return infos[pointNumber].SupportedFirmwareGreen3G;

            // Reached for a null pRtu or any RTU class not tested above; it returns the same
            // constant as the default branch.
            return ConstantResources.ReadInt32(980);
        }

        /// <summary>
        /// Extension on Rtu that starts from the constant at key 984 and, for the RTU's family,
        /// raises that value using one firmware value from each of the four tables. Only one
        /// position per table is examined, counted back from the table's end, not every entry, so
        /// the result depends on which entries sit at the end of each table. An RTU of no listed
        /// family returns the starting constant unchanged. A null rtu does too, since an extension
        /// method can be called on null and is yields false for it.
        /// </summary>
        public static int LatestFirmware(this Rtu rtu)
        {
            // Starting value of the result. A table value only replaces it when strictly greater,
            // so a value equal to the current one leaves it unchanged.
            int latest = ConstantResources.ReadInt32(984);
            // A new list is built on every call. It holds the same array references as the static
            // fields, not copies of the arrays.
            var pointInfoLists = new List<PointInfo[]>();
            // All four tables are added, one per point kind. DoubleDigital points have no separate
            // table, and DigitalInfo already covers them.
            pointInfoLists.Add(DigitalInfo);
            pointInfoLists.Add(AnalogueInfo);
            pointInfoLists.Add(PulseCounterInfo);
            pointInfoLists.Add(StringInfo);

            // Groups the families the same way as VersionPointIntroduced: Orange and Blue 3G share
            // one property. The branches are exclusive, so exactly one family's property is read,
            // or none.
            if (rtu is PointOrange3gRtu || rtu is PointBlue3gRtu)
            {
                // Visits the tables in the order they were added, comparing each against the
                // running value of latest.
                foreach (PointInfo[] infos in pointInfoLists)
                {
                    // infos.Length minus a constant counts back from the end of each table. With a
                    // hypothetical key value of 1, DigitalInfo (26 entries) would be read at index
                    // 25 and AnalogueInfo (70 entries) at index 69. The condition and the
                    // assignment each read their own key, so the entry tested and the entry whose
                    // value is stored are the positions those two keys select. A key value of
                    // zero, or one larger than a table's length, gives an index outside that table
                    // and throws IndexOutOfRangeException.
                    if (infos[infos.Length - ConstantResources.ReadInt32(988)].SupportedFirmwareOrangeAndBlue3G > latest)
                        latest = infos[infos.Length - ConstantResources.ReadInt32(992)].SupportedFirmwareOrangeAndBlue3G;
                }
            }
            else if (rtu is PointGreen3gRtu)
            {
                // Green 3G branch; it walks the same four tables in the same order.
                foreach (PointInfo[] infos in pointInfoLists)
                {
                    // Same end-relative indexing as the Orange and Blue branch, but with keys 996
                    // and 1000 and the SupportedFirmwareGreen3G property. The same range rule
                    // holds for every table.
                    if (infos[infos.Length - ConstantResources.ReadInt32(996)].SupportedFirmwareGreen3G > latest)
                        latest = infos[infos.Length - ConstantResources.ReadInt32(1000)].SupportedFirmwareGreen3G;
                }
            }
            else if (rtu is PointOrangeIoTRtu)
            {
                // Orange IoT branch, tested last here even though VersionPointIntroduced tests it
                // before Green 3G.
                foreach (PointInfo[] infos in pointInfoLists)
                {
                    // Same end-relative indexing, with keys 1004 and 1008 and the
                    // SupportedFirmwareOrangeIoT property.
                    if (infos[infos.Length - ConstantResources.ReadInt32(1004)].SupportedFirmwareOrangeIoT > latest)
                        latest = infos[infos.Length - ConstantResources.ReadInt32(1008)].SupportedFirmwareOrangeIoT;
                }
            }

            // Either the starting constant or the last value that passed the comparison in the
            // loop.
            return latest;
        }

        /// <summary>
        /// Extension that returns the ScaledValueString of one of two points on the connected RTU.
        /// It returns a digital point's value when the hardware type matches a constant or the
        /// firmware number is below a threshold, and an analogue point's value otherwise. The point
        /// indexes come from resources, so the Digitals and Analogues collections must hold an
        /// element at those indexes. connectedRtu and its ConfigInfo must be non-null, since both
        /// are dereferenced before any test.
        /// </summary>
        public static string NetworkTechnologyString(this Rtu connectedRtu)
        {
            // The hardware type enum is cast to int so it can be compared with an integer
            // constant. The || short-circuits: when the hardware type matches, the firmware string
            // is never parsed, so a malformed version cannot throw on that path. Otherwise
            // Substring keeps the characters from a constant position to the end of the string,
            // and Convert.ToInt16 parses them. That parse throws FormatException on non-digits and
            // OverflowException outside -32768 to 32767, and a null FirmwareVersion throws before
            // any parse. For instance, were that position 1, the version "7042" would give "042",
            // which parses as 42.
            if ((int)connectedRtu.ConfigInfo.HardwareTypeAsEnum == ConstantResources.ReadInt32(1012) ||
                Convert.ToInt16(connectedRtu.ConfigInfo.FirmwareVersion.Substring(ConstantResources.ReadInt32(1016))) < ConstantResources.ReadInt32(1020))
            {
                // Taken when either test above holds; it reads the digital point at the index
                // stored under key 1024.
                return connectedRtu.Digitals[ConstantResources.ReadInt32(1024)].ScaledValueString;
            }

            // Taken only when the hardware type differs from the constant and the parsed firmware
            // number is at least the threshold.
            return connectedRtu.Analogues[ConstantResources.ReadInt32(1028)].ScaledValueString;
        }

        /// <summary>
        /// Parses a slice of the version string, at a fixed position and of a fixed length, as a
        /// number, and decides by whether that number divides evenly by a constant. Each branch
        /// returns a bool made by comparing a resource integer with zero, so the meaning of each
        /// outcome is set by those resources. Substring(start, length) throws
        /// ArgumentOutOfRangeException when the slice runs past the end of the string, and a null
        /// argument throws NullReferenceException.
        /// </summary>
        public static bool FirmwareIsBeta(string firmwareVersionString)
        {
            // Worked example with hypothetical values: a slice "37" parses to 37, and with a
            // modulus of 2 the remainder is 1, so this return is taken; "38" gives remainder 0 and
            // falls through. C# % keeps the sign of the dividend, so a slice of "-3" gives -1,
            // which is also non-zero and takes this return. A modulus of zero throws
            // DivideByZeroException. A slice that is not a number in the Int16 range throws from
            // Convert.ToInt16 before any division.
            if (Convert.ToInt16(firmwareVersionString.Substring(ConstantResources.ReadInt32(1032), ConstantResources.ReadInt32(1036))) % ConstantResources.ReadInt32(1040) != 0)
                return ConstantResources.ReadInt32(1044) != 0;

            // Reached only when the parsed number is an exact multiple of the modulus, which
            // includes a parsed value of 0.
            return ConstantResources.ReadInt32(1048) != 0;
        }
    }
}
