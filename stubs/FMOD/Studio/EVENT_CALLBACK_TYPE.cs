// Stand-in for the FMOD Studio API: the moments an event instance reports through its callback.
using System;

namespace FMOD.Studio
{
    [Flags]
    public enum EVENT_CALLBACK_TYPE : uint
    {
        STARTED = 0x00000040,
        STOPPED = 0x00000100,
        ALL = 0xFFFFFFFF,
    }
}
