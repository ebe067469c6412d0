namespace Solmevex
{
    /// <summary>
    /// The tab set of a file transfer (FTP) configuration. Its I/O and points are edited as in a
    /// standalone configuration, so it is the standalone tab set.
    /// </summary>
    public class TabSetFtp : TabSetStandalone
    {
    }
}
