/*
 * Tunes a track the code treats as a road course. It adds road-course centerline parameters to the
 * AI and road-course AI physics help to the physics, on top of the shared sprint and league
 * tuning. Its league-specific setup classes likewise use the _RoadCourse CommonSetups builders.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class Broccoli : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            dst.SetCenterlineParams_Roadcourse();
            // The 0.2 and 0.5 lookahead values are lower than the 0.4 to 1.2 range the oval tracks
            // here use.
            dst.SetAITuning_Lookahead(0.2f, 0.5f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // Applied after SetAidsAndCompounds, so it runs last before the spotter target is set.
            dst.SetAIPhysHelp_RoadCourses();
            // Targets carry three decimals here, for example 30.713 for CUP. Any league outside
            // the three cases keeps the earlier value.
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(30.713f); break;
                case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(33.257f); break;
                case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(32.762f); break;
            }
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: return new BroccoliSprint410TrackData();
                case DORNEMEX.LeagueType.XFINITY: return new BroccoliSprint305TrackData();
                case DORNEMEX.LeagueType.TRUCK: return new BroccoliSprintMidgetTrackData();
            }
            // Any league other than CUP, XFINITY or TRUCK gets null.
            return null;
        }
        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            // The league is ignored, so every league shares the Normal modifiers.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
