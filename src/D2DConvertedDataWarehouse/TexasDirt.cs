/*
 * Tunes the TexasDirt track by writing AI and Physics fields directly instead of calling the
 * shared sprint helpers. No method here reads the league argument, so every league gets the same
 * tuning, setup class and skill tables.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class TexasDirt : ID2DConvertedTrackData
	{
		public TexasDirt()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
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

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.lcamber = 1.5f;
			dst.rcamber = -1.9f;
			dst.heat_lf = 1f;
			dst.heat_rf = 0.7f;
			dst.heat_lr = 1f;
			dst.heat_rr = 0.9f;
			dst.wear_factor = 0.05f;
			dst.normal_tire_pressure_l = 8.099999f;
			dst.normal_tire_pressure_r = 9.9f;
			// One fixed spotter time for all leagues, where the sprint tracks choose one per
			// league.
			dst.spotter_time_to_beat = 24.2f;
			// Sets the track type explicitly, since no shared physics tuning call runs for this
			// track.
			dst.SetTrackType(PhysDLLTrackType.TT_DEFAULT);
			dst.magic_grip_height = 0.06f;
			dst.sim_lite_fuel_factor = 1.27f;
			dst.sim_lite_grip = 1.3f;
			dst.sim_lite_lateral_grip = 1.25f;
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			// The league is ignored, so every league gets the same dirt setup class.
			return new TexasDirtDirtTrackData();
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			// Each skill gets explicit values passed to MakeMinMaxWithSRO, for example Medium
			// gives a range of 0.8 to 0.93. Any Skill outside Easy, Medium and Hard returns null.
			switch (s)
			{
				case Skill.Easy:
					return SkillTable.MakeMinMaxWithSRO(0.75f, 0.86f, 18.140999f);
				case Skill.Medium:
					return SkillTable.MakeMinMaxWithSRO(0.8f, 0.93f, 17.046f);
				case Skill.Hard:
					return SkillTable.MakeMinMaxWithSRO(0.9f, 1f, 15.95f);
				default:
					return null;
			}
		}
	}
}
