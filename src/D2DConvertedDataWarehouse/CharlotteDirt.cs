/*
 * Tunes one track by writing AI and physics fields directly rather than through the setter helpers
 * the other tracks call. It uses one setup class for every league.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    class CharlotteDirt : ID2DConvertedTrackData {
        void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedAITuning_Sprint();
            // These direct assignments come after SetSharedAITuning_Sprint, so they replace any
            // value it gave these fields. Lookahead ends at min 0.5 and max 1.
            dst.max_lookahead = 1f;
            dst.min_lookahead = 0.5f;
            dst.moveout_factor = 1f;
            dst.pushout_factor = 1f;
            dst.highline_enabled = true;
            dst.highline_decide_on_back_straight = true;
            dst.highline_inhibited_after_greenflag_t = 10.0f;
        }
        void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt) {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetAidsAndCompounds(lt);
            // There is no league switch, so every league, including ones outside CUP, XFINITY and
            // TRUCK, gets a target of 15.
            dst.spotter_time_to_beat = 15f;
        }
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt) {
            // The league is ignored, so this never returns null and always returns a new
            // CharlotteDirtDirtTrackData.
            return new CharlotteDirtDirtTrackData();
        }
        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt) {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
