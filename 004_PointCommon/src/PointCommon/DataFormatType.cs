/*
 * Lists numeric encodings starting at 1, so zero matches no member. The six described formats come
 * first, followed by alias names that share their values. Extra members without descriptions are
 * then numbered on from 7.
 */
namespace PointCommon
{
    using Localization;

    public enum DataFormatType
    {
        [LocalizableDescription("INT16", typeof(StringResources))]
        INT16 = 0x1,

        [LocalizableDescription("INT32", typeof(StringResources))]
        INT32 = 0x2,

        [LocalizableDescription("INT64", typeof(StringResources))]
        INT64 = 0x3,

        [LocalizableDescription("FLOAT32", typeof(StringResources))]
        FLOAT32 = 0x4,

        [LocalizableDescription("FLOAT64", typeof(StringResources))]
        FLOAT64 = 0x5,

        [LocalizableDescription("Siemens", typeof(StringResources))]
        SIEMENS = 0x6,

        // Other names the callers use for the members above.
        Int16 = INT16,
        /// <summary>
        /// Aliases share their target's value, so converting one back to a name may give either
        /// name.
        /// </summary>
        Int32 = INT32,
        Float32 = FLOAT32,
        Double64 = FLOAT64,
        Float = FLOAT32,
        SixteenBitInteger = INT16,
        SignedInt16 = INT16,

        // Members the callers name that have no counterpart above.
        UINT16 = 0x7,
        /// <summary>
        /// Numbering continues implicitly from UINT16 = 7, so UINT32 is 8 and BinaryCodedDecimal2
        /// ends at 19. Inserting a member anywhere here shifts every later value.
        /// </summary>
        UINT32,
        UINT64,
        DataType_UnsignedInt16,
        DataType_UnsignedInt16_PlusOne,
        DataType_UnsignedInt16_PlusTwo,
        DataType_UnsignedInt16_PlusThree,
        DataType_UnsignedInt32,
        DataType_Float32,
        UnsignedInt16,
        SixteenBitIntegerLit,
        LowWordFirstFloat,
        BinaryCodedDecimal2
    }
}
