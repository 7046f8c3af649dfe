/*
 * Supplies this track's AI and physics tuning and picks the per-league setup classes, whose setups
 * are written out by hand rather than built by common helpers. The lookahead uses a second
 * argument of 0.8 rather than 1, and moveout and pushout are both 1.0. Physics gets low bumpiness,
 * a fast player qualify start and slow-lap-time AI help. CUP, XFINITY and TRUCK map to the 410,
 * 305 and Midget classes.
 */
using DORNEMEX;
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse
{
    class Yam : ID2DConvertedTrackData
    {
        #region AI and Physics implementation
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
			// The second lookahead argument is 0.8 here, where the other tracks pass 1.
			dst.SetAITuning_Lookahead( 0.6f, 0.8f );
            dst.SetAITuning_MoveoutAndPushout( 1.0f, 1.0f );
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.LOW);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
			// The league is passed through, so this help is applied per league after the aids and
			// compounds.
			dst.SetAIPhysHelp_SlowLapTimes( lt );
            
            // Each league gets a distinct spotter time, from 20.6 for CUP to 24.5 for TRUCK. Any
            // other league gets none, because there is no default branch.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(20.6f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(22.8f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(24.5f);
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
                    return (ID2DLeagueSpecificTrackData) new YamSprint410TrackData();
                case LeagueType.XFINITY:
                    return (ID2DLeagueSpecificTrackData) new YamSprint305TrackData();
                case LeagueType.TRUCK:
                    return (ID2DLeagueSpecificTrackData) new YamSprintMidgetTrackData();
                default:
                    // Other league types return null, which callers must handle.
                    return null;
            }
        }
        #endregion
        /// <summary>
        /// The league is unused, so the skill table is the same across leagues.
        /// </summary>
        SkillTable ID2DConvertedTrackData.GetSkillTable( Skill s, LeagueType lt ) {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
