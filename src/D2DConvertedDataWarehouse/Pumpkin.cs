/*
 * Supplies one track's AI and physics tuning, the car-setup class for each league and the skill
 * table. TweakAI adds a high-line value after the shared sprint preset. TweakPhysics calls
 * SetAIPhysHelp_SlowLapTimes after the shared tuning, lifting sim_lite_grip from 1.4 to 2.0 while
 * magic_grip_height stays at .175. With the +3 applied by SetSpotterTimeToBeat, CUP stores 17.2,
 * XFINITY 18.3 and TRUCK 17.9.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    class Pumpkin : ID2DConvertedTrackData
    {

        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.8f, 1);
            dst.SetAITuning_MoveoutAndPushout(0.5f, .5f);

            dst.SetAITuning_HighLine(3.0f);
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // Must follow SetSharedPhysicsTuning, or the 1.4 it sets would replace this 2.0.
            dst.SetAIPhysHelp_SlowLapTimes(lt);
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(14.2f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(15.3f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(14.9f);
                    break;
            }

        }

        /// <summary>
        /// CUP maps to 410, XFINITY to 305 and TRUCK to Midget; any other league value yields null.
        /// </summary>
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    return new PumpkinSprint410TrackData();
                case LeagueType.XFINITY:
                    return new PumpkinSprint305TrackData();
                case LeagueType.TRUCK:
                    return new PumpkinSprintMidgetTrackData();
            }
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
        {
            // The league is ignored; only the skill is passed on.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
