// Stand-in for the FMOD Studio API: the callback an event instance calls from the studio update.
using System;

namespace FMOD.Studio
{
    public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr instance, IntPtr parameters);
}
