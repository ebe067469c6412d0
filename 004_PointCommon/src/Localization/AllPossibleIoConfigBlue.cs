/*
 * Pin-allocation routines for the Blue variant. A match step tests four slots of a PinType array
 * and rewrites them in place before handing off to the next step in a chain. An I/O configuration
 * gives its base class embedded channel counts and turns qualifying slots into extra grounds.
 * Every index, pin type, count and result flag comes from EmbeddedDataReader.ReadInt32 at a fixed
 * offset.
 */
namespace Lookups
{
  using Localization;

  /// <summary>
  /// One step in a chain of PinMatchStep objects; it keeps no state of its own between calls.
  /// </summary>
  internal class PinSwapRule : PinMatchStep
  {
    public PinSwapRule()
    {
    }

    /// <summary>
    /// The four tests are joined with &amp;&amp;, so later slot indices are read and checked only
    /// when every earlier test held; an out-of-range index throws only if it is reached.
    /// </summary>
    internal override bool TryMatch(PointCommon.PinType[] pinAllocation, System.Collections.Generic.List<PinMatchStep> steps, int stepIndex, ref int matchCount)
    {
      if (EmbeddedDataReader.ReadInt32(1304) == (int)pinAllocation[EmbeddedDataReader.ReadInt32(1308)]
       && EmbeddedDataReader.ReadInt32(1312) == (int)pinAllocation[EmbeddedDataReader.ReadInt32(1316)]
       && EmbeddedDataReader.ReadInt32(1320) == (int)pinAllocation[EmbeddedDataReader.ReadInt32(1324)]
       && EmbeddedDataReader.ReadInt32(1328) == (int)pinAllocation[EmbeddedDataReader.ReadInt32(1332)])
      {
        // The slots and matchCount are changed before TryMatchNext runs, so the following steps
        // see this step's allocation.
        pinAllocation[EmbeddedDataReader.ReadInt32(1336)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1340);
        pinAllocation[EmbeddedDataReader.ReadInt32(1344)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1348);
        pinAllocation[EmbeddedDataReader.ReadInt32(1352)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1356);
        pinAllocation[EmbeddedDataReader.ReadInt32(1360)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1364);
        matchCount += EmbeddedDataReader.ReadInt32(1368);
        // Continues the chain at a step index advanced by an embedded offset; the success result
        // is itself an embedded flag rather than a literal true.
        if (this.TryMatchNext(
          pinAllocation, steps, stepIndex + EmbeddedDataReader.ReadInt32(1372), ref matchCount))
        {
          return EmbeddedDataReader.ReadInt32(1376) != 0;
        }
        // Reached only when the rest of the chain failed: matchCount is reduced and four slots are
        // rewritten before falling through to the shared final return.
        matchCount -= EmbeddedDataReader.ReadInt32(1380);
        pinAllocation[EmbeddedDataReader.ReadInt32(1384)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1388);
        pinAllocation[EmbeddedDataReader.ReadInt32(1392)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1396);
        pinAllocation[EmbeddedDataReader.ReadInt32(1400)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1404);
        pinAllocation[EmbeddedDataReader.ReadInt32(1408)] = (PointCommon.PinType) EmbeddedDataReader.ReadInt32(1412);
      }

      return EmbeddedDataReader.ReadInt32(1416) != 0;
    }
  }
}

namespace PointCommon
{
  using Localization;

  public class AllPossibleIoConfigBlue : AllPossibleIoConfig
  {
    /// <summary>
    /// Gives the base class seventeen channel counts and one boolean, each read from consecutive
    /// embedded offsets.
    /// </summary>
    public AllPossibleIoConfigBlue()
      : base(
        new ChannelCount(
          EmbeddedDataReader.ReadInt32(1492),
          EmbeddedDataReader.ReadInt32(1496),
          EmbeddedDataReader.ReadInt32(1500),
          EmbeddedDataReader.ReadInt32(1504),
          EmbeddedDataReader.ReadInt32(1508),
          EmbeddedDataReader.ReadInt32(1512),
          EmbeddedDataReader.ReadInt32(1516),
          EmbeddedDataReader.ReadInt32(1520),
          EmbeddedDataReader.ReadInt32(1524),
          EmbeddedDataReader.ReadInt32(1528),
          EmbeddedDataReader.ReadInt32(1532),
          EmbeddedDataReader.ReadInt32(1536),
          EmbeddedDataReader.ReadInt32(1540),
          EmbeddedDataReader.ReadInt32(1544),
          EmbeddedDataReader.ReadInt32(1548),
          EmbeddedDataReader.ReadInt32(1552),
          EmbeddedDataReader.ReadInt32(1556)),
        EmbeddedDataReader.ReadInt32(1560) != 0)
    {
    }

    /// <summary>
    /// After an initial embedded deduction, each pass checks three slots in a fixed priority order.
    /// The first slot holding its expected type is rewritten and lowers groundCount. If none
    /// qualify, groundCount is set to an embedded value, which ends the loop whenever that value
    /// does not exceed the threshold.
    /// </summary>
    protected override void AllocateExtraGrounds(PinType[] pinAllocation, int groundCount)
    {
      groundCount -= EmbeddedDataReader.ReadInt32(1420);

      while (groundCount > EmbeddedDataReader.ReadInt32(1488))
      {
        if (EmbeddedDataReader.ReadInt32(1428) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1424)])
        {
          if (EmbeddedDataReader.ReadInt32(1436) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1432)])
          {
            if (EmbeddedDataReader.ReadInt32(1444) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1440)])
            {
              groundCount = EmbeddedDataReader.ReadInt32(1448);
            }
            else
            {
              pinAllocation[EmbeddedDataReader.ReadInt32(1452)] = (PinType) EmbeddedDataReader.ReadInt32(1456);
              groundCount -= EmbeddedDataReader.ReadInt32(1460);
            }
          }
          else
          {
            pinAllocation[EmbeddedDataReader.ReadInt32(1464)] = (PinType) EmbeddedDataReader.ReadInt32(1468);
            groundCount -= EmbeddedDataReader.ReadInt32(1472);
          }
        }
        else
        {
          pinAllocation[EmbeddedDataReader.ReadInt32(1476)] = (PinType) EmbeddedDataReader.ReadInt32(1480);
          groundCount -= EmbeddedDataReader.ReadInt32(1484);
        }
      }
    }
  }
}
