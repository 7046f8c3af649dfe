using System;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// One value for each career league (cup, xfinity, truck). Every walk over the leagues, and
    /// the priority lookups, go in that order, hardest league first. Leagues outside the career
    /// read as default(T) and are not stored.
    /// </summary>
    [Serializable]
    public class LeagueBundle<T>
    {
        public T cup;
        public T xfinity;
        public T truck;

        private static readonly LeagueType[] s_leagues = new LeagueType[] { LeagueType.CUP, LeagueType.XFINITY, LeagueType.TRUCK };

        public LeagueBundle()
        {
        }

        public T GetByLeague(LeagueType league)
        {
            switch (league)
            {
                case LeagueType.CUP:
                    return cup;
                case LeagueType.XFINITY:
                    return xfinity;
                case LeagueType.TRUCK:
                    return truck;
                default:
                    return default(T);
            }
        }

        public void SetByLeague(LeagueType league, T value)
        {
            switch (league)
            {
                case LeagueType.CUP:
                    cup = value;
                    break;
                case LeagueType.XFINITY:
                    xfinity = value;
                    break;
                case LeagueType.TRUCK:
                    truck = value;
                    break;
                default:
                    break;
            }
        }

        public void SetAllLeagues(T value)
        {
            cup = value;
            xfinity = value;
            truck = value;
        }

        /// <summary>
        /// Stores what the callback returns for each league.
        /// </summary>
        public void SetForEachLeague(Func<LeagueType, T> make)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                SetByLeague(s_leagues[i], make(s_leagues[i]));
            }
        }

        /// <summary>
        /// Stores what the callback returns for each league, given the value held now.
        /// </summary>
        public void SetForEachLeague(Func<T, LeagueType, T> update)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                SetByLeague(s_leagues[i], update(GetByLeague(s_leagues[i]), s_leagues[i]));
            }
        }

        public void DoForAllLeagues(Action<T> action)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                action(GetByLeague(s_leagues[i]));
            }
        }

        public void DoForAllLeagues(Action<T, LeagueType> action)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                action(GetByLeague(s_leagues[i]), s_leagues[i]);
            }
        }

        /// <summary>
        /// True when the test holds for every league.
        /// </summary>
        public bool TestAllLeagues(Func<T, bool> test)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                if (!test(GetByLeague(s_leagues[i])))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The value of the first league, hardest first, whose value passes the test; default(T)
        /// when none does.
        /// </summary>
        public T GetByLeaguePriority(Func<T, bool> test)
        {
            LeagueType league = GetLeagueByPriority(test);
            return GetByLeague(league);
        }

        /// <summary>
        /// The first league, hardest first, whose value passes the test; LeagueType.INVALID when
        /// none does.
        /// </summary>
        public LeagueType GetLeagueByPriority(Func<T, bool> test)
        {
            for (int i = 0; i < s_leagues.Length; ++i)
            {
                if (test(GetByLeague(s_leagues[i])))
                {
                    return s_leagues[i];
                }
            }

            return LeagueType.INVALID;
        }
    }
}
