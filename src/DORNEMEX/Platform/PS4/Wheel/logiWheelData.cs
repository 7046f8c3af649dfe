using System.Runtime.InteropServices;

namespace DORNEMEX.Platform.PS4.Wheel
{
    /// <summary>
    /// A Logitech wheel's state as logiWheelReadState fills it (layout as the library's).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct logiWheelData
    {
        public int connected;
        /// <summary>
        /// Steering from -32768 (full left) to 32767 (full right).
        /// </summary>
        public int steering;
        public int accelerator;
        public int brake;
        public int clutch;
        public uint buttons;
        public int gear;
    }
}
