using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DORNEMEX.Input;
using DORNEMEX.Input.Devices;

namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// The PC's controllers: the keyboard is virtual controller 0, then one per XInput pad slot.
    /// The pads are read through the native XInput library, so they are there only when that
    /// library can be loaded; without it no call into it is made and the keyboard is the only
    /// controller.
    /// </summary>
    public class PCControllerManager
    {
        public const string XINPUT_LIBRARY = "DORNEMEX_XInput";
        public const int MAX_XINPUT_PADS = 4;

        private readonly List<IMGIInputDevice> m_devices = new List<IMGIInputDevice>();
        private bool m_begun = false;

        public void Begin()
        {
            if (m_begun)
            {
                return;
            }
            m_begun = true;

            m_devices.Add(new KeyboardDevice());

            IntPtr lib;
            if (NativeLibrary.TryLoad(XINPUT_LIBRARY, typeof(XInputImport).Assembly, null, out lib))
            {
                XInputImport.Init();
                for (int i = 0; i < MAX_XINPUT_PADS; ++i)
                {
                    m_devices.Add(new XInputDevice(i));
                }
            }
        }

        /// <summary>
        /// The devices there are (connected or not), the keyboard first.
        /// </summary>
        public List<IMGIInputDevice> GetDevices()
        {
            return m_devices;
        }

        /// <summary>
        /// Virtual controller idx, or null when there is no such controller.
        /// </summary>
        public IVirtualPCController GetVirtualController(int idx)
        {
            if (idx < 0 || idx >= m_devices.Count)
            {
                return null;
            }
            return m_devices[idx] as IVirtualPCController;
        }
    }
}
