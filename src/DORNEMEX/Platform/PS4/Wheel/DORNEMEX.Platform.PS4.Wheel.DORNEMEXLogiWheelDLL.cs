/*
 * Binds the native logiWheel library. Its init entry point is private and reached only through
 * Initialize, which passes a fixed version value and discards the result. The remaining calls set
 * multiturn, the default spring, wheel range and soft walls, read state into logiWheelData, manage
 * force effects and set RPM LEDs.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace DORNEMEX.Platform.PS4.Wheel {
    [SuppressUnmanagedCodeSecurity]
    public static class DORNEMEXLogiWheelDLL {
        [DllImport("logiWheel", EntryPoint="logiWheelInit")]
        static extern int logiWheelInit(int version);

        /// <summary>
        /// A plain bool parameter is marshalled as a 4-byte Win32 BOOL by default, so the native
        /// side must expect that width.
        /// </summary>
        [DllImport("logiWheel", EntryPoint="logiWheelEnableMultiturn")]
        public static extern int logiWheelEnableMultiturn(bool enable);

        [DllImport("logiWheel", EntryPoint="logiWheelEnableDefaultSpring")]
        public static extern int logiWheelEnableDefaultSpring(bool enable);

        [DllImport("logiWheel", EntryPoint="logiWheelSetWheelRange")]
        public static extern int logiWheelSetWheelRange(int range, bool enableSoftWalls);

        [DllImport("logiWheel", EntryPoint="logiWheelDeInit")]
        public static extern int logiWheelDeInit();

        [DllImport("logiWheel", EntryPoint="logiWheelReadState")]
        public static extern int logiWheelReadState(ref logiWheelData data);

        /// <summary>
        /// The effect id is passed by ref so the library can write it back; that id is what
        /// logiWheelUpdateForceEffect and logiWheelStartForceEffect take.
        /// </summary>
        [DllImport("logiWheel", EntryPoint="logiWheelDownloadForceEffect")]
        public static extern int logiWheelDownloadForceEffect(ref int effectid, ref logiForceEffect forceEffect);

        [DllImport("logiWheel", EntryPoint="logiWheelUpdateForceEffect")]
        public static extern int logiWheelUpdateForceEffect(int effectid, ref logiForceEffect forceEffect);

        [DllImport("logiWheel", EntryPoint="logiWheelStartForceEffect")]
        public static extern int logiWheelStartForceEffect(int effectid);

        [DllImport("logiWheel", EntryPoint="logiWheelStopAllForceEffects")]
        public static extern int logiWheelStopAllForceEffects();

        [DllImport("logiWheel", EntryPoint="logiWheelDestroyAllForceEffects")]
        public static extern int logiWheelDestroyAllForceEffects();

        [DllImport("logiWheel", EntryPoint="logiWheelSetRpmLeds")]
        public static extern int logiWheelSetRpmLeds(byte leds);

        public static void Initialize()
        {
           logiWheelInit(0x10010);
        }
    }
}
