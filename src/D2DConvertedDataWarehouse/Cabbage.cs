/*
 * Adjusts AI and physics for one track on top of the shared sprint and league tuning, with a
 * high-line setting of 4 and HIGH surface bumpiness. It maps CUP, XFINITY and TRUCK to the Cabbage
 * setup classes.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class Cabbage : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.5f, 1.0f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
            // Passes the same integer 4 that Asparagus uses, after lookahead and moveout have been
            // set.
            dst.SetAITuning_HighLine(4);
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 10.4, XFINITY 11.2 and TRUCK 10.8. Other league types skip the call and
            // keep the earlier value.
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(10.4f); break;
                case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(11.2f); break;
                case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(10.8f); break;
            }
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: return new CabbageSprint410TrackData();
                case DORNEMEX.LeagueType.XFINITY: return new CabbageSprint305TrackData();
                case DORNEMEX.LeagueType.TRUCK: return new CabbageSprintMidgetTrackData();
            }
            // Any league outside the three cases returns null.
            return null;
        }
        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            // The league is ignored, so every league gets the same Normal skill table.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
