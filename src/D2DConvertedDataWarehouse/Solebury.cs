/*
 * Tunes the Solebury track. TweakAI and TweakPhysics adjust the AI and Physics objects passed in,
 * starting from the shared sprint and league defaults. GetLeagueSpecificTrackData picks the setup
 * class for the league, and skill tables come from the automatic normal range.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class Solebury : ID2DConvertedTrackData
	{
		public Solebury()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.6f, 1.1f);
			dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
			dst.SetAITuning_HighLine(4f);
			// Set after SetSharedAITuning_Sprint, so this value replaces anything the shared call
			// assigned.
			dst.rightwall = 1f;
		}

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);

			// Only CUP, XFINITY and TRUCK get a spotter time here; other league types keep
			// whatever the earlier calls set.
			switch (lt)
			{
				case LeagueType.CUP:
					dst.SetSpotterTimeToBeat(15.6f);
					break;

				case LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(16.7f);
					break;

				case LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(16.4f);
					break;
			}
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			switch (lt)
			{
				case LeagueType.CUP:
					return new SoleburySprint410TrackData();

				case LeagueType.XFINITY:
					return new SoleburySprint305TrackData();

				case LeagueType.TRUCK:
					return new SoleburySprintMidgetTrackData();
			}

			// Any other league yields null, so callers get no setup source for it.
			return null;
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
