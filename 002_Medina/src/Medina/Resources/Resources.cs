namespace Medina.Resources
{
    /// <summary>
    /// Fixed values the session reads as resources.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Block size asked for when the Medina software file is read back. No value is given for
        /// it here; like the session's other transfers it asks for the largest block and takes the
        /// size the unit replies with.
        /// </summary>
        public const uint MedinaSwFileNum_minor = ushort.MaxValue;
    }
}
