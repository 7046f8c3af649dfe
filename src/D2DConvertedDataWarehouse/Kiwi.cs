/*
 * Supplies one sprint track's per-league data through the same four methods as the other sprint
 * tracks. Unlike Jalapeno and Jefferson, it sets a low surface bumpiness and a slow player
 * qualifying start, and it has its own spotter times and AI values.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	internal class Kiwi : ID2DConvertedTrackData
	{
		//---------------------------------------------------------------------------------------------------------------------
		public		Kiwi()
		{
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
		{
			// The shared sprint tuning is applied first. Then come lookahead 0.4/1.0,
			// moveout/pushout 0.6/0.5 and a high line of 4.
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.4f, 1.0f);
			dst.SetAITuning_MoveoutAndPushout(0.6f, 0.5f);
			dst.SetAITuning_HighLine(4f);
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			// LOW bumpiness and a SLOW qualifying start, where the other sprint tracks here use
			// HIGH and FAST.
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.LOW);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.SLOW);
			dst.SetAidsAndCompounds(lt);
			 
			// CUP gets 12.2, XFINITY 13.2 and TRUCK 13.0. Any other league gets no spotter time
			// from this switch.
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:
					dst.SetSpotterTimeToBeat(12.2f);
					break;

				case DORNEMEX.LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(13.2f);
					break;

				case DORNEMEX.LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(13.0f);
					break;
			}
		}

		//---------------------------------------------------------------------------------------------------------------------
		ID2DLeagueSpecificTrackData	ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
		{
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:						return new KiwiSprint410TrackData();
				case DORNEMEX.LeagueType.XFINITY:					return new KiwiSprint305TrackData();
				case DORNEMEX.LeagueType.TRUCK:						return new KiwiSprintMidgetTrackData();
			}

			// Any league not listed returns null, so callers must check.
			return null;
		}

		//---------------------------------------------------------------------------------------------------------------------
		SkillTable	ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
		{
			// The same table is built for a skill whatever the league.
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
