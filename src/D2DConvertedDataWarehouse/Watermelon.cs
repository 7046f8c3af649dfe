/*
 * Supplies this track's AI and physics tuning and picks the car-setup data for each league.
 * TweakAI and TweakPhysics only call setters on the AI or Physics object they are given, and keep
 * nothing themselves. GetLeagueSpecificTrackData maps CUP, XFINITY and TRUCK to the 410, 305 and
 * Midget setup classes. Every method is an explicit interface implementation, so it can only be
 * reached through an ID2DConvertedTrackData reference.
 */
using DORNEMEX;
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse
{
    class Watermelon : ID2DConvertedTrackData
    {
        #region AI and Physics implementation
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt) {
			dst.SetSharedAITuning_Sprint();
			dst.SetAITuning_Lookahead( 0.5f, 1 );
			dst.SetAITuning_MoveoutAndPushout( 0.5f, 0.5f );
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.LOW);
			dst.SetQualifyStart_Player( Physics.QualifyStartType.FAST );
            dst.SetAidsAndCompounds(lt);
            
            // There is no default branch, so any other league type leaves the spotter time unset;
            // XFINITY and TRUCK share the same 20.5 value.
            switch (lt)
            {
            case LeagueType.CUP:
                dst.SetSpotterTimeToBeat(18.9f);
                break;
            case LeagueType.XFINITY:
                dst.SetSpotterTimeToBeat(20.5f);
                break;
            case LeagueType.TRUCK:
                dst.SetSpotterTimeToBeat(20.5f);
                break;
            }
        }
        #endregion
        #region Data Access
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt) {
            switch (lt) {
                case LeagueType.CUP:
                    return (ID2DLeagueSpecificTrackData) new WatermelonSprint410TrackData();
                case LeagueType.XFINITY:
                    return (ID2DLeagueSpecificTrackData) new WatermelonSprint305TrackData();
                case LeagueType.TRUCK:
                    return (ID2DLeagueSpecificTrackData) new WatermelonSprintMidgetTrackData();
                // Any league outside the three cases yields null, so callers must check the result
                // before using it.
                default:
                    return null;
            }
        }
        /// <summary>
        /// The league argument is ignored, so every league gets the same Normal/Normal skill table
        /// for a given skill.
        /// </summary>
        SkillTable ID2DConvertedTrackData.GetSkillTable( Skill s, LeagueType lt ) {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
        #endregion
    }
}
