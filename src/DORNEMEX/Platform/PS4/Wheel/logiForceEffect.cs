using System.Runtime.InteropServices;

namespace DORNEMEX.Platform.PS4.Wheel
{
    /// <summary>
    /// One force feedback effect for a Logitech wheel (layout as the library's): its type, how
    /// long it lasts (ms, 0 for until stopped) and its strength.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct logiForceEffect
    {
        public int type;
        public int duration;
        public int startDelay;
        public int magnitude;
        public int offset;
        public int saturation;
        public int coefficient;
    }
}
