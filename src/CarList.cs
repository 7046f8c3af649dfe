using System.Collections.Generic;
using DORNEMEX.GameState;

/// <summary>
/// The cars of the race being run, by car index: the racing cars in grid order, then the pace
/// car. The pace car races under no participant.
/// </summary>
public class CarList
{
    private static CarList s_global;

    private List<CarEntry> m_cars = new List<CarEntry>();
    private int m_racing_car_count;

    public static CarList GetGlobal()
    {
        if (s_global == null)
        {
            s_global = new CarList();
        }

        return s_global;
    }

    public CarEntry this[int car]
    {
        get { return m_cars[car]; }
    }

    /// <summary>
    /// Every car, the pace car included.
    /// </summary>
    public int Count()
    {
        return m_cars.Count;
    }

    public int GetRacingCarCount()
    {
        return m_racing_car_count;
    }

    public int CountPlayers()
    {
        int count = 0;
        for (int i = 0; i < m_racing_car_count; ++i)
        {
            if (m_cars[i].IsPlayerCar())
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// The car of the local player with that index, or null.
    /// </summary>
    public CarEntry GetPlayerCar(int player_idx)
    {
        for (int i = 0; i < m_racing_car_count; ++i)
        {
            PlayerCarEntry player_car = m_cars[i] as PlayerCarEntry;
            if (player_car != null && player_car.player_idx == player_idx)
            {
                return player_car;
            }
        }

        return null;
    }

    /// <summary>
    /// The racing cars are the participants, in order; the pace car follows them.
    /// </summary>
    public void SetParticipants(List<CarEntry> participants)
    {
        m_cars = new List<CarEntry>(participants);
        m_racing_car_count = m_cars.Count;
        m_cars.Add(new CarEntry(null, new CarPassport(null, ParticipantId.INVALID_ID, CarAppearanceId.PACE_CAR_ID)));
    }

    /// <summary>
    /// A quick race field made up on the spot: n_humans local players in their chosen drivers
    /// and cars, then n_ai AI drivers drawn from the current league.
    /// </summary>
    public void FabricateNewCarList(int n_ai, int n_humans)
    {
        QuickRacePersonaList persona_list = new QuickRacePersonaList(n_humans);
        ISelectedDrivers drivers = persona_list;

        CarPassport[] passports = new CarPassport[n_humans];
        for (int i = 0; i < n_humans; ++i)
        {
            passports[i] = new CarPassport(ChampionshipPersonaList.GetPlayerPersonaId(i), ParticipantId.QUICKRACE_PLAYER_ID[i], drivers[i].appearance_id);
        }

        SetParticipants(CarListUtility.MakeSimpleCarList(n_ai + n_humans, passports, persona_list));
    }
}
