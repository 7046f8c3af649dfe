using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.TrackSupport
{
    /// <summary>
    /// Hands the race scene's frame messages to the race's services, but only once every
    /// restrictor allows it: then awake once, start once on the next frame, and from then on
    /// every fixed update, update, late update and GUI pass. Restrictors can be added only before the awake.
    /// </summary>
    public class DORNEMEXRaceMessageRelayer : MonoBehaviour
    {
        private static DORNEMEXRaceMessageRelayer s_instance;

        public event Action e_OnAwake;
        public event Action e_OnStart;
        public event Action e_OnFixedUpdate;
        public event Action e_OnGUI;
        public event Action e_OnUpdate;
        public event Action e_OnLateUpdate;

        private List<IMGIRaceMessageRelayRestrictor> m_restrictors = new List<IMGIRaceMessageRelayRestrictor>();
        private bool m_awoken;
        private bool m_started;

        /// <summary>
        /// The scene's relayer, made when first asked for.
        /// </summary>
        public static DORNEMEXRaceMessageRelayer Instance
        {
            get
            {
                if (s_instance == null)
                {
                    new GameObject("RaceMessageRelayer").AddComponent<DORNEMEXRaceMessageRelayer>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// A race scene's relayer exists (the game is at the track).
        /// </summary>
        public static bool IsInstantiated
        {
            get { return s_instance != null; }
        }

        /// <summary>
        /// False, and the restrictor is not added, once the messages have begun.
        /// </summary>
        public static bool TryAddRestrictor(IMGIRaceMessageRelayRestrictor r)
        {
            DORNEMEXRaceMessageRelayer relayer = Instance;
            if (relayer.m_awoken)
            {
                return false;
            }
            relayer.m_restrictors.Add(r);
            return true;
        }

        private void Awake()
        {
            s_instance = this;
            e_OnAwake += () => { };
            e_OnStart += () => { };
            e_OnFixedUpdate += () => { };
            e_OnGUI += () => { };
            e_OnUpdate += () => { };
            e_OnLateUpdate += () => { };
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        private bool allowed()
        {
            foreach (IMGIRaceMessageRelayRestrictor r in m_restrictors)
            {
                if (!r.MessagesAreAllowed())
                {
                    return false;
                }
            }
            return true;
        }

        private void FixedUpdate()
        {
            if (m_started)
            {
                e_OnFixedUpdate();
            }
        }

        private void Update()
        {
            if (!m_awoken)
            {
                if (allowed())
                {
                    m_awoken = true;
                    e_OnAwake();
                }
                return;
            }
            if (!m_started)
            {
                m_started = true;
                e_OnStart();
                return;
            }
            e_OnUpdate();
        }

        private void LateUpdate()
        {
            if (m_started)
            {
                e_OnLateUpdate();
            }
        }

        private void OnGUI()
        {
            if (m_started)
            {
                e_OnGUI();
            }
        }
    }
}
