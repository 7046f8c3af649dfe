using System;
using DORNEMEX.Types;
using UnityEngine;

namespace PitAnim
{
    /// <summary>
    /// Makes the pit crew animations: one prefab per combination of tire and fuel tasks, and the
    /// damage repair animation.
    /// </summary>
    public class PitAnimFactory : MonoSingleton<PitAnimFactory>
    {
        [Serializable]
        private class TaskAnimation
        {
            public NHostData.PitTires tires;
            public NHostData.PitFuel fuel;
            public GameObject prefab;
        }

        [SerializeField]
        private TaskAnimation[] m_task_animations = new TaskAnimation[0];

        [SerializeField]
        private GameObject m_repair_animation;

        /// <summary>
        /// The animation of the given pit tasks, or null when there are none or none is made for
        /// that combination.
        /// </summary>
        public GameObject FabricateAnimation(NHostData.PitTires tires, NHostData.PitFuel fuel, int player_idx)
        {
            if (tires == NHostData.PitTires.PIT_TIRES_NONE && fuel == NHostData.PitFuel.PIT_FUEL_NONE)
            {
                return null;
            }

            for (int i = 0; i < m_task_animations.Length; ++i)
            {
                TaskAnimation ta = m_task_animations[i];
                if (ta.tires == tires && ta.fuel == fuel && ta.prefab != null)
                {
                    GameObject go = Instantiate(ta.prefab);
                    go.name = ta.prefab.name + " [Player " + player_idx + "]";
                    return go;
                }
            }

            return null;
        }

        public GameObject FabricateRepairAnimation(int vp_idx)
        {
            GameObject go = Instantiate(m_repair_animation);
            go.name = m_repair_animation.name + " [Viewport " + vp_idx + "]";
            return go;
        }
    }
}
