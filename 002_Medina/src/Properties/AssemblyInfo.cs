using System.Runtime.CompilerServices;

// The tests reach RtuConfigInfo's internal constructor.
[assembly: InternalsVisibleTo("Tests")]
