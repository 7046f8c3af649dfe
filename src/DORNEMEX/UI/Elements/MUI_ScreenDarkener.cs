/*
 * Darkens the screen through a CanvasGroup's alpha on behalf of callers that each push a named
 * request. A push onto an empty list starts a fade up to full alpha, and the pop that empties the
 * list starts a fade back to 0. Pushes and pops in between only change the list. Each fade lerps
 * from the current alpha over m_time seconds, or finishes in one step when m_time is about zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
    public class MUI_ScreenDarkener : AValuelessElement
    {
        [SerializeField]
        private CanvasGroup     m_canvas_group;

        /// <summary>
        /// Names may repeat: each push adds an entry and each pop removes one, so the screen stays
        /// dark until every pushed entry has been popped.
        /// </summary>
        private List<string> darkenerList = new List<string>();

        private Coroutine m_fade;

        /*    VARIABLES     */
        private float m_max = 1f;
        public float m_time = 1f;

        /*    ACTIONS     */
        private IEnumerator fade_in(bool instantOn)
        {
            float startAlpha = m_canvas_group.alpha;
            float tempTime = 0;

            // With instantOn, alpha jumps to full and the loop is skipped.
            if (instantOn)
            {
                m_canvas_group.alpha = m_max;
                tempTime = 1;
            }

            // Example: with m_time = 1 at 60 frames per second, the fade takes about 60 frames.
            // tempTime may overshoot 1 on the last frame, but Lerp clamps its input.
            while(tempTime < 1f)
            {
                if(!Mathf.Approximately(m_time, 0f))
                {
                    tempTime += (Time.deltaTime / m_time);
                }
                else
                {
                    tempTime = 1f;
                }

                m_canvas_group.alpha = Mathf.Lerp(startAlpha, m_max, tempTime);

                yield return null;
            }
            // Sets the exact target after the loop, including when the instant path skipped it.
            m_canvas_group.alpha = m_max;

        }
     
        private IEnumerator fade_out()
        {
            float startAlpha = m_canvas_group.alpha;
            float tempTime = 0;

            while(tempTime < 1f)
            {
                if(!Mathf.Approximately(m_time, 0f))
                {
                    tempTime += (Time.deltaTime / m_time);
                }
                else
                {
                    tempTime = 1f;
                }

                m_canvas_group.alpha = Mathf.Lerp(startAlpha, 0f, tempTime);

                yield return null;
            }
            m_canvas_group.alpha = 0f;
        }

        public void PushDarkener(string name, bool instantOn = false)
        {
            if (darkenerList.Count == 0)
            {
                // Stops a fade-out still in progress so it does not keep lowering the alpha
                // against the new fade-in.
                if (m_fade != null)
                {
                    StopCoroutine(m_fade);
                }
                m_fade = StartCoroutine(fade_in(instantOn));
            }

            darkenerList.Add(name);
        }

        public void PopDarkener(string name)
        {
            // Names not in the list are ignored, so a stray pop cannot start a fade-out.
            if (darkenerList.Contains(name))
            {
                darkenerList.Remove(name);

                if (darkenerList.Count < 1)
                {
                    m_fade = StartCoroutine(fade_out());
                }
            }
        }

        public float CurrentDarkenedValue()
        {
            return m_canvas_group.alpha;
        }

        public int CurrentStackCount()
        {
            return darkenerList.Count;
        }

        public bool HasCallInList(string name)
        {
            return darkenerList.Contains(name);
        }
    }
}
