using System.Runtime.InteropServices;

namespace DORNEMEX.Input
{
    /// <summary>
    /// What a wheel can do, as its native driver reports it (returned by value, so the layout
    /// must match the driver's).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceCaps
    {
        public int has_force_feedback;
        public int has_rpm_leds;
        public int has_display;
        public int has_clutch;
        public int has_shifter;
        /// <summary>
        /// Degrees lock to lock.
        /// </summary>
        public int max_wheel_angle;
    }
}
