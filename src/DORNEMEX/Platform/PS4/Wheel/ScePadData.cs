using System.Runtime.InteropServices;

namespace DORNEMEX.Platform.PS4.Wheel
{
    /// <summary>
    /// A PS4 pad's (or a wheel's pad-like) state as the system's pad library fills it; passed by
    /// ref to the native wheel libraries, so the layout must match theirs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScePadData
    {
        public uint buttons;
        public byte leftStickX;
        public byte leftStickY;
        public byte rightStickX;
        public byte rightStickY;
        public byte analogL2;
        public byte analogR2;
        public ushort padding;
        public float orientationX;
        public float orientationY;
        public float orientationZ;
        public float orientationW;
        public float accelerationX;
        public float accelerationY;
        public float accelerationZ;
        public float angularVelocityX;
        public float angularVelocityY;
        public float angularVelocityZ;
        [MarshalAs(UnmanagedType.U1)]
        public bool connected;
        public ulong timestamp;
        public byte connectedCount;
        public byte deviceUniqueDataLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] deviceUniqueData;
    }
}
