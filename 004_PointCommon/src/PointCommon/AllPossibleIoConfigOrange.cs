/*
 * Orange variant of the all-possible I/O configuration. The constructor gives the base class
 * embedded channel counts, and AllocateExtraGrounds turns qualifying pin slots into extra grounds
 * in place. It follows the same pattern as the Blue variant but checks seven candidate slots per
 * pass instead of three.
 */
namespace PointCommon
{
  using Localization;

  public class AllPossibleIoConfigOrange : AllPossibleIoConfig
  {
    /// <summary>
    /// Seventeen channel counts and a boolean flag, each read from consecutive embedded offsets.
    /// </summary>
    public AllPossibleIoConfigOrange()
      : base(
        new ChannelCount(
          EmbeddedDataReader.ReadInt32(1716),
          EmbeddedDataReader.ReadInt32(1720),
          EmbeddedDataReader.ReadInt32(1724),
          EmbeddedDataReader.ReadInt32(1728),
          EmbeddedDataReader.ReadInt32(1732),
          EmbeddedDataReader.ReadInt32(1736),
          EmbeddedDataReader.ReadInt32(1740),
          EmbeddedDataReader.ReadInt32(1744),
          EmbeddedDataReader.ReadInt32(1748),
          EmbeddedDataReader.ReadInt32(1752),
          EmbeddedDataReader.ReadInt32(1756),
          EmbeddedDataReader.ReadInt32(1760),
          EmbeddedDataReader.ReadInt32(1764),
          EmbeddedDataReader.ReadInt32(1768),
          EmbeddedDataReader.ReadInt32(1772),
          EmbeddedDataReader.ReadInt32(1776),
          EmbeddedDataReader.ReadInt32(1780)),
        EmbeddedDataReader.ReadInt32(1784) != 0)
    {
    }

    /// <summary>
    /// groundCount first drops by an embedded amount. Each pass then scans the seven slots in the
    /// order shown, and only the first slot whose current type matches its expected value is
    /// rewritten. That branch then lowers groundCount by its own embedded step.
    /// </summary>
    protected override void AllocateExtraGrounds(PinType[] pinAllocation, int groundCount)
    {
      groundCount -= EmbeddedDataReader.ReadInt32(1564);

      // Every comparison is written with !=, so a match is handled in the else branch; the loop
      // runs while groundCount stays above an embedded threshold.
      while (groundCount > EmbeddedDataReader.ReadInt32(1712))
      {
        if (EmbeddedDataReader.ReadInt32(1572) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1568)])
        {
          if (EmbeddedDataReader.ReadInt32(1580) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1576)])
          {
            if (EmbeddedDataReader.ReadInt32(1588) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1584)])
            {
              if (EmbeddedDataReader.ReadInt32(1596) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1592)])
              {
                if (EmbeddedDataReader.ReadInt32(1604) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1600)])
                {
                  if (EmbeddedDataReader.ReadInt32(1612) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1608)])
                  {
                    if (EmbeddedDataReader.ReadInt32(1620) != (int) pinAllocation[EmbeddedDataReader.ReadInt32(1616)])
                    {
                      // No candidate slot qualified, so groundCount is replaced outright; this
                      // exits the loop when the replacement does not exceed the threshold, and
                      // otherwise the same scan repeats.
                      groundCount = EmbeddedDataReader.ReadInt32(1624);
                    }
                    else
                    {
                      pinAllocation[EmbeddedDataReader.ReadInt32(1628)] = (PinType) EmbeddedDataReader.ReadInt32(1632);
                      groundCount -= EmbeddedDataReader.ReadInt32(1636);
                    }
                  }
                  else
                  {
                    pinAllocation[EmbeddedDataReader.ReadInt32(1640)] = (PinType) EmbeddedDataReader.ReadInt32(1644);
                    groundCount -= EmbeddedDataReader.ReadInt32(1648);
                  }
                }
                else
                {
                  pinAllocation[EmbeddedDataReader.ReadInt32(1652)] = (PinType) EmbeddedDataReader.ReadInt32(1656);
                  groundCount -= EmbeddedDataReader.ReadInt32(1660);
                }
              }
              else
              {
                pinAllocation[EmbeddedDataReader.ReadInt32(1664)] = (PinType) EmbeddedDataReader.ReadInt32(1668);
                groundCount -= EmbeddedDataReader.ReadInt32(1672);
              }
            }
            else
            {
              pinAllocation[EmbeddedDataReader.ReadInt32(1676)] = (PinType) EmbeddedDataReader.ReadInt32(1680);
              groundCount -= EmbeddedDataReader.ReadInt32(1684);
            }
          }
          else
          {
            pinAllocation[EmbeddedDataReader.ReadInt32(1688)] = (PinType) EmbeddedDataReader.ReadInt32(1692);
            groundCount -= EmbeddedDataReader.ReadInt32(1696);
          }
        }
        else
        {
          // Highest-priority slot; when it matches, the six later slots are not examined in this
          // pass.
          pinAllocation[EmbeddedDataReader.ReadInt32(1700)] = (PinType) EmbeddedDataReader.ReadInt32(1704);
          groundCount -= EmbeddedDataReader.ReadInt32(1708);
        }
      }
    }
  }
}
