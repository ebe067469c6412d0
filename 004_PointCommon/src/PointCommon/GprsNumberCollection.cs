using System.Collections.ObjectModel;

namespace PointCommon
{
    /// <summary>
    /// Observable list of RouteGprs entries, as GsmNumberCollection is for RouteGsm.
    /// </summary>
    public class GprsNumberCollection : ObservableCollection<RouteGprs>
    {
    }
}
