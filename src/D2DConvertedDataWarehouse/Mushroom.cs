/*
 * Supplies one track's tuning for three leagues: TweakAI and TweakPhysics write settings into a
 * caller-supplied AI and Physics, GetLeagueSpecificTrackData picks the car-setup class for the
 * league, and GetSkillTable builds the skill table. In TweakPhysics, SetSharedPhysicsTuning has to
 * run before the road-course help, because both write sim_lite_grip and magic_grip_height and the
 * later call wins.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    class Mushroom : ID2DConvertedTrackData
    {
        /// <summary>
        /// The shared sprint preset is applied first and this track's centreline, lookahead and
        /// moveout/pushout values after it, so the track values come last.
        /// </summary>
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetCenterlineParams_Roadcourse();
            dst.SetAITuning_Lookahead(.2f, .6f);
            dst.SetAITuning_MoveoutAndPushout(.5f, .5f);
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.LINE_TIGHT);
            dst.SetAidsAndCompounds(lt);
            // SetSharedPhysicsTuning leaves sim_lite_grip at 1.4 and magic_grip_height at .175;
            // this call raises them to 2.0 and .3.
            dst.SetAIPhysHelp_RoadCourses();
            // SetSpotterTimeToBeat adds 3 to its argument, so CUP stores 33.5, XFINITY 34 and
            // TRUCK 34.6; any other league value keeps the earlier spotter_time_to_beat.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(30.5f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(31);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(31.6f);
                    break;
            }
        }

        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            // Maps CUP to the 410 class, XFINITY to 305 and TRUCK to Midget; any other league
            // value gets null, which callers must check.
            switch (lt)
            {
                case LeagueType.CUP:
                    return new MushroomSprint410TrackData();
                case LeagueType.XFINITY:
                    return new MushroomSprint305TrackData();
                case LeagueType.TRUCK:
                    return new MushroomSprintMidgetTrackData();
            }
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
        {
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
