using System;

namespace PointCommon
{
    /// <summary>
    /// Thrown when a configuration file does not follow the expected format; Line holds the
    /// offending line of the file when the thrower knows it.
    /// </summary>
    public class ConfigFileFormatException : Exception
    {
        public ConfigFileFormatException(string message)
            : base(message)
        {
        }

        public ConfigFileFormatException(string message, string line)
            : base(message)
        {
            Line = line;
        }

        public string Line { get; private set; }
    }
}
