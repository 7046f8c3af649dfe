/*
 * Shows one user's rolling season results as a row of event cards, one per entry the rolling
 * season tracker holds for that user. Its handler first sends SetUserName and then
 * InitializeScreen with the user's participant id. The transition then waits a second, plays the
 * points update animation and pauses briefly before revealing the accept button, which stays
 * hidden from init until then.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;

using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.AudioSystem;
using TMPro;
using System.Collections.Generic;

namespace DORNEMEX.UI.Screens.Multiplayer_RollingSeasonUpdate
{
    /// <summary>
    /// Name payload for the SetUserName message; only name reaches the display.
    /// </summary>
    public struct RollingSeason_User_Name {
        public string name;
        public bool is_verified;

        public RollingSeason_User_Name(string _name, bool isVerified) {
            name = _name;
            is_verified = isVerified;
        }
    }

    public class Multiplayer_RollingSeasonUpdate : AMachScreen
    {
        [SerializeField]
        private RollingSeasonPointsDisplay m_season_displays;
        [SerializeField]
        private MUI_ButtonPrompt m_accept_button;

        private int m_p1_total_old = 0;
        private int m_p1_total_new = 0;

        private const bool ALLOWS_SKIPPING = true;

        private const float PRE_ANIMATION_DELAY = 1f;
        private const float PRE_LEADER_AWARD_DELAY = 0.25f;

        #region MACH_OVERRIDES

        /// <summary>
        /// A null event still yields an empty card, so the card list keeps one entry per tracker
        /// slot in the tracker's order. The track name comes from the game data's track list, and
        /// the points double as the card's payload.
        /// </summary>
        private RollingSeasonDataElement make_rolling_card_data(RollingSeasonEvent event_data)
        {
            if(event_data != null)
            {
                string name = GSProxy.gameState.GetGameDataProvider().trackList.GetById(event_data.TrackId).trackName;
                var rolling_data = new RollingSeasonDataElement(name, event_data.Points, event_data.Place);
                rolling_data.SetPayload(event_data.Points);

                return rolling_data;
            }

            return new RollingSeasonDataElement();
        }

        /// <summary>
        /// Builds one card per tracker entry, in the tracker's order, and passes them to the
        /// display with real-time update turned off.
        /// </summary>
        private void init_rolling_seasons(ParticipantId user_pid)
        {
            var tracker = GSProxy.gameState.GetRollingSeasonTracker();

            List<RollingSeasonDataElement> events_data = new List<RollingSeasonDataElement>();
            var event_list = tracker.GetList(user_pid);

            for(int event_idx = 0; event_idx < event_list.Count; ++event_idx)
            {
                events_data.Add(make_rolling_card_data(event_list[event_idx]));

                var rolling_event = event_list[event_idx];

                if (rolling_event != null)
                {
                    if (event_idx == 0)
                    {
                        m_p1_total_old += rolling_event.Points;
                    }
                    else if (event_idx < event_list.Count - 1)
                    {
                        m_p1_total_new += rolling_event.Points;
                    }
                    else
                    {
                        m_p1_total_old += rolling_event.Points;
                        m_p1_total_new += rolling_event.Points;
                    }
                }
            }

            bool real_time_update = false;

            m_season_displays.Initialize(events_data, real_time_update);
        }

        private void set_title(RollingSeason_User_Name user)
        {
            m_season_displays.SetPlayerName(user.name);
        }

        protected override void mach_init()
        {
            // Hidden until mach_transition_on has finished animating, so the button cannot appear
            // before the update has played.
            m_accept_button.gameObject.SetActive(false);

            m_msg_handler_registry.RegisterImmediateAction<RollingSeason_User_Name>("SetUserName", set_title);
            // The handler sends this before yielding to the base transition, so the cards exist by
            // the time mach_transition_on animates them.
            m_msg_handler_registry.RegisterImmediateAction<ParticipantId>("InitializeScreen", init_rolling_seasons);
        }

        protected override IEnumerator mach_transition_on()
        {
            // Fixed one-second pause before the season update animates.
            yield return new WaitForSeconds(PRE_ANIMATION_DELAY);

            bool was_leader = false;

            if (was_leader)
            {
                yield return m_anim_system.PlayTransition(m_season_displays.Animate_Show_Leader(false), true);
            }

            // Do normal display.
            yield return m_season_displays.Animate_Update(true);

            yield return new WaitForSeconds(PRE_LEADER_AWARD_DELAY);

            bool is_new_leader = false;

            if (is_new_leader) {
                // Play new leader Sound
                DORNEMEXAudio.PlayUISound(UISound.PresentBig);

                yield return m_anim_system.PlayTransition(m_season_displays.Animate_Show_Leader(true), true);
            }


            // Shown only after every animation and delay above has finished.
            m_accept_button.gameObject.SetActive(true);
        }
        #endregion
    }
}
