/*
 * Applies per-track AI and physics adjustments on top of the shared sprint and league tuning, then
 * maps CUP, XFINITY and TRUCK to the Banana setup classes. Unlike some sibling tracks, it makes no
 * high-line call.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class Banana : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.4f, 1.0f);
            // Moveout and pushout are both 0.5 here, while Asparagus uses 1.0 and 0.5.
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // All three leagues get the same 18.0 target, so the switch only excludes other league
            // types, which keep whatever earlier calls set.
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(18.0f); break;
                case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(18.0f); break;
                case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(18.0f); break;
            }
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: return new BananaSprint410TrackData();
                case DORNEMEX.LeagueType.XFINITY: return new BananaSprint305TrackData();
                case DORNEMEX.LeagueType.TRUCK: return new BananaSprintMidgetTrackData();
            }
            // Any league outside the three cases returns null.
            return null;
        }
        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            // The league is ignored, so the skill table is identical for every league.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
