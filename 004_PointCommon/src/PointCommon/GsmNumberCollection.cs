/*
 * An observable list of RouteGsm entries that raises change notifications when edited.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace PointCommon
{
    public class GsmNumberCollection : ObservableCollection<RouteGsm>
    {
    }
}
