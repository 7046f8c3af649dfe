/*
 * Supplies one sprint track's per-league data. Its shape matches Jalapeno: AI and physics tweaks,
 * a setup provider for each of three leagues, and one skill table per skill. It differs in the
 * lookahead, pushout, high line and TRUCK spotter time.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	internal class Jefferson : ID2DConvertedTrackData
	{
		//---------------------------------------------------------------------------------------------------------------------
		public		Jefferson()
		{
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
		{
			// After the shared sprint tuning, this track passes 0.5/1.0 for lookahead, 1.0/1.0 for
			// moveout/pushout and 4 for the high line.
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead(0.5f, 1.0f);
			dst.SetAITuning_MoveoutAndPushout(1.0f, 1.0f);
			dst.SetAITuning_HighLine(4f);
		}

		//---------------------------------------------------------------------------------------------------------------------
		void		ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
		{
			dst.SetSharedPhysicsTuning(lt);
			dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
			dst.SetAidsAndCompounds(lt);
			 
			// There is no default case, so leagues other than CUP, XFINITY and TRUCK get no
			// spotter time from this method.
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:
					dst.SetSpotterTimeToBeat(11.3f);
					break;

				case DORNEMEX.LeagueType.XFINITY:
					dst.SetSpotterTimeToBeat(12.1f);
					break;

				case DORNEMEX.LeagueType.TRUCK:
					dst.SetSpotterTimeToBeat(11.4f);
					break;
			}
		}

		//---------------------------------------------------------------------------------------------------------------------
		ID2DLeagueSpecificTrackData	ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
		{
			switch(lt)
			{
				case DORNEMEX.LeagueType.CUP:						return new JeffersonSprint410TrackData();
				case DORNEMEX.LeagueType.XFINITY:					return new JeffersonSprint305TrackData();
				case DORNEMEX.LeagueType.TRUCK:						return new JeffersonSprintMidgetTrackData();
			}

			// Null is returned for any league without a case, and callers must handle it.
			return null;
		}

		//---------------------------------------------------------------------------------------------------------------------
		SkillTable	ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
		{
			// The league argument is unused, and only the skill changes the table.
			return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
		}
	}
}
