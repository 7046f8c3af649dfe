/*
 * P/Invoke bindings to the native PS4_ThrustmasterBT library. Initialize and Shutdown bracket its
 * use, and the Install functions register managed callbacks that receive a device index on connect
 * and disconnect. Update runs the library, GetState copies one device's buttons, encoders and
 * timestamp into BTLedDisplayState, and SetDisplay sends warning, progress and three text fields.
 * Both structs are marshalled sequentially, so their field order and fixed sizes must match the
 * native layout.
 */
using System.Runtime.InteropServices;
using System.Security;
using System;
using AOT;

namespace DORNEMEX {
    [SuppressUnmanagedCodeSecurity]
    public static class PS4ThrustmasterBTImport {
        [DllImport("PS4_ThrustmasterBT", EntryPoint="Initialize")]
        public static extern bool Initialize();

        [DllImport("PS4_ThrustmasterBT", EntryPoint="Shutdown")]
        public static extern void Shutdown();

        /// <summary>
        /// If the library keeps the delegate for later calls, the caller must hold a managed
        /// reference to it while it is installed, or the garbage collector may free it.
        /// </summary>
        public delegate void OnConnectFn(int idx);

        [DllImport("PS4_ThrustmasterBT", EntryPoint = "InstallOnConnectFn")]
        public static extern void InstallOnConnectFn(OnConnectFn fn);

        public delegate void OnDisconnectFn(int idx);        

        [DllImport("PS4_ThrustmasterBT", EntryPoint = "InstallOnDisconnectFn")]
        public static extern void InstallOnDisconnectFn(OnDisconnectFn fn);

        [DllImport("PS4_ThrustmasterBT", EntryPoint="Update")]
        public static extern bool Update();

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
        public struct BTLedDisplayState {
            public int button_count;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public bool[] is_button_down;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] button_click_delta;

            public int encoder_count;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public int[] encoder_delta;

            public UInt64 time_stamp;

            /// <summary>
            /// Allocates the arrays at the same lengths as their SizeConst values, so the two must
            /// be changed together.
            /// </summary>
            public void Init() {
                this.is_button_down = new bool[32];
                this.button_click_delta = new int[32];
                this.encoder_delta = new int[16];
            }
        }

        [DllImport("PS4_ThrustmasterBT", EntryPoint="GetState")]
        public static extern void GetState(int dev_idx, out BTLedDisplayState state);

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
        public struct BTLedDisplay {
            public float warning;
            public float progress;
            /// <summary>
            /// ByValTStr reserves a fixed buffer that includes the terminating null, so the left
            /// and right displays carry at most 9 ANSI characters and the middle display 2.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string left_display;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string middle_display;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string right_display;
        }

        [DllImport("PS4_ThrustmasterBT", EntryPoint="SetDisplay")]
        public static extern bool SetDisplay(int dev_idx, ref BTLedDisplay disp);
    }
}
