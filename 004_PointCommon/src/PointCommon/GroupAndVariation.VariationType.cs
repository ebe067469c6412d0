namespace PointCommon
{
    public partial class GroupAndVariation
    {
        /// <summary>
        /// Default variations named by the point descriptors, numbered as in the table of
        /// GetListOfAllGroupAndVariations (group 2 binary input events, group 22 counter events,
        /// group 32 analogue input events).
        /// </summary>
        public enum VariationType
        {
            NoVariation = 0,
            AnalogueInput_WithoutTime = 1,
            CounterInput_WithoutTime = 1,
            BinaryInput_WithTime = 2,
            CounterInput_WithTime = 5
        }
    }
}
