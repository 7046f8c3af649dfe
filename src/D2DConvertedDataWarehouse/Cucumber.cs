/*
 * Adjusts AI and physics for one track on top of the shared sprint and league tuning, with HIGH
 * bumpiness and a high-line setting of 1f. It maps CUP, XFINITY and TRUCK to the Cucumber setup
 * classes.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class Cucumber : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.4f, 1.0f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
            // Passes 1f, while Asparagus and Cabbage pass 4.
            dst.SetAITuning_HighLine(1f);
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 9.7, XFINITY 10.1 and TRUCK 9.6. Other league types skip the call and keep
            // the earlier value.
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(9.7f); break;
                case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(10.1f); break;
                case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(9.6f); break;
            }
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: return new CucumberSprint410TrackData();
                case DORNEMEX.LeagueType.XFINITY: return new CucumberSprint305TrackData();
                case DORNEMEX.LeagueType.TRUCK: return new CucumberSprintMidgetTrackData();
            }
            // Any league outside CUP, XFINITY and TRUCK returns null.
            return null;
        }
        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            // The league is ignored, so the same Normal skill table applies to every league.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
