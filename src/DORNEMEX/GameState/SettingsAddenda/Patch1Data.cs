using System;

namespace DORNEMEX.GameState.SettingsAddenda
{
    /// <summary>
    /// Settings added by the first patch, kept apart from the original settings block.
    /// </summary>
    [Serializable]
    public class Patch1Data
    {
        /// <summary>
        /// Scales the car shake effect; 0 turns it off.
        /// </summary>
        public float shakeAmt;

        public Patch1Data()
        {
            shakeAmt = 1.0f;
        }
    }
}
