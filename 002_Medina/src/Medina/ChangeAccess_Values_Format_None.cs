namespace Medina
{
    /// <summary>
    /// Modes of a big C-Vs analogue reply (MedMesBigCVsReadAnalogueInputsResponse.Mode), as its
    /// Encode writes them.
    /// </summary>
    public static class ChangeAccess_Values_Format_None
    {
        /// <summary>Every value, as 32 bit integers.</summary>
        public const byte FORMAT_FLOAT_FULLY_UNCONDITIONALLY = 1;
        /// <summary>The values of the shopping list ranges, as 32 bit integers.</summary>
        public const byte FORMAT_BITMASK_REPLACEMENT = 2;
        /// <summary>Every value, as floats.</summary>
        public const byte FORMAT_FLOAT_UNCONDITIONAL_EXCEPTION_ONLY = 3;
        /// <summary>The values of the shopping list ranges, as floats.</summary>
        public const byte FORMAT_FLOAT_SELECTIVE_EXCEPTION_ONLY = 4;
    }
}
