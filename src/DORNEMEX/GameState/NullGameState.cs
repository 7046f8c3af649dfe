using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.GameState
{
    public class NullGameState : BaseGameState
    {
        QuickRacePersonaList m_persona_list;

        public NullGameState()
        {
            m_persona_list = new QuickRacePersonaList(1);
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override List<CarEntry> MakeCarList() { return null; }

        public override string GetAnalyticsName()
        {
            return "null-game-state";
        }

		public override void OnLeagueChanged()
		{
			m_persona_list.OnLeagueChanged ();
		}

		public override ISelectedDrivers GetSelectedDrivers()    { return m_persona_list; }
    }
}
