/*
 * Binds the native PS4_Fanatec library. Begin and End bracket its use, Update runs it, and
 * GetPortCount reports the port count. The other calls take a device id to read pad state into a
 * ScePadData, query caps or wheel angle, set force, rumble and autocentering, pass telemetry, or
 * call Reinit or DestroyWheel.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace DORNEMEX.Platform.PS4.Wheel {
    [SuppressUnmanagedCodeSecurity]
    public static class DORNEMEXFanatecDLL {
        [DllImport("PS4_Fanatec", EntryPoint="Begin")]
        public static extern void Begin();

        [DllImport("PS4_Fanatec", EntryPoint="End")]
        public static extern void End();

        [DllImport("PS4_Fanatec", EntryPoint="GetPortCount")]
        public static extern int GetPortCount();

        [DllImport("PS4_Fanatec", EntryPoint="DestroyWheel")]
        public static extern int DestroyWheel(int dev_id);

        /// <summary>
        /// Fills pData in place; the int result comes straight from native code.
        /// </summary>
        [DllImport("PS4_Fanatec", EntryPoint="GetState")]
        public static extern int GetState(int dev_id, ref ScePadData pData);

        [DllImport("PS4_Fanatec", EntryPoint="Update")]
        public static extern void Update();

        [DllImport("PS4_Fanatec", EntryPoint="SetForce")]
        public static extern void SetForce(int dev_id, float magnitude);

        [DllImport("PS4_Fanatec", EntryPoint="SetRumble")]
        public static extern void SetRumble(int dev_id, float f1, float f2);

        [DllImport("PS4_Fanatec", EntryPoint="UpdateTelemetry")]
        public static extern void UpdateTelemetry(int dev_id, ref Input.TelemetryData td);

        [DllImport("PS4_Fanatec", EntryPoint="GetCaps")]
        public static extern Input.DeviceCaps GetCaps(int dev_id);

        [DllImport("PS4_Fanatec", EntryPoint="Reinit")]
        public static extern void Reinit(int dev_id);

        [DllImport("PS4_Fanatec", EntryPoint="GetWheelAngle")]
        public static extern int GetWheelAngle(int dev_id);

        [DllImport("PS4_Fanatec", EntryPoint="SetAutocenter")]
        public static extern void SetAutocenter(int dev_id, int on);

        /// <summary>
        /// Overload for callers holding a bool: C# picks it for bool arguments, and it forwards 1
        /// or 0 to the int entry point.
        /// </summary>
        public static void SetAutocenter(int dev_id, bool on)
        {
            SetAutocenter(dev_id, on ? 1 : 0);
        }
    }
}
