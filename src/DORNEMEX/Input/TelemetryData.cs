using System.Runtime.InteropServices;

namespace DORNEMEX.Input
{
    /// <summary>
    /// The car's state sent to a wheel's lights and display (passed by ref to the native driver,
    /// so the layout must match the driver's).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TelemetryData
    {
        public float rpm;
        public float max_rpm;
        public float speed_kph;
        public int gear;
        public int flags;
    }
}
