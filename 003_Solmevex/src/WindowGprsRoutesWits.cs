using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// The GPRS routes dialog of the WITS tab set. It is the GPRS routes window of the other
    /// stacks (WindowIpRoutes): routes, APN and network operator, with Dirty set when the routes
    /// change.
    /// </summary>
    public class WindowGprsRoutesWits : WindowIpRoutes
    {
        public WindowGprsRoutesWits(PointConfiguration p)
            : base(p)
        {
        }
    }
}
