// The Medina code reads its constants and strings by offset under these names; they are the
// PointCommon readers of the embedded blobs (Localization.EmbeddedDataReader and
// EmbeddedStringReader), which are not in the repository, so every read fails at run time here.
namespace Support
{
    internal class ConstantResources : Localization.EmbeddedDataReader { }

    internal class StringResources : Localization.EmbeddedStringReader { }
}

namespace Lookups
{
    internal class ConstantResources : Localization.EmbeddedDataReader { }
}
