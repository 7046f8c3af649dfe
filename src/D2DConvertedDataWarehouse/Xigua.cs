/*
 * Supplies this track's AI and physics tuning and chooses per-league car-setup classes. It uses a
 * high surface bumpiness, adds a high-line AI setting, and applies the slow-lap-time AI physics
 * help. GetLeagueSpecificTrackData sends CUP, XFINITY and TRUCK to the 410, 305 and Midget classes
 * respectively. The class holds no state, and its members can only be reached through an
 * ID2DConvertedTrackData reference because they are explicit implementations.
 */
using DORNEMEX;
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse
{
    class Xigua : ID2DConvertedTrackData
    {
        #region AI and Physics implementation
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead( 0.8f, 1 );
            dst.SetAITuning_MoveoutAndPushout( 0.5f, 0.5f );
            // A high-line value of 1.0 is set here, unlike the Watermelon tuning, which sets none.
            dst.SetAITuning_HighLine( 1.0f );
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
			dst.SetQualifyStart_Player( Physics.QualifyStartType.FAST );
            dst.SetAidsAndCompounds(lt);
			// This is called after SetAidsAndCompounds and receives the same league, so any
			// per-league setting it applies follows the shared tuning.
			dst.SetAIPhysHelp_SlowLapTimes( lt );
            
            // There are no default branch league types outside these three, which get no spotter
            // time; all three values fall between 13.7 and 14.6.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(13.7f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(14.6f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(14.5f);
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
                    return (ID2DLeagueSpecificTrackData)new XiguaSprint410TrackData();
                case LeagueType.XFINITY:
                    return (ID2DLeagueSpecificTrackData)new XiguaSprint305TrackData();
                case LeagueType.TRUCK:
                    return (ID2DLeagueSpecificTrackData)new XiguaSprintMidgetTrackData();
                default:
                    // Any other league returns null, so callers must handle the missing setup
                    // class.
                    return null;
            }
        }
        #endregion
        /// <summary>
        /// The skill table does not depend on the league.
        /// </summary>
        SkillTable ID2DConvertedTrackData.GetSkillTable( Skill s, LeagueType lt ) {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
