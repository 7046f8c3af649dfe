// Stand-in for the FMOD Unity integration: marks a string field as an FMOD event path.
using System;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute
    {
    }
}
