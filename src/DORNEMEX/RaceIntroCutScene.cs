namespace DORNEMEX
{
    /// <summary>
    /// The race's long intro: a cut scene of the field played before the start, in windows the
    /// fades fall between. A track has one when its scene registers the cut scene's length.
    /// </summary>
    public class RaceIntroCutScene : DORNEMEX.Types.BaseSingleton<RaceIntroCutScene>
    {
        /// <summary>
        /// Fades within this many seconds of the end belong to the intro's final window.
        /// </summary>
        public const float FINAL_FADE_WINDOW = 2f;

        private float m_length;
        private float m_started_at = -1f;

        public RaceIntroCutScene()
        {
            s_instance = this;
        }

        /// <summary>
        /// The track's cut scene and its length in seconds.
        /// </summary>
        public void RegisterIntro(float length)
        {
            m_length = length;
        }

        public bool HasIntro()
        {
            return m_length > 0f;
        }

        public void NotifyIntroStarted()
        {
            m_started_at = UnityEngine.Time.time;
        }

        public bool IntroIsMostLikelyOnFinalFade()
        {
            return m_started_at >= 0f && UnityEngine.Time.time - m_started_at >= m_length - FINAL_FADE_WINDOW;
        }
    }
}
