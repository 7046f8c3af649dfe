/*
 * Fades a full-screen Image to opaque and back using the same named push and pop list as the
 * darkener. UI input is disabled while the screen is covered. Awake zeroes the image alpha and
 * subscribes to ApplicationState events. Returning to a screen clears the list, stops any fade,
 * hides the image, re-enables UI input if needed, and ignores pushes and pops until the
 * screen-returned event arrives. start_fade keeps at most one fade running, and PushFaderAndWait
 * lets a coroutine wait until the screen is fully covered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
    [RequireComponent(typeof(Image))]
    public class MUI_ScreenFader : AValuelessElement
    {
        [SerializeField]
        [HideInInspector]
        private Image m_image;

        private List<string>    faderList = new List<string>();

        /*    VARIABLES     */
        private float m_max = 1f;
        public float m_time = 1f;
        private Color m_color = new Color();
        /// <summary>
        /// False from the returning-to-screen event until the screen-returned event; while false,
        /// PushFader and PopFader do nothing.
        /// </summary>
        private bool m_enabled = true;
        private Coroutine m_fade;

        protected override void Element_Awake()
        {
            m_image = gameObject.GetComponent<Image>();
            // Keeps the image's tint RGB; the fades change only the alpha.
            m_color = m_image.color;
            m_color.a = 0f;
            m_image.color = m_color;

            ApplicationState.e_screen_returned_to   += start_fader;
            ApplicationState.e_returning_to_screen  += clear_and_stop_fader;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the static events stop calling into a destroyed fader.
            ApplicationState.e_screen_returned_to   -= start_fader;
            ApplicationState.e_returning_to_screen  -= clear_and_stop_fader;
        }

        /*    ACTIONS     */
        private IEnumerator fade_in()
        {
            // UI input goes off as soon as covering starts. In this code, only the end of fade_out
            // or clear_and_stop_fader turn it back on.
            InputSys.Global().SetUIEnabled(false);
            float startAlpha = m_image.color.a;
            float tempTime = 0;
            float temp_max = m_max;

            m_image.enabled = true;
            Color myColor = m_image.color;
            myColor.a = m_max;

            // The loop ends without a separate final assignment, but Lerp clamps a tempTime of 1
            // or more, so the last frame sets the alpha exactly to the target.
            while (tempTime < 1f)
            {
                if (!Mathf.Approximately(m_time, 0f))
                {
                    tempTime += (Time.deltaTime / m_time);
                }
                else
                {
                    tempTime = 1f;
                }

                myColor.a = Mathf.Lerp(startAlpha, temp_max, tempTime);
                m_image.color = myColor;

                yield return null;
            }
        }

        private IEnumerator fade_out()
        {
            float startAlpha = m_image.color.a;
            float tempTime = 0f;
            Color myColor = m_image.color;

            while (tempTime < 1f)
            {
                if (!Mathf.Approximately(m_time, 0f))
                {
                    tempTime += (Time.deltaTime / m_time);
                }
                else
                {
                    tempTime = 1f;
                }

                myColor.a = Mathf.Lerp(startAlpha, 0f, tempTime);
                m_image.color = myColor;

                yield return null;
            }
            // The image is disabled only once fully transparent, and then input comes back.
            m_image.enabled = false;
            InputSys.Global().SetUIEnabled(true);
        }

        /// <summary>
        /// Stops the fade still running, if any, so only one fade moves the alpha.
        /// </summary>
        private void start_fade(IEnumerator fade)
        {
            if (m_fade != null)
            {
                StopCoroutine(m_fade);
            }
            m_fade = StartCoroutine(fade);
        }

        private void clear_and_stop_fader()
        {
            faderList.Clear();
            if (m_fade != null)
            {
                StopCoroutine(m_fade);
                m_fade = null;
            }
            // Zeroing the alpha makes IsFadedOut true and lets the next fade_in start from 0.
            m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0f);
            m_image.enabled = false;

            if( !InputSys.Global().IsUIEnabled() )
            {
                InputSys.Global().SetUIEnabled(true);
            }

            m_enabled = false;
        }

        private void start_fader()
        {
            m_enabled = true;
        }

        public bool IsFadedIn()
        {
            // True only once the alpha reaches m_max, which fade_in sets on its final frame.
            if (m_image.color.a >= m_max)
            {
                return true;
            }

            return false;
        }

        public bool IsFadedOut()
        {
            if (m_image.color.a <= 0f)
            {
                return true;
            }

            return false;
        }

        public void PushFader(string name)
        {
            if (!m_enabled)
            {
                return;
            }

            if (faderList.Count == 0)
            {
                start_fade(fade_in());
            }

            faderList.Add(name);
        }

        public void PopFader(string name)
        {
            if (!m_enabled)
            {
                return;
            }

            if (faderList.Contains(name))
            {
                faderList.Remove(name);

                if (faderList.Count < 1)
                {
                    start_fade(fade_out());
                }
            }
        }

        /// <summary>
        /// The loop also ends when clear_and_stop_fader clears m_enabled, so a waiter cannot hang
        /// if the screen is left mid-fade. While disabled, the push is ignored and the wait ends at
        /// once.
        /// </summary>
        public IEnumerator PushFaderAndWait(string name)
        {
            PushFader(name);

            while (m_enabled && !IsFadedIn())
            {
                yield return null;
            }
        }
    }
}
