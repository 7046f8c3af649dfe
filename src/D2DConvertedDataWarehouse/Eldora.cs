/*
 * Describes a track used by the TRUCK and DIRT leagues. TweakAI and TweakPhysics write fixed
 * values straight into the AI and Physics fields; for DIRT, a dirt helper then overwrites part of
 * them. Track data and skill tables are chosen per league, and any league other than these two
 * gets null.
 */
namespace D2DConvertedDataWarehouse
{
  internal class Eldora : ID2DConvertedTrackData
  {
    /// <summary>
    /// Overwrites values set in TweakAI, so it has to run after them. For example, magic_grip ends
    /// at 1.01 instead of 1.0, max_lookahead at 1 instead of 1.5, and push_lat_sens at 1 instead of
    /// 1.1, while rightwall and pushout_factor are set only here. Fields it leaves alone, such as
    /// pit_speed, leftwall and highline_wall_margin, keep their TweakAI values.
    /// </summary>
    static void apply_dirt_ai(AI dst)
    {
      dst.magic_grip = 1.01f;
      dst.min_lookahead = 0.7f;
      dst.max_lookahead = 1f;
      dst.nearcar_speedf_at_min_curvature = 1f;
      dst.pushout_factor = 1f;
      dst.push_lat_sens = 1f;
      dst.rightwall = 3f;
      dst.wall_approach_lat_grip_f = 2f;
      dst.highline_enabled = true;
      dst.highline_decide_on_back_straight = true;
      dst.highline_inhibited_after_greenflag_t = 10f;
    }

    /// <summary>
    /// Writes the same values as the base TweakPhysics except magic_grip_height, which becomes 0.15
    /// instead of 0.5, so for DIRT that is the only net change.
    /// </summary>
    static void apply_dirt_physics(Physics dst)
    {
      dst.lcamber = 1.5f;
      dst.rcamber = -1.9f;
      dst.heat_lf = 1f;
      dst.heat_rf = 0.7f;
      dst.heat_lr = 1f;
      dst.heat_rr = 0.9f;
      dst.wear_factor = 0.05f;
      dst.normal_tire_pressure_l = 7.2f;
      dst.normal_tire_pressure_r = 9.9f;
      dst.spotter_time_to_beat = 24.2f;
      dst.SetTrackType(PhysDLLTrackType.TT_DEFAULT);
      dst.magic_grip_height = 0.15f;
      dst.sim_lite_fuel_factor = 1.27f;
      dst.sim_lite_grip = 1.3f;
      dst.sim_lite_lateral_grip = 1.5f;
    }

    void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
    {
      dst.magic_grip = 1.0f;
      dst.max_lookahead = 1.5f;
      dst.min_lookahead = 0.8f;
      dst.nearcar_speedf_at_min_curvature = 0.0f;
      dst.pit_speed = 30.0f;
      dst.tirewear_25_lap = 250.0f;
      dst.tirewear_25_speed = 0.9f;
      dst.leftwall = 8.0f;
      dst.wall_approach_lat_grip_f = 1.0f;
      dst.push_lat_sens = 1.1f;
      dst.highline_enabled = true;
      dst.highline_decide_on_back_straight = true;
      dst.highline_inhibited_after_greenflag_t = 10f;
      dst.highline_wall_margin = 0.6096f;
      // The dirt helper has to stay the last step so that its values replace the base ones.
      if (lt == DORNEMEX.LeagueType.DIRT) { apply_dirt_ai(dst); }
    }
    void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
    {
      dst.lcamber = 1.5f;
      dst.rcamber = -1.9f;
      dst.heat_lf = 1.0f;
      dst.heat_rf = 0.7f;
      dst.heat_lr = 1.0f;
      dst.heat_rr = 0.9f;
      dst.wear_factor = 0.05f;
      dst.normal_tire_pressure_l = 7.2f;
      dst.normal_tire_pressure_r = 9.9f;
      dst.spotter_time_to_beat = 24.2f;
      dst.SetTrackType(PhysDLLTrackType.TT_DEFAULT);
      dst.magic_grip_height = 0.5f;
      dst.sim_lite_fuel_factor = 1.27f;
      dst.sim_lite_grip = 1.3f;
      dst.sim_lite_lateral_grip = 1.5f;
      // Applied last for the same reason as in TweakAI.
      if (lt == DORNEMEX.LeagueType.DIRT) { apply_dirt_physics(dst); }
    }
    ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
    {
      switch (lt) {
        case DORNEMEX.LeagueType.TRUCK: return new EldoraTruckTrackData();
        case DORNEMEX.LeagueType.DIRT: return new EldoraDirtTrackData();
        default: return null;
      }
    }
    /// <summary>
    /// A harder skill raises both bounds and lowers the third argument: Easy is 0.77 to 0.88 with
    /// 22.428, while Hard is 0.89 to 1 with 20.025. Any other Skill value gives null.
    /// </summary>
    static SkillTable truck_skill(Skill s)
    {
      switch (s)
      {
        case Skill.Easy: return SkillTable.MakeMinMaxWithSRO(0.77f, 0.88f, 22.428f);
        case Skill.Medium: return SkillTable.MakeMinMaxWithSRO(0.84f, 0.95f, 21.026f);
        case Skill.Hard: return SkillTable.MakeMinMaxWithSRO(0.89f, 1f, 20.025f);
        default: return null;
      }
    }
    /// <summary>
    /// Follows the same pattern as the truck table, with the third argument running from 18.381 for
    /// Easy down to 16.148 for Hard.
    /// </summary>
    static SkillTable dirt_skill(Skill s)
    {
      switch (s)
      {
        case Skill.Easy: return SkillTable.MakeMinMaxWithSRO(0.75f, 0.86f, 18.381f);
        case Skill.Medium: return SkillTable.MakeMinMaxWithSRO(0.8f, 0.93f, 17.264f);
        case Skill.Hard: return SkillTable.MakeMinMaxWithSRO(0.9f, 1f, 16.148f);
        default: return null;
      }
    }
    /// <summary>
    /// The result is null for any league other than TRUCK or DIRT, and for any skill the helpers do
    /// not handle.
    /// </summary>
    SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
    {
      switch (lt) {
        case DORNEMEX.LeagueType.TRUCK: return truck_skill(s);
        case DORNEMEX.LeagueType.DIRT: return dirt_skill(s);
        default: return null;
      }
    }
  }
} // end of namespace D2DConvertedDataWarehouse
