using System;

namespace DORNEMEX.GameState.Settings
{
    /// <summary>
    /// The player's settings as saved: the session choice of each mode, the skill preset, the age
    /// check and one PerPlayerSettings per local player.
    /// </summary>
    [Serializable]
    public class Data
    {
        /// <summary>
        /// The track rating a player without any recorded rating is given (on the rating scale
        /// that starts at 85).
        /// </summary>
        private const int DEFAULT_RATING = 95;

        public PQRSetting racePracticeQualify;
        public PQRSetting championshipPracticeQualify;
        public PQRSetting careerPracticeQualify;

        public Experience experience;

        public bool playerAgeIsVerified;

        public int defaultRating;

        public PerPlayerSettings[] perPlayerSettings;

        public Data()
        {
            racePracticeQualify = PQRSetting.OFF;
            championshipPracticeQualify = PQRSetting.OFF;
            careerPracticeQualify = PQRSetting.OFF;

            experience = Experience.Normal;
            playerAgeIsVerified = false;
            defaultRating = DEFAULT_RATING;

            perPlayerSettings = new PerPlayerSettings[Consts.MAX_PLAYERS];
            for (int i = 0; i < perPlayerSettings.Length; ++i)
            {
                perPlayerSettings[i] = new PerPlayerSettings();
            }
        }
    }
}
