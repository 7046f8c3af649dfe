// Stands in for the native physics engine's interop types: its NHostCarData and
// NHostCarData.Helpers namespaces. The game imports both (DORNEMEX/BackwardCompatTrackClasses.cs)
// but uses none of their types, so the stand-in only names the namespaces; a namespace of another
// assembly is visible only through a type in it.
namespace NHostCarData
{
    internal static class Namespace
    {
    }
}

namespace NHostCarData.Helpers
{
    internal static class Namespace
    {
    }
}
