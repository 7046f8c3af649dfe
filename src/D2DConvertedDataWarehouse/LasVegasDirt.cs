/*
 * Supplies data for a dirt track. Instead of calling the shared tuning helpers, it assigns AI and
 * physics fields one by one with fixed values. Every league gets the same setup provider and the
 * same spotter time, and the skill tables use explicit numbers rather than the automatic builder.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	internal class LasVegasDirt : ID2DConvertedTrackData
	{
		//---------------------------------------------------------------------------------------------------------------------
		public		LasVegasDirt()
		{
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
		{
			// lt is never read. Every league gets these same AI field values, and no shared sprint
			// tuning is applied first.
			dst.bump_aftershock = 0.2f;
			dst.crash_aftershock = 0.5f;
			dst.magic_grip = 1.01f;
			dst.max_lookahead = 1f;
			dst.min_lookahead = 0.5f;
			dst.nearcar_speedf_at_min_curvature = 0.9f;
			dst.pit_speed = 30f;
			dst.push_lat_sens = 1f;
			dst.push_sensitivity = 1f;
			dst.pushout_factor = 1f;
			dst.tirewear_25_lap = 250f;
			dst.tirewear_25_speed = 0.9f;
			dst.wall_approach_lat_grip_f = 1.8f;
			dst.highline_enabled = true;
			dst.highline_decide_on_back_straight = true;
			dst.highline_inhibited_after_greenflag_t = 10f;
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
		{
			// Physics values are written straight to fields, so nothing here depends on the
			// league.
			dst.lcamber = 1.5f;
			dst.rcamber = -1.9f;
			dst.heat_lf = 1f;
			dst.heat_rf = 0.7f;
			dst.heat_lr = 1f;
			dst.heat_rr = 0.9f;
			dst.wear_factor = 0.05f;
			dst.normal_tire_pressure_l = 8.099999f;
			dst.normal_tire_pressure_r = 9.9f;
			// There is a single spotter time of 24.2 for every league, set on the field rather
			// than through SetSpotterTimeToBeat.
			dst.spotter_time_to_beat = 24.2f;
			dst.SetTrackType(PhysDLLTrackType.TT_DEFAULT);
			dst.magic_grip_height = 0.06f;
			dst.sim_lite_fuel_factor = 1.27f;
			dst.sim_lite_grip = 1.3f;
			dst.sim_lite_lateral_grip = 1.25f;
		}

		//---------------------------------------------------------------------------------------------------------------------
		ID2DLeagueSpecificTrackData	ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
		{
			// It never returns null, because every league gets the same dirt setup provider.
			return new LasVegasDirtDirtTrackData();
		}

		//---------------------------------------------------------------------------------------------------------------------
		SkillTable	ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
		{
			// Explicit ranges by skill: Easy 0.75–0.86, Medium 0.8–0.93, Hard 0.9–1.0. The third
			// argument drops by about 1.095 at each step, from 18.141 to 17.046 to 15.95.
			switch(s)
			{
				case Skill.Easy:					return SkillTable.MakeMinMaxWithSRO(0.75f, 0.86f, 18.140999f);
				case Skill.Medium:					return SkillTable.MakeMinMaxWithSRO(0.8f, 0.93f, 17.046f);
				case Skill.Hard:					return SkillTable.MakeMinMaxWithSRO(0.9f, 1.0f, 15.95f);
			}

			// A Skill value outside Easy, Medium and Hard gets null.
			return null;
		}
	}
}
