/*
 * Supplies one sprint track's per-league data through the same four methods as the other sprint
 * tracks. Its physics tweak is the only one among these tracks that also calls
 * SetAIPhysHelp_SlowLapTimes.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	internal class Lemon : ID2DConvertedTrackData
	{
		//---------------------------------------------------------------------------------------------------------------------
		public		Lemon()
		{
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
		{
			// After the shared sprint tuning, this track passes 0.5/1.0 for lookahead, 0.5/0.5 for
			// moveout/pushout and 4 for the high line.
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.5f, 1.0f);
			dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
			dst.SetAITuning_HighLine(4f);
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);
			// This runs after SetSharedPhysicsTuning and SetAidsAndCompounds, and it receives the
			// same league value. No other sprint track here makes this call.
			dst.SetAIPhysHelp_SlowLapTimes(lt);
			 
			// CUP gets 12.2, XFINITY 13.1 and TRUCK 12.5. Any other league gets no spotter time
			// from this switch.
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:
					dst.SetSpotterTimeToBeat(12.2f);
					break;

				case DORNEMEX.LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(13.1f);
					break;

				case DORNEMEX.LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(12.5f);
					break;
			}
		}

		//---------------------------------------------------------------------------------------------------------------------
		ID2DLeagueSpecificTrackData	ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
		{
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:						return new LemonSprint410TrackData();
				case DORNEMEX.LeagueType.XFINITY:					return new LemonSprint305TrackData();
				case DORNEMEX.LeagueType.TRUCK:						return new LemonSprintMidgetTrackData();
			}

			// For leagues without a case the result is null, so callers must check it.
			return null;
		}

		//---------------------------------------------------------------------------------------------------------------------
		SkillTable	ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
		{
			// The league is ignored, so one normal table is made for each skill.
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
