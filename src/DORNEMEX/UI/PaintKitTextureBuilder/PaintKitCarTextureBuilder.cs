using System;
using DORNEMEX.CarManager;
using DORNEMEX.Types;

namespace DORNEMEX.UI.PaintKitTextureBuilder
{
    /// <summary>
    /// Paints the player's custom cars from their paint kit definitions. Career and the other
    /// modes keep separate paint kits; the builder knows which of the two it works for.
    /// </summary>
    public class PaintKitCarTextureBuilder : MonoSingleton<PaintKitCarTextureBuilder>
    {
        /// <summary>
        /// One league's paint kit for one car model, as saved.
        /// </summary>
        [Serializable]
        public class PaintKitDefinition
        {
            public CarModel model;
            public LeagueType league;

            public PaintKitDefinition(CarModel model, LeagueType league)
            {
                this.model = model;
                this.league = league;
            }
        }

        private bool m_is_in_career_mode = false;

        public bool IsInCareerMode()
        {
            return m_is_in_career_mode;
        }

        public void SwitchToCareerMode(bool is_career_mode)
        {
            m_is_in_career_mode = is_career_mode;
        }
    }
}
