/*
 * Supplies this track's AI and physics tuning and picks the per-league setup classes. The AI gets
 * the largest high-line value among these tracks, 4.0, alongside the same lookahead and moveout
 * values as Watermelon. Physics gets low bumpiness, a fast player qualify start, aids and
 * compounds, then slow-lap-time AI help. Every member is an explicit interface implementation, and
 * the class keeps no state.
 */
using DORNEMEX;
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse
{
    class Zucchini : ID2DConvertedTrackData
    {
        #region AI and Physics implementation
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead( 0.5f, 1 );
            dst.SetAITuning_MoveoutAndPushout( 0.5f, 0.5f );
            // The high-line value is 4.0, compared with the 1.0 the Xigua tuning uses.
            dst.SetAITuning_HighLine( 4.0f );
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.LOW);
			dst.SetQualifyStart_Player( Physics.QualifyStartType.FAST );
            dst.SetAidsAndCompounds(lt);
			dst.SetAIPhysHelp_SlowLapTimes( lt );
            
            // XFINITY and TRUCK share 14.0 and CUP uses 12.6. Any other league type gets no
            // spotter time because there is no default branch.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(12.6f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(14.0f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(14.0f);
                    break;
            }
        }
        #endregion
        #region Data Access
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    return (ID2DLeagueSpecificTrackData) new ZucchiniSprint410TrackData();
                case LeagueType.XFINITY:
                    return (ID2DLeagueSpecificTrackData) new ZucchiniSprint305TrackData();
                case LeagueType.TRUCK:
                    return (ID2DLeagueSpecificTrackData) new ZucchiniSprintMidgetTrackData();
                default:
                    // For any league outside the three cases the method returns null, so callers
                    // must guard against it.
                    return null;
            }
        }
        /// <summary>
        /// The league argument does not affect the skill table.
        /// </summary>
        SkillTable ID2DConvertedTrackData.GetSkillTable( Skill s, LeagueType lt ) {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
        #endregion
    }
}
