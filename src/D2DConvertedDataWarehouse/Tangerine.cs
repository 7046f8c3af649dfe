/*
 * Tunes the Tangerine track. TweakAI and TweakPhysics apply the shared sprint and league defaults
 * to the passed objects and then the track's own values. GetLeagueSpecificTrackData returns setup
 * classes that use the high-banked CommonSetups builders.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class Tangerine : ID2DConvertedTrackData
	{
		public Tangerine()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.5f, 1f);
			dst.SetAITuning_MoveoutAndPushout(0.75f, 0.5f);
			// Applied after the shared sprint tuning so it replaces the shared high-line value.
			dst.SetAITuning_HighLine(1f);
		}

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);

			// Leagues other than CUP, XFINITY and TRUCK get no spotter time from this switch.
			switch (lt)
			{
				case LeagueType.CUP:
					dst.SetSpotterTimeToBeat(14.2f);
					break;

				case LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(15.4f);
					break;

				case LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(15.5f);
					break;
			}
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			switch (lt)
			{
				case LeagueType.CUP:
					return new TangerineSprint410TrackData();

				case LeagueType.XFINITY:
					return new TangerineSprint305TrackData();

				case LeagueType.TRUCK:
					return new TangerineSprintMidgetTrackData();
			}

			// Null for any league without a case above.
			return null;
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
