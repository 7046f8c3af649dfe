/*
 * Adjusts the AI and physics objects it is handed for one track, then maps each of the CUP,
 * XFINITY and TRUCK leagues to its own Asparagus setup class. Both Tweak methods apply the shared
 * tuning first and add the track-specific settings after it.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class Asparagus : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.6f, 1.2f);
            dst.SetAITuning_MoveoutAndPushout(1.0f, 0.5f);
            dst.SetAITuning_HighLine(4);
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.LINE_TIGHT);
            dst.SetAidsAndCompounds(lt);
            // A league type other than these three skips SetSpotterTimeToBeat and keeps whatever
            // value the earlier calls left.
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(12.6f); break;
                case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(13.4f); break;
                case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(13.0f); break;
            }
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            switch (lt) {
                case DORNEMEX.LeagueType.CUP: return new AsparagusSprint410TrackData();
                case DORNEMEX.LeagueType.XFINITY: return new AsparagusSprint305TrackData();
                case DORNEMEX.LeagueType.TRUCK: return new AsparagusSprintMidgetTrackData();
            }
            // Reached for any league other than CUP, XFINITY and TRUCK, so the caller gets null
            // rather than an exception.
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            // The league is ignored, so every league gets Normal difficulty and range modifiers
            // for skill s.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
