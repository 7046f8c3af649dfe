// Stands in for the native physics engine's interop types: its NHostTrackReqs and
// NHostTrackReqs.Helpers namespaces. The game imports both (DORNEMEX/BackwardCompatTrackClasses.cs)
// but uses none of their types, so the stand-in only names the namespaces; a namespace of another
// assembly is visible only through a type in it.
namespace NHostTrackReqs
{
    internal static class Namespace
    {
    }
}

namespace NHostTrackReqs.Helpers
{
    internal static class Namespace
    {
    }
}
