/*
 * Supplies one track's AI and physics tuning, the car-setup class for each league and the skill
 * table. TweakPhysics makes no AI physics help call, so the sim_lite_grip of 1.4 and
 * magic_grip_height of .175 left by SetSharedPhysicsTuning stay in place. The spotter times differ
 * by league: after the +3 added in SetSpotterTimeToBeat, CUP stores 16.6, XFINITY 17.3 and TRUCK
 * 17.1.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    class Orange : ID2DConvertedTrackData
    {
        /// <summary>
        /// Applies no centreline call, unlike the road-course track; the lookahead and
        /// moveout/pushout values follow the shared sprint preset.
        /// </summary>
        void ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.6f, 1);
            dst.SetAITuning_MoveoutAndPushout(1, 0.5f);
        }

        void ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(13.6f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(14.3f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(14.1f);
                    break;
            }

        }
        /// <summary>
        /// Returns null for any league value other than CUP, XFINITY and TRUCK.
        /// </summary>
        ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    return new OrangeSprint410TrackData();
                case LeagueType.XFINITY:
                    return new OrangeSprint305TrackData();
                case LeagueType.TRUCK:
                    return new OrangeSprintMidgetTrackData();
            }
            return null;
        }

        SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, LeagueType lt)
        {
            // lt is not consulted, so every league gets the same Normal difficulty and range
            // modifiers.
            return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
        }
    }
}
