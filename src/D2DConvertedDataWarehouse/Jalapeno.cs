/*
 * Supplies one sprint track's per-league data. TweakAI and TweakPhysics write this track's values
 * into the objects they are given. GetLeagueSpecificTrackData picks a setup provider for CUP,
 * XFINITY or TRUCK, and GetSkillTable builds a table for each skill.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	internal class Jalapeno : ID2DConvertedTrackData
	{
		//---------------------------------------------------------------------------------------------------------------------
		public		Jalapeno()
		{
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
		{
			// The shared sprint tuning goes in first, and the three calls after it set this
			// track's own lookahead, moveout/pushout and high-line arguments.
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.4f, 1.0f);
			dst.SetAITuning_MoveoutAndPushout(1.0f, 0.5f);
			dst.SetAITuning_HighLine(1f);
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);
			 
			// Only CUP, XFINITY and TRUCK get a spotter time to beat. Any other league drops out
			// of the switch, and no value is set here.
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:
					dst.SetSpotterTimeToBeat(11.3f);
					break;

				case DORNEMEX.LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(12.1f);
					break;

				case DORNEMEX.LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(11.8f);
					break;
			}
		}

		//---------------------------------------------------------------------------------------------------------------------
		ID2DLeagueSpecificTrackData	ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
		{
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:						return new JalapenoSprint410TrackData();
				case DORNEMEX.LeagueType.XFINITY:					return new JalapenoSprint305TrackData();
				case DORNEMEX.LeagueType.TRUCK:						return new JalapenoSprintMidgetTrackData();
			}

			// Leagues outside the three cases get null, so callers must check the result before
			// use.
			return null;
		}

		//---------------------------------------------------------------------------------------------------------------------
		SkillTable	ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
		{
			// lt is not read, so every league gets the same normal-difficulty, normal-range table
			// for a given skill.
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
