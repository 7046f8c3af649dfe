using System.Collections.Generic;
using NHostData;

/// <summary>
/// What the physics engine reads about each car: its garage setup (a player's chosen setup, else
/// the track's AI setup for the league) and its upgrades.
/// </summary>
public class CarDataProvider
{
    private static CarDataProvider s_global;

    private ID2DConvertedTrackData m_track_data;
    private Dictionary<int, GarageSetup> m_player_setups = new Dictionary<int, GarageSetup>();

    public CarDataProvider(ID2DConvertedTrackData td)
    {
        m_track_data = td;
        s_global = this;
    }

    public static CarDataProvider GetGlobal()
    {
        return s_global;
    }

    /// <summary>
    /// An upgrade set that changes nothing: every factor at 1.
    /// </summary>
    public static CarUpgrades MakeDefaultUpgrade()
    {
        CarUpgrades u = new CarUpgrades();
        u.redline_factor = 1f;
        u.torque_peak_rpm_factor = 1f;
        u.power_peak_rpm_factor = 1f;
        u.power_factor = 1f;
        u.mass_factor = 1f;
        u.drag_factor = 1f;
        u.front_downforce = 1f;
        u.rear_downforce = 1f;
        u.front_grip = 1f;
        u.rear_grip = 1f;
        u.front_compliance = 1f;
        u.rear_compliance = 1f;
        u.brake_force = 1f;
        u.damage_factor = 1f;
        u.breakdown_factor = 1f;
        u.pitcrew_speed = 1f;
        u.pitcrew_accuracy = 1f;
        return u;
    }

    public void SetPlayerSetup(int player_idx, GarageSetup s)
    {
        m_player_setups[player_idx] = s;
    }

    /// <summary>
    /// The setup car car_idx runs: its player's, or the track's AI setup for the race's league.
    /// </summary>
    public GarageSetup GetCarSetup(int car_idx)
    {
        CarEntry e = CarList.GetGlobal()[car_idx];
        GarageSetup s;
        PlayerCarEntry p = e as PlayerCarEntry;
        if (p != null && m_player_setups.TryGetValue(p.player_idx, out s))
        {
            return s;
        }
        ID2DCarSetups setups = m_track_data == null ? null : m_track_data.GetLeagueSpecificTrackData(DORNEMEXOptionsHub.GetGlobal().GetLeague()) as ID2DCarSetups;
        return setups == null ? new GarageSetup() : setups.GetAISetup();
    }
}
