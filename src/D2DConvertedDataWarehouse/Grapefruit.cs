/**
 * -AT CODE GENERATED-
 * Grapefruit
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Tuning for this track follows the Endive pattern. It has the same lookahead and moveout as
    /// Fig, plus Fennel's high-line value of 1.
    /// </summary>
    class Grapefruit: ID2DConvertedTrackData
    {
        public Grapefruit() { }

        /// <summary>
        /// lt is not read, so every league gets this AI tuning.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.4f, 0.8f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
            // A high-line value of 1 is applied after the shared sprint tuning and the two calls
            // above.
            dst.SetAITuning_HighLine(1f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            // Shared tuning comes first; bumpiness, the FAST qualify start and the aids are then
            // set on top of it.
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 11.7, XFINITY 12.7 and TRUCK 12.3. Any other LeagueType keeps the earlier
            // value.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(11.7f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(12.7f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(12.3f);
                    break;
                default:
                break;
            }
            
        }
            
        /// <summary>
        /// Each supported league gets a fresh provider, with CUP mapped to 410, XFINITY to 305 and
        /// TRUCK to midget.
        /// </summary>
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            switch (lt)
            {
                case LeagueType.CUP:
                    return new GrapefruitSprint410TrackData();
                case LeagueType.XFINITY:
                    return new GrapefruitSprint305TrackData();
                case LeagueType.TRUCK:
                    return new GrapefruitSprintMidgetTrackData();
                default:
                break;
            }
            
            // Reached for unlisted leagues, so the caller receives null.
            return null;
        }
        
        /// <summary>
        /// The skill table ignores lt and always uses Normal modifiers.
        /// </summary>
        SkillTable
        ID2DConvertedTrackData.GetSkillTable(Skill s,
                                             LeagueType lt)
        {
            return SkillTable.
                   MakeMinMaxAuto(s,
                                  DifficultyModifier.Normal,
                                  RangeModifier.Normal);
        }
    }
    
    
    public class GrapefruitSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 5.5 is the highest of the three Grapefruit drives.
        /// </summary>
        const float FINAL_DRIVE = 5.5f;
        
        public GrapefruitSprint305TrackData() { }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
        }

        NHostData.GarageSetup
        ID2DCarSetups.GetAISetup()
        {
	        // The AI and advanced player setups are the same object type built by the same call,
	        // since this method just forwards through the interface cast.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class GrapefruitSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.9f;
        
        public GrapefruitSprint410TrackData() { }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
        }

        NHostData.GarageSetup
        ID2DCarSetups.GetAISetup()
        {
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class GrapefruitSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.8 is just below the 410 class's 4.9. This is the only track here where the midget
        /// drive is lower than the 410 drive.
        /// </summary>
        const float FINAL_DRIVE = 4.8f;
        
        public GrapefruitSprintMidgetTrackData() { }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }
        
        NHostData.GarageSetup
        ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
        }

        NHostData.GarageSetup
        ID2DCarSetups.GetAISetup()
        {
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }
}
