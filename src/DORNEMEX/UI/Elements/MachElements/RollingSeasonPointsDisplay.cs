/*
 * Shows one player's rolling-season score card: a title, a points total and a row of
 * RollingSeasonTile children, one per race result. Initialize binds each child tile to the data
 * element at the same position and shows the total at once. Animate_Update later recounts the
 * total and rolls the number up from zero. Animate_Show_Leader supplies the leader highlight
 * animation, which callers either play or skip.
 */
using System;
using System.Collections.Generic;
using DORNEMEX.AudioSystem;
using UnityEngine;
using DORNEMEX.Input;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class RollingSeasonPointsDisplay : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_player_title;

        [SerializeField]
        private TextMeshProUGUI m_total_points_display;

        [SerializeField]
        private Transform m_button_attach_point;

        [SerializeField]
        private Animator m_anim;

        private const string UPDATE = "Update";

        private const string PRESENT = "Present Leader";

        private const string UNPRESENT = "UnPresent Leader";

        private const bool IS_NOT_SKIPPABLE = false;

        private const bool IS_NOT_LOOPING = false;

        private const bool IS_SKIPPABLE = true;

        private List<RollingSeasonDataElement> m_data;

        private int m_total_points;

        private const int ROLLING_SEASON_RACE_COUNT = 4;

        public void SetPlayerNumber(int player_number)
        {
            m_player_title.text = "PLAYER " + player_number;
        }

        public void SetPlayerName(string name)
        {
            m_player_title.text = name;
        }

        /// <summary>
        /// Child tiles are collected in hierarchy order and paired by index with data_els, so the
        /// list needs at least as many elements as there are children. Only the first four elements
        /// count toward the total. The leader animation is jumped to its end, so the card opens in
        /// its final state without playing it.
        /// </summary>
        public void Initialize(List<RollingSeasonDataElement> data_els, bool is_leader)
        {
            m_data = data_els;
            List<RollingSeasonTile> button_list = new List<RollingSeasonTile>();
            for (int i = 0; i < m_button_attach_point.childCount; i++)
            {
                Transform child = m_button_attach_point.GetChild(i);
                RollingSeasonTile active = child.GetComponent<RollingSeasonTile>();
                button_list.Add(active);
            }
            for (int j = 0; j < button_list.Count; j++)
            {
                ((IMachListable<IMachMenuButtonDisplayable>)button_list[j]).SetData(m_data[j]);
                // Example: points 3, 5, 2, 4 and 6 over five children give 3+5+2+4 = 14. The fifth
                // tile is shown but adds nothing.
                m_total_points += ((j < ROLLING_SEASON_RACE_COUNT) ? m_data[j].GetInt() : 0);
            }
            set_total_points_display(m_total_points);
            DORNEMEXAnimator present_animation = Animate_Show_Leader(is_leader);
            present_animation.SkipToEnd();
        }

        /// <summary>
        /// Coroutine. It waits for the "Update" animator state to finish, then sums every element
        /// except the first. It then counts the display from 0 to that sum, one step per 0.01 s
        /// wait, with a tick sound each step when plays_sound is set.
        /// </summary>
        public System.Collections.IEnumerator Animate_Update(bool plays_sound)
        {
            m_total_points = 0;
            DORNEMEXAnimator update_animation = new DORNEMEXAnimator(m_anim, UPDATE, false);
            yield return update_animation.Animate();
            set_total_points_display(m_total_points);
            // Starts at 1, so element 0 is left out; with five elements this sums elements 1 to 4.
            for (int i = 1; i < m_data.Count; i++)
            {
                m_total_points += m_data[i].GetInt();
            }
            IPlayerControls pc = InputSys.Global().GetPlayerControls(0);
            // Clears earlier presses, so only a skip pressed during the count is seen.
            pc.ClearButtonHits();
            WaitForSeconds wait_cr = new WaitForSeconds(0.01f);
            for (int i = 0; i <= m_total_points; i++)
            {
                if (pc.ButtonHit(GameDigitalControlType.UI_SKIP_ANIMATION))
                {
                    // Jumping i to the total makes this step show the final number, and the loop
                    // ends after it.
                    i = m_total_points;
                }
                int pts = i;
                if (plays_sound)
                {
                    DORNEMEXAudio.PlayUISound(UISound.Count);
                }
                set_total_points_display(pts);
                yield return wait_cr;
            }
            set_total_points_display(m_total_points);
        }

        public DORNEMEXAnimator Animate_Show_Leader(bool show)
        {
            DORNEMEXAnimator present_animation;
            if (show)
            {
                present_animation = new DORNEMEXAnimator(m_anim, PRESENT, false);
            }
            else
            {
                present_animation = new DORNEMEXAnimator(m_anim, UNPRESENT, false);
            }
            return present_animation;
        }

        /// <summary>
        /// Zero or negative totals show as blank rather than "0", which is also why the display is
        /// empty right after the reset.
        /// </summary>
        private void set_total_points_display(int points)
        {
            if (points > 0)
            {
                m_total_points_display.text = points.ToString();
            }
            else
            {
                m_total_points_display.text = string.Empty;
            }
        }
    }
}
