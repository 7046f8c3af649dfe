/*
 * Drives a leaderboard title bar in one of two modes: an accumulation view with a title and a
 * subtitle, or a per-track lap-time view with a logo, a track name and a stability-help subtitle.
 * InitializeVisual must be called first with the animation system, because it builds the arrow
 * helpers that DisplayArrows, PlayLeftArrow and PlayRightArrow use; before that those fields are
 * null.
 */
using DORNEMEX;
using DORNEMEX.UI.Elements.MachElements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements {
    public class TitleBar_Leaderboard : MonoBehaviour {
        [SerializeField]
        private GameObject[] m_lap_time_displays;

        [SerializeField]
        private GameObject m_accumulation_display;

        [SerializeField]
        private TextMeshProUGUI m_accumulation_title;

        [SerializeField]
        private TextMeshProUGUI m_accumulation_subtitle;

        [SerializeField]
        private Image m_logo;

        [SerializeField]
        private TextMeshProUGUI m_track_title;

        [SerializeField]
        private TextMeshProUGUI m_sub_category_title;

        protected DORNEMEXAnimationSystem m_anim_sys;

        #region Arrow Button Stuff

        // Required for animating the arrows
        [SerializeField]
        private GameObject m_left_button;

        [SerializeField]
        private GameObject m_right_button;

        Animator m_decrement_arrow_anim;
        Animator m_increment_arrow_anim;


        // Helper for animating
        // Animates the buttons used to switch between the pages
        ArrowAnims m_decrement_arrow;
        ArrowAnims m_increment_arrow;

        #endregion Arrow Button Stuff

        /// <summary>
        /// Accumulation mode: hides every lap-time display and shows the accumulation display with
        /// the given title and time frame.
        /// </summary>
        public void SetData(string accumulationTitle, string timeFrame, int pageNumber, int totalPages) {
            foreach (GameObject obj in m_lap_time_displays) {
                obj.SetActive(false);
            }
            m_accumulation_display.SetActive(true);
            m_accumulation_title.text = accumulationTitle;
            m_accumulation_subtitle.text = timeFrame;
        }

        /// <summary>
        /// Track mode, the reverse of the other overload: shows the lap-time displays, hides the
        /// accumulation display, then fills in the logo, the track name and the subtitle.
        /// </summary>
        public void SetData(Sprite logo, string trackName, string timeFrame, int pageNumber, int totalPages, bool isSimPhysics) {
            foreach (GameObject obj in m_lap_time_displays) {
                obj.SetActive(true);
            }
            m_accumulation_display.SetActive(false);
            m_logo.sprite = logo;
            m_track_title.text = trackName;
            // Builds the subtitle: with isSimPhysics true and timeFrame "Weekly" it reads
            // "Stability Help Off - Weekly", and with false it reads "Stability Help On - Weekly".
            string stabilityHelpOverride = "Stability Help ";
            stabilityHelpOverride += isSimPhysics ? "Off " : "On ";
            stabilityHelpOverride += "- " + timeFrame;
            m_sub_category_title.text = stabilityHelpOverride;
        }

        /// <summary>
        /// Switches both arrows together between their normal and off states, so one arrow can't be
        /// shown alone.
        /// </summary>
        public void DisplayArrows(bool show) {
            if (show) {
                m_decrement_arrow.NormalArrow();
                m_increment_arrow.NormalArrow();
            } else {
                m_decrement_arrow.TurnOffArrow();
                m_increment_arrow.TurnOffArrow();
            }
        }

        /// <summary>
        /// Stores the animation system and wraps the Animator of each arrow button object in an
        /// ArrowAnims helper; if a button has no Animator, its helper receives null.
        /// </summary>
        public void InitializeVisual(DORNEMEXAnimationSystem anim_system) {
            m_anim_sys = anim_system;
            m_decrement_arrow_anim = m_left_button.GetComponent<Animator>();
            m_increment_arrow_anim = m_right_button.GetComponent<Animator>();
            m_decrement_arrow = new ArrowAnims(m_decrement_arrow_anim, m_anim_sys);
            m_increment_arrow = new ArrowAnims(m_increment_arrow_anim, m_anim_sys);
        }

        /// <summary>
        /// Plays the pressed animation on the left (decrement) arrow; PlayRightArrow does the same
        /// for the right (increment) arrow.
        /// </summary>
        public void PlayLeftArrow() {
            m_decrement_arrow.PressedArrow();
        }

        public void PlayRightArrow() {
            m_increment_arrow.PressedArrow();
        }
    }
}
