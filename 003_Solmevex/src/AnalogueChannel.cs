namespace Solmevex
{
    /// <summary>
    /// Indexes into the connected RTU's analogue points. Nothing in the code names the submersion
    /// sensor's index, so it is taken as the first analogue input.
    /// </summary>
    public enum AnalogueChannel
    {
        Submersion = 0
    }
}
