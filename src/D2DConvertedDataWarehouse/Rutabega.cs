/*
 * Supplies one track's AI and physics tuning, the car-setup class for each league and the skill
 * table. Like Pumpkin, it calls SetAIPhysHelp_SlowLapTimes after the shared tuning, so
 * sim_lite_grip ends at 2.0 and magic_grip_height at .175 for the three leagues. With
 * SetSpotterTimeToBeat adding 3, CUP stores 18.1, XFINITY 19.3 and TRUCK 19.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    class Rutabega : ID2DConvertedTrackData
    {
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.4f, 1);
            dst.SetAITuning_MoveoutAndPushout(1, 0.5f);
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // Has to stay after SetSharedPhysicsTuning, which would otherwise reset sim_lite_grip
            // to 1.4.
            dst.SetAIPhysHelp_SlowLapTimes(lt);
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(15.1f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(16.3f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(16);
                    break;
            }
        }

        /// <summary>
        /// CUP gets the 410 class, XFINITY the 305 class and TRUCK the Midget class; any other
        /// league value gets null, which callers must handle.
        /// </summary>
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    return new RutabegaSprint410TrackData();
                case LeagueType.XFINITY:
                    return new RutabegaSprint305TrackData();
                case LeagueType.TRUCK:
                    return new RutabegaSprintMidgetTrackData();
            }
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
        {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
