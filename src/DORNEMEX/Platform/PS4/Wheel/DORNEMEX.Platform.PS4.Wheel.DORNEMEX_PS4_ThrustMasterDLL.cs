/*
 * Binds the native PS4_ThrustMaster library. Initialize and DORNEMEX_TMFFBModuleExit bracket its
 * use. Per-device calls check readiness, read pad state into ScePadData, fetch caps as a uint, set
 * force, get and set wheel angle, and switch autocentering.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace DORNEMEX.Platform.PS4.Wheel {
    [SuppressUnmanagedCodeSecurity]
    public static class DORNEMEX_PS4_ThrustMasterDLL {
        [DllImport("PS4_ThrustMaster", EntryPoint="Initialize")]
        public static extern void Initialize();

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBModuleExit")]
        public static extern void DORNEMEX_TMFFBModuleExit();

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBIsDeviceReady")]
        public static extern bool DORNEMEX_TMFFBIsDeviceReady(int dev_id);

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBSCEPadReadState")]
        public static extern int DORNEMEX_TMFFBSCEPadReadState(int dev_id, ref ScePadData pData);

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBGetCaps")]
        public static extern uint DORNEMEX_TMFFBGetCaps(int dev_id);

        /// <summary>
        /// Each force axis is a signed byte, from -128 to 127.
        /// </summary>
        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBGSetForce")]
        public static extern void DORNEMEX_TMFFBGSetForce(int dev_id, sbyte xforce, sbyte yforce);

        /// <summary>
        /// The angle is read back as a float but set as an int.
        /// </summary>
        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBGGetWheelAngle")]
        public static extern float DORNEMEX_TMFFBGGetWheelAngle(int dev_id);

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_TMFFBGSetWheelAngle")]
        public static extern void DORNEMEX_TMFFBGSetWheelAngle(int dev_id, int angle);

        [DllImport("PS4_ThrustMaster", EntryPoint="DORNEMEX_SetAutocenter")]
        public static extern void DORNEMEX_SetAutocenter(int dev_id, int on);

        /// <summary>
        /// Bool overload that forwards 1 or 0 to the int entry point of the same name.
        /// </summary>
        public static void DORNEMEX_SetAutocenter(int dev_id, bool on)
        {
            DORNEMEX_SetAutocenter(dev_id, on ? 1 : 0);
        }
    }
}
