using System.Windows.Controls;

namespace Solmevex
{
    /// <summary>
    /// The IP address box of the route windows: the address is its Text, e.g. "192.168.1.10".
    /// </summary>
    public class IPControl : TextBox
    {
    }
}
