using DORNEMEX.TrackData;

/// <summary>
/// Puts the race's cars into the physics engine in car list order. An AI car's skill comes from
/// its driver's rank for this kind of track (rank 1 is the best); a player's car starts mid-field.
/// </summary>
public static class DORNEMEXCarCreator
{
    public const int RANKED_DRIVERS = 40;
    public const float PLAYER_SKILL = 0.5f;

    public static float SkillFromRank(int rank)
    {
        float s = 1f - (rank - 1) / (float)RANKED_DRIVERS;
        return s < 0f ? 0f : (s > 1f ? 1f : s);
    }

    public static void CreateCars(CarList cl)
    {
        IEventInfo ei = DORNEMEXOptionsHub.GetGlobal().GetEventInfo();
        DriverRankingCategory drc = ei.track.driverRankingCategory;
        for (int i = 0; i < cl.GetRacingCarCount(); ++i)
        {
            CarEntry e = cl[i];
            bool player = e.IsPlayerCar();
            float skill = (player || e.persona == null || e.persona.aiSkill == null) ? PLAYER_SKILL : SkillFromRank(e.persona.aiSkill.GetRank(drc));
            PhysDLL.CarCreate(player, skill);
        }
    }
}
