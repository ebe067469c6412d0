using System;
using System.Globalization;
using System.Resources;

namespace Lookups
{
    /// <summary>
    /// IntTable and StringTable are the names the PointCommon code uses for the readers of the
    /// embedded blobs (Localization.EmbeddedDataReader and EmbeddedStringReader). The blobs are not
    /// in the repository, so every read fails at run time here.
    /// </summary>
    internal class IntTable : Localization.EmbeddedDataReader
    {
    }

    internal class StringTable : Localization.EmbeddedStringReader
    {
    }
}

namespace PointCommon
{
    /// <summary>
    /// Reads the keyed constants of the configuration file grammar from the assembly's embedded
    /// resources, as the other hidden-data readers do by offset. That resource is not in the
    /// repository, so every read throws MissingManifestResourceException here.
    /// </summary>
    internal static class ResourceRead
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("PointCommon.ResourceRead", typeof(ResourceRead).Assembly);

        internal static string ReadString(string key)
        {
            return resourceManager.GetString(key, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Turns a numeric grammar constant read by ResourceRead into its value.
    /// </summary>
    internal static class Lex
    {
        internal static int ToInt(string text)
        {
            return Convert.ToInt32(text, CultureInfo.InvariantCulture);
        }
    }
}
