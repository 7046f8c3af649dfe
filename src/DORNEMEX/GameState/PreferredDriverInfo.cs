using System;

namespace DORNEMEX.GameState
{
    [Serializable]
    public class PreferredDriverInfo : ISelectedDriverInfo
    {
        public PersonaId        m_base_persona_id;
        public CarAppearanceId  m_appearance_id;
        public LeagueType       m_league;

        public PreferredDriverInfo(PersonaId p, CarAppearanceId a, LeagueType l)
        {
            m_base_persona_id = p;
            m_appearance_id   = a;
            m_league          = l;
        }

        public PersonaId       base_persona_id { get { return m_base_persona_id; } }
        public CarAppearanceId appearance_id   { get { return m_appearance_id; } }
    }

    [Serializable]
    public class PreferredDriverInfoForPlayer
    {
        public PreferredDriverInfo[] preferred_drivers;

        public PreferredDriverInfoForPlayer(int max)
        {
            preferred_drivers = new PreferredDriverInfo[max];
        }

        private int find_empty_slot()
        {
            for(int i=0; i<preferred_drivers.Length; i++)
            {
                if(preferred_drivers[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }

        private int find_slot_for_league(LeagueType l)
        {
            for(int i=0; i<preferred_drivers.Length; i++)
            {
                if(   preferred_drivers[i] != null
                   && preferred_drivers[i].m_league == l
                  )
                {
                    return i;
                }
            }

            return -1;
        }

        public void SetForLeague(LeagueType l, PreferredDriverInfo src)
        {
            int i = find_slot_for_league(l);

            if(i < 0)
            {
                i = find_empty_slot();
            }

            if(i >= 0)
            {
                preferred_drivers[i] = src;
                return;
            }

            #if DEBUG
            throw new Exception("Set failed");
            #endif
        }

        public PreferredDriverInfo GetForLeague(LeagueType l)
        {
            int i = find_slot_for_league(l);

            if(i >= 0)
            {
                return preferred_drivers[i];
            }

            return null;
        }
    }
}
