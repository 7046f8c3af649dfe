/*
 * Tunes the Spinach track. TweakAI and TweakPhysics layer track values over the shared sprint and
 * league defaults on the objects passed in, GetLeagueSpecificTrackData chooses the setup class per
 * league, and skill tables use the automatic normal range.
 */
using UnityEngine;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
	internal class Spinach : ID2DConvertedTrackData
	{
		public Spinach()
		{
		}

		void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
		{
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.4f, 1f);
			dst.SetAITuning_MoveoutAndPushout(0.75f, 0.5f);
		}

		void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);

			// Only three league types set a spotter time; any other keeps the value left by the
			// shared tuning calls above.
			switch (lt)
			{
				case LeagueType.CUP:
					dst.SetSpotterTimeToBeat(14.5f);
					break;

				case LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(15.4f);
					break;

				case LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(15.2f);
					break;
			}
		}

		ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
		{
			// CUP, XFINITY and TRUCK map to the 410, 305 and Midget setup classes.
			switch (lt)
			{
				case LeagueType.CUP:
					return new SpinachSprint410TrackData();

				case LeagueType.XFINITY:
					return new SpinachSprint305TrackData();

				case LeagueType.TRUCK:
					return new SpinachSprintMidgetTrackData();
			}

			// Other leagues return null.
			return null;
		}

		SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
		{
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
