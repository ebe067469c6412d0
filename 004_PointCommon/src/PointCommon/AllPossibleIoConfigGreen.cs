/*
 * Sets up the base AllPossibleIoConfig with a ChannelCount built from seventeen integers and a
 * flag, all read from the data blob. It replaces AllocateExtraGrounds with a pass that places
 * ground pins into the caller's allocation array. The override first deducts two amounts from
 * groundCount around one fixed write, then loops while groundCount stays above a threshold. Each
 * pass tests a series of array entries in a fixed order and acts on the first match, writing a pin
 * type and deducting from the count; when none match it assigns groundCount directly.
 */
using Localization;

namespace PointCommon
{
    public class AllPossibleIoConfigGreen : AllPossibleIoConfig
    {
        /// <summary>
        /// The seventeen ChannelCount arguments come from offsets 748 through 812 in steps of four,
        /// in that order, and the flag is true when the value at 816 is nonzero.
        /// </summary>
        public AllPossibleIoConfigGreen()
            : base(new ChannelCount(
                                      EmbeddedDataReader.ReadInt32(748),
                                      EmbeddedDataReader.ReadInt32(752),
                                      EmbeddedDataReader.ReadInt32(756),
                                      EmbeddedDataReader.ReadInt32(760),
                                      EmbeddedDataReader.ReadInt32(764),
                                      EmbeddedDataReader.ReadInt32(768),
                                      EmbeddedDataReader.ReadInt32(772),
                                      EmbeddedDataReader.ReadInt32(776),
                                      EmbeddedDataReader.ReadInt32(780),
                                      EmbeddedDataReader.ReadInt32(784),
                                      EmbeddedDataReader.ReadInt32(788),
                                      EmbeddedDataReader.ReadInt32(792),
                                      EmbeddedDataReader.ReadInt32(796),
                                      EmbeddedDataReader.ReadInt32(800),
                                      EmbeddedDataReader.ReadInt32(804),
                                      EmbeddedDataReader.ReadInt32(808),
                                      EmbeddedDataReader.ReadInt32(812)),
                   EmbeddedDataReader.ReadInt32(816) != 0)
        {
        }

        /// <summary>
        /// groundCount is a value parameter, so deductions stay local; only writes to pinAllocation
        /// reach the caller.
        /// </summary>
        protected override void AllocateExtraGrounds(PinType[] pinAllocation, int groundCount)
        {
            groundCount -= EmbeddedDataReader.ReadInt32(596);
            pinAllocation[EmbeddedDataReader.ReadInt32(600)] = (PinType)EmbeddedDataReader.ReadInt32(604);
            groundCount -= EmbeddedDataReader.ReadInt32(608);

            // The loop ends only once groundCount is at or below the value read at offset 744, so
            // the branches must bring it there over some number of passes.
            while (groundCount > EmbeddedDataReader.ReadInt32(744))
            {
                // Tests run top to bottom and only the first match acts in a pass; the next pass
                // starts again from the first test.
                if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(612)] == EmbeddedDataReader.ReadInt32(616))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(732)] = (PinType)EmbeddedDataReader.ReadInt32(736);
                    groundCount -= EmbeddedDataReader.ReadInt32(740);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(620)] == EmbeddedDataReader.ReadInt32(624))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(720)] = (PinType)EmbeddedDataReader.ReadInt32(724);
                    groundCount -= EmbeddedDataReader.ReadInt32(728);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(628)] == EmbeddedDataReader.ReadInt32(632))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(708)] = (PinType)EmbeddedDataReader.ReadInt32(712);
                    groundCount -= EmbeddedDataReader.ReadInt32(716);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(636)] == EmbeddedDataReader.ReadInt32(640))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(696)] = (PinType)EmbeddedDataReader.ReadInt32(700);
                    groundCount -= EmbeddedDataReader.ReadInt32(704);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(644)] == EmbeddedDataReader.ReadInt32(648))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(684)] = (PinType)EmbeddedDataReader.ReadInt32(688);
                    groundCount -= EmbeddedDataReader.ReadInt32(692);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(652)] == EmbeddedDataReader.ReadInt32(656))
                {
                    pinAllocation[EmbeddedDataReader.ReadInt32(672)] = (PinType)EmbeddedDataReader.ReadInt32(676);
                    groundCount -= EmbeddedDataReader.ReadInt32(680);
                }
                else if ((int)pinAllocation[EmbeddedDataReader.ReadInt32(660)] == EmbeddedDataReader.ReadInt32(664))
                {
                    // Unlike the branches above, this one writes into the same entry it tested.
                    pinAllocation[EmbeddedDataReader.ReadInt32(660)] = (PinType)EmbeddedDataReader.ReadInt32(676);
                    groundCount -= EmbeddedDataReader.ReadInt32(680);
                }
                else
                {
                    // With no match, groundCount takes a value from the data instead of being
                    // reduced.
                    groundCount = EmbeddedDataReader.ReadInt32(668);
                }
            }
        }
    }
}
