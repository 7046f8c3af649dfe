/*
 * Binds the native DORNEMEX_XInput library. Init hands it a logging callback, GetState fills an
 * XInputState for a user index, and SetState sends two motor speeds. The int results from native
 * code are returned unchanged. IsButtonPressed tests one ButtonMask flag against the packed button
 * word.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using AOT;

namespace DORNEMEX.Platform.PC {
    /// <summary>
    /// Bindings to the native DORNEMEX_XInput library. The structs below are passed by ref in their
    /// declared field order, so fields must not be reordered, retyped or added.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class XInputImport {
        private static LogString_t s_log_fn;

        [DllImport("DORNEMEX_XInput", EntryPoint="Initialize")]
        static extern void Initialize(LogString_t log_fn);

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        private struct LogData {
             /// <summary>
             /// This MarshalAs overrides the struct's Unicode CharSet, so msg is read from a
             /// pointer to an ANSI string.
             /// </summary>
             [MarshalAs(UnmanagedType.LPStr)]
            public string msg;
        }

        /// <summary>
        /// Mono and IL2CPP ahead-of-time builds require this attribute on a static method that
        /// native code calls back into.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(LogString_t))]
        static void log_string(LogData d) {
        }

        public static void Init() {
            // Kept in s_log_fn, so the delegate the native side holds is not collected.
            s_log_fn = log_string;
            XInputImport.Initialize(s_log_fn);
        }

        [DllImport("DORNEMEX_XInput", EntryPoint="GetState")]
        public static extern int GetState(int dwUserIndex, ref XInputState pState);

        [DllImport("DORNEMEX_XInput", EntryPoint="SetState")]
        public static extern int SetState(int dwUserIndex, ref XInputVibration pVibration);

        [Serializable]
        public struct XInputState {
            public int dwPacketNumber;
            public XInputGamepad Gamepad;
        }

        [Serializable]
        public struct XInputVibration {
            public ushort wLeftMotorSpeed;
            public ushort wRightMotorSpeed;
        }

        delegate void LogString_t(LogData d); 

        [Serializable]
        public struct XInputGamepad {
            /// <summary>
            /// Button flags are packed into a signed short, so Y (0x8000) sets the sign bit.
            /// </summary>
            public short wButtons;
            /// <summary>
            /// Triggers range from 0 to 255, and stick axes range from -32768 to 32767.
            /// </summary>
            public byte bLeftTrigger;
            public byte bRightTrigger;
            public short sThumbLX;
            public short sThumbLY;
            public short sThumbRX;
            public short sThumbRY;

            public bool IsButtonPressed(ButtonMask b) {
                // The short is sign-extended to int before masking, which keeps bit 0x8000. With
                // wButtons 0x1001, A gives 0x1001 & 0x1000 = 0x1000, so true, and B gives 0, so
                // false.
                return ((this.wButtons & (int)b) != 0);
            }

        }

        [Flags]
        public enum ButtonMask {
            DPAD_UP			= 0x0001,
            DPAD_DOWN		= 0x0002,
            DPAD_LEFT		= 0x0004,
            DPAD_RIGHT		= 0x0008,
            START			= 0x0010,
            BACK			= 0x0020,
            LEFT_THUMB	    = 0x0040,
            RIGHT_THUMB	    = 0x0080,
            LEFT_SHOULDER	= 0x0100,
            RIGHT_SHOULDER	= 0x0200,
            A				= 0x1000,
            B				= 0x2000,
            X				= 0x4000,
            Y				= 0x8000,
        }
    }
}
