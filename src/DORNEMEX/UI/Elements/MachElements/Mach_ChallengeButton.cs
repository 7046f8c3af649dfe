/*
 * Shows one challenge with a title, a count label and a completion checkbox driven by an Animator,
 * plus the shared zoom-on-select animation. SetData copies text from the data's labels and jumps
 * the checkbox animator to a completed or not-completed state based on GetBool. Selection is kept
 * in the animation system and reapplied from GetSelected. PlayCheckMark is a separate coroutine
 * that plays the animated check through m_anim_system, for callers that want the transition rather
 * than the jump. Start initializes the animation system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.UI.Elements.MachElements;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class Mach_ChallengeButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] TMPro.TextMeshProUGUI m_challenge_title    = null;
        [SerializeField] TMPro.TextMeshProUGUI m_challenge_count    = null;

        [SerializeField] OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;
        [SerializeField] Animator m_passed_animator = null;

        IMachMenuButtonDisplayable m_data;
        #region  State Management

        void set_state_to_regular(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        void set_state_to_disabled(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
        }

        void set_state_to_selected(bool instant)
        {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
        }

        /// <summary>
        /// Reads m_data, so SetData must have run first; both branches clear the selection with
        /// animation.
        /// </summary>
        void set_state_to_deselected()
        {
            if (!m_data.IsEnabled())
            {
                set_state_to_disabled(false);
            }
            else
            {
                set_state_to_regular(false);
            }
        }
        #endregion


        void Start()
        {
            m_overlaping_button_anim_sys.Init();
        }
        #region List Data Setter
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;

            if (m_data.IsEnabled())
            {
                    // The count comes from GetLabel and the title from GetLabel3, and the checkbox
                    // is updated only when the data is enabled.
                    m_challenge_count.text = m_data.GetLabel();
                    m_challenge_title.text = m_data.GetLabel3();

                    if (m_data.GetBool())
                    {
                        // Animator.Play jumps to the named state, so the checkbox shows its final
                        // completed or not-completed pose without the check-mark transition.
                        DoCheckboxCompleteAnim();
                    } else
                    {
                        DoCheckboxNotCompletedAnim();
                    }

                // Selection lives in the animation system, so a selected button animates back into
                // selection while an unselected one snaps to regular.
                if(m_overlaping_button_anim_sys.GetSelected())
                {
                    set_state_to_selected(false);
                }
                else
                {
                    set_state_to_regular(true);
                }
            }
            else
            {
                set_state_to_disabled(true);
            }

            this.gameObject.SetActive(m_data.IsVisible());
        }
        #endregion

        #region List Data Provider Implementation

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected(false);
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            // Scale with bounce FX
            yield return m_overlaping_button_anim_sys.OnInteracted();
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
        {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
        {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
        {
            return m_data.IsVisible();
        }

        #endregion

        public IEnumerator PlayCheckMark()
        {
            // Wraps the checkbox animator's DisplayComplete state as a non-looping animation.
            DORNEMEXAnimator   transition_on       = new DORNEMEXAnimator(m_passed_animator, "DisplayComplete", false);

            // The second argument false is the same value Mach_CareerStatusDisplay passes as
            // NO_SKIP; this coroutine ends when the yielded transition does.
            yield return m_anim_system.PlayTransition( transition_on, false );
        }

        public void DoCheckboxCompleteAnim()
        {
            m_passed_animator.Play("Completed");
        }

        public void DoCheckboxNotCompletedAnim()
        {
            m_passed_animator.Play("NotCompleted");
        }
    }
} // end of namespace
