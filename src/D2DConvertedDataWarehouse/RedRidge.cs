/*
 * Supplies one track's AI and physics tuning, the car-setup class for each league and the skill
 * table. TweakAI also sets the stranded reset timer to Normal. Instead of calling a SetAIPhysHelp
 * method, TweakPhysics writes the grip fields directly after the shared tuning: magic_grip_height
 * goes from .175 to .25 and sim_lite_grip from 1.4 to 1.8, while sim_lite_lateral_grip is set
 * again to the 2.0 the shared tuning already gave it. After SetSpotterTimeToBeat adds 3, the
 * stored times are 15, 15.5 and 15.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    class RedRidge : ID2DConvertedTrackData
    {
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAIStrandedResetTimer(AI.StrandedResetTimer.Normal);
            dst.SetAITuning_Lookahead(0.2f, 0.5f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);

            // track-specific tuning
            dst.magic_grip_height = .25f;
            // These direct writes only take effect because they come after SetSharedPhysicsTuning,
            // whose set_ai_grip_sprint writes the same three fields.
            dst.sim_lite_grip = 1.8f;
            dst.sim_lite_lateral_grip = 2.0f;

            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(12.0f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(12.5f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(12.0f);
                    break;
            }
        }

        /// <summary>
        /// Returns null for any league value outside the three handled here.
        /// </summary>
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    return new RedRidgeSprint410TrackData();
                case LeagueType.XFINITY:
                    return new RedRidgeSprint305TrackData();
                case LeagueType.TRUCK:
                    return new RedRidgeSprintMidgetTrackData();
            }
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
        {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
