/*
 * Shows a titled row of progress markers, one slot per step, each marked checked or failed from a
 * history array, and plays per-slot Animator transitions through DORNEMEXAnimator and
 * DORNEMEXAnimationSystem. SetData lays out the static state and starts Reset animations for
 * pending slots. Anim_UpdateImage reveals a slot's result with a sound and a success or fail
 * animation. Each slot's main display object needs an Animator, since GetComponent results are
 * used without checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Elements
{
    public class OrderedImageDisplay : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_title;

        [SerializeField]
        private GameObject[] m_main_display;

        [SerializeField]
        private GameObject[] m_state_unchecked;

        [SerializeField]
        private GameObject[] m_state_checked;

        [SerializeField]
        private GameObject[] m_state_failed;

        public OrderedImageDisplay()
        {
        }

        /// <summary>
        /// Loops over m_state_unchecked.Length slots, whose own objects are not toggled here.
        /// m_main_display, m_state_checked and m_state_failed need at least that many entries, and
        /// history needs at least `completed`. For example, with total 5, completed 2 and history
        /// starting true,false: slot 0 is checked, slot 1 failed, slots 2-4 show no mark and start
        /// a Reset, and slots from 5 on are hidden.
        /// </summary>
        public void SetData(string title, int total, int completed, bool[] history)
        {
            m_title.text = title;

            for (int img_idx = 0; img_idx < m_state_unchecked.Length; img_idx++)
            {
                m_main_display[img_idx].SetActive(img_idx < total);

                if (img_idx < completed)
                {
                    m_state_checked[img_idx].SetActive(history[img_idx]);
                    m_state_failed[img_idx].SetActive(!history[img_idx]);
                }
                else
                {
                    m_state_checked[img_idx].SetActive(false);
                    m_state_failed[img_idx].SetActive(false);
                }

                if (img_idx >= completed && img_idx < total)
                {
                    // The Reset coroutines run on this component, so the GameObject must be active
                    // when SetData is called.
                    StartCoroutine(Anim_ResetImage(img_idx));
                }
            }
        }

        /// <summary>
        /// Calls StopPlayback on every slot's Animator and does not change which marks are shown.
        /// </summary>
        public void Anim_Reset()
        {
            for (int img_idx = 0; img_idx < m_state_unchecked.Length; img_idx++)
            {

                Animator animator = m_main_display[img_idx].GetComponent<Animator>();
                animator.StopPlayback();
            }
        }

        /// <summary>
        /// Indices at or past the display or checked arrays end the coroutine silently, but a
        /// negative index is not caught. The mark is set before the transition, so it is already
        /// correct if the animation is skipped.
        /// </summary>
        public IEnumerator Anim_UpdateImage(int image_idx, bool was_successful)
        {
            const bool IS_NOT_LOOPING = false;
            const bool ALLOWS_SKIPPING = true;

            if(image_idx >= m_main_display.Length)
            {
                yield break;
            }
            if (image_idx >= m_state_checked.Length)
            {
                yield break;
            }


            Animator animator = m_main_display[image_idx].GetComponent<Animator>();
            string desired_state = was_successful ? "Update_Success" : "Update_Fail";
            DORNEMEXAnimator grow_animator = new DORNEMEXAnimator(animator, desired_state, IS_NOT_LOOPING);
            DORNEMEXAnimationSystem anim_system = new DORNEMEXAnimationSystem();

            m_state_checked[image_idx].SetActive(was_successful);
            m_state_failed[image_idx].SetActive(!was_successful);

            DORNEMEXAudio.PlayUISound(UISound.PositionIncrease);
            yield return anim_system.PlayTransition(grow_animator, ALLOWS_SKIPPING);
        }

        /// <summary>
        /// Plays the "Reset" state only if layer 0 of the slot's Animator has one; otherwise the
        /// coroutine ends with no change.
        /// </summary>
        public IEnumerator Anim_ResetImage(int image_idx)
        {
            const bool IS_NOT_LOOPING = false;
            const bool ALLOWS_SKIPPING = true;

            if (image_idx >= m_main_display.Length)
            {
                yield break;
            }
            if (image_idx >= m_state_checked.Length)
            {
                yield break;
            }


            Animator animator = m_main_display[image_idx].GetComponent<Animator>();
            if (animator.HasState(0, Animator.StringToHash("Reset")))
            {
                DORNEMEXAnimator reset_anim = new DORNEMEXAnimator(animator, "Reset", IS_NOT_LOOPING);
                DORNEMEXAnimationSystem anim_system = new DORNEMEXAnimationSystem();
                yield return anim_system.PlayTransition(reset_anim, ALLOWS_SKIPPING);
            }
            else
            {
                yield break;
            }

        }

        void Awake()
        {
        }
    }

}
