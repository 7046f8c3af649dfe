using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// The PC controllers of the local players, one virtual controller per player slot. Begin
    /// makes them with the default keyboard mappings.
    /// </summary>
    public class PCControllerManager
    {
        /// <summary>
        /// A player's controller: which key drives each of the game's menu actions.
        /// </summary>
        private class VirtualPCController : IVirtualPCController
        {
            private readonly Dictionary<string, KeyCode> m_mappings = new Dictionary<string, KeyCode>();

            public VirtualPCController()
            {
                LoadMappings();
            }

            public void LoadMappings()
            {
                m_mappings.Clear();
                m_mappings["ACCEPT"] = KeyCode.Return;
                m_mappings["BACK"] = KeyCode.Escape;
                m_mappings["UP"] = KeyCode.UpArrow;
                m_mappings["DOWN"] = KeyCode.DownArrow;
                m_mappings["LEFT"] = KeyCode.LeftArrow;
                m_mappings["RIGHT"] = KeyCode.RightArrow;
                m_mappings["OPTION"] = KeyCode.Space;
            }
        }

        private readonly List<VirtualPCController> m_controllers = new List<VirtualPCController>();

        public void Begin()
        {
            m_controllers.Clear();
            for (int i = 0; i < Consts.MAX_PLAYERS; ++i)
            {
                m_controllers.Add(new VirtualPCController());
            }
        }

        /// <summary>
        /// Null before Begin, and for a player index without a slot.
        /// </summary>
        public IVirtualPCController GetVirtualController(int player_idx)
        {
            if (player_idx < 0 || player_idx >= m_controllers.Count)
            {
                return null;
            }

            return m_controllers[player_idx];
        }
    }
}
