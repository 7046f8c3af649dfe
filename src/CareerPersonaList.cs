using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;

/// <summary>
/// The career's drivers in one league: the career player first (id CAREER_PERSONA_ID), then the
/// league's career personas. As the career's selected drivers it names the career player in the
/// car the player drives; the second constructor gives that car when the player takes another
/// driver's seat (the driver stays in the list, the season decides who races).
/// The list is built on first use, so creating it needs no league data loaded.
/// </summary>
public class CareerPersonaList : BasePersonaList, ISelectedDrivers
{
    private LeagueType m_league;
    private CarAppearanceId m_player_car_appearance;
    private List<IPersona> m_personas;

    public CareerPersonaList(LeagueType league) : this(league, CarAppearanceId.CAREER_ID)
    {
    }

    public CareerPersonaList(LeagueType league, CarAppearanceId player_car_appearance)
    {
        m_league = league;
        m_player_car_appearance = player_car_appearance;
        m_personas = null;
    }

    private List<IPersona> make_persona_list()
    {
        List<IPersona> personas = new List<IPersona>();
        personas.Add(new PlayerPersona(PersonaId.CAREER_PERSONA_ID, 0, new CustomPlayerPersona()));

        IPersonaList career_personas = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(m_league).careerPersonaList;
        for (int i = 0; i < career_personas.Count; ++i)
        {
            personas.Add(career_personas[i]);
        }

        return personas;
    }

    private List<IPersona> get_personas()
    {
        if (m_personas == null)
        {
            m_personas = make_persona_list();
        }

        return m_personas;
    }

    public override int Count { get { return get_personas().Count; } }
    public override IPersona this[int i] { get { return get_personas()[i]; } }

    #region ISelectedDrivers
    ISelectedDriverInfo ISelectedDrivers.this[int player_idx]
    {
        get
        {
            ISelectedDrivers drivers = this;
            return drivers.GetForLeague(m_league, player_idx);
        }
    }

    /// <summary>
    /// The career has one driver, the career player, whatever the slot.
    /// </summary>
    ISelectedDriverInfo ISelectedDrivers.GetForLeague(LeagueType league, int player_idx)
    {
        return new PreferredDriverInfo(PersonaId.CAREER_PERSONA_ID, m_player_car_appearance, league);
    }

    /// <summary>
    /// Only the car can change: the driver stays the career player.
    /// </summary>
    void ISelectedDrivers.Set(int player_idx, PersonaId base_persona_id, CarAppearanceId appearance)
    {
        m_player_car_appearance = appearance;
    }
    #endregion
}
