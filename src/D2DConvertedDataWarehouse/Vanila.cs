/*
 * Tunes the Vanila track. TweakAI and TweakPhysics apply the shared sprint and league defaults to
 * the passed objects and then the track's own values. GetLeagueSpecificTrackData picks a setup
 * class per league, and skill tables use the automatic normal range.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class Vanila : ID2DConvertedTrackData
	{
		public Vanila()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.4f, 1f);
			dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
			dst.SetAITuning_HighLine(4f);
		}

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);

			// Leagues other than CUP, XFINITY and TRUCK get no spotter time from this switch.
			switch (lt)
			{
				case LeagueType.CUP:
					dst.SetSpotterTimeToBeat(15.1f);
					break;

				case LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(16.1f);
					break;

				case LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(15.9f);
					break;
			}
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			switch (lt)
			{
				case LeagueType.CUP:
					// Its advanced and AI setups use the Plus builder, unlike the XFINITY and
					// TRUCK classes.
					return new VanilaSprint410TrackData();

				case LeagueType.XFINITY:
					return new VanilaSprint305TrackData();

				case LeagueType.TRUCK:
					return new VanilaSprintMidgetTrackData();
			}

			// Null for any league without a case.
			return null;
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
