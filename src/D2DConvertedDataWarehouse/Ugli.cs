/*
 * Tunes the Ugli track. TweakAI and TweakPhysics apply the shared sprint and league defaults to
 * the passed objects before the track's own values. TweakPhysics also applies the league's AI
 * physics help, and GetLeagueSpecificTrackData maps the league to its setup class.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class Ugli : ID2DConvertedTrackData
	{
		public Ugli()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.5f, 1f);
			dst.SetAITuning_MoveoutAndPushout(1f, 1f);
		}

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);
			dst.SetAIPhysHelp_SlowLapTimes(lt);
			// Assigned after all the shared calls above, so it replaces any value they set for
			// this flag.
			dst.lite_hangout_effect_enabled = false;

			// Only CUP, XFINITY and TRUCK set a spotter time; other leagues keep the earlier
			// value.
			switch (lt)
			{
				case LeagueType.CUP:
					dst.SetSpotterTimeToBeat(15.2f);
					break;

				case LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(16.5f);
					break;

				case LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(16.2f);
					break;
			}
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			switch (lt)
			{
				case LeagueType.CUP:
					return new UgliSprint410TrackData();

				case LeagueType.XFINITY:
					return new UgliSprint305TrackData();

				case LeagueType.TRUCK:
					return new UgliSprintMidgetTrackData();
			}

			// Null for any other league.
			return null;
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
