using UnityEngine;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One league's slot on the team screen: the league, its logo, what the slot shows and, for a
    /// joined team, that team (null otherwise).
    /// </summary>
    public class TeamSlot
    {
        public LeagueType league;
        public Sprite leagueLogo;
        public TeamDisplayType teamState;
        public ITeamDisplay teamDisplayInfo;
    }
}
