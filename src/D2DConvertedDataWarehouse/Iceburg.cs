/**
 * -AT CODE GENERATED-
 * Iceburg
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Tuning for this track follows the Endive pattern. It has the strongest high-line value here
    /// and the lowest 410 final drive.
    /// </summary>
    class Iceburg: ID2DConvertedTrackData
    {
        public Iceburg() { }

        /// <summary>
        /// lt is unused, so all leagues get this tuning.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.5f, 1.0f);
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
            // A high line of 5, against 1 at Fennel and Grapefruit.
            dst.SetAITuning_HighLine(5f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            // Shared tuning runs before the HIGH bumpiness, the FAST qualify start and the aids.
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 13.3, XFINITY 14.3 and TRUCK 13.1. This is the only track here where
            // TRUCK's target is below CUP's.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(13.3f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(14.3f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(13.1f);
                    break;
                default:
                break;
            }
            
        }
            
        /// <summary>
        /// Creates the provider for the given league on each call; CUP, XFINITY and TRUCK map to
        /// 410, 305 and midget.
        /// </summary>
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            switch (lt)
            {
                case LeagueType.CUP:
                    return new IceburgSprint410TrackData();
                case LeagueType.XFINITY:
                    return new IceburgSprint305TrackData();
                case LeagueType.TRUCK:
                    return new IceburgSprintMidgetTrackData();
                default:
                break;
            }
            
            // Other leagues get null.
            return null;
        }
        
        /// <summary>
        /// lt is ignored and the Normal modifiers are used for every skill.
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
    
    
    public class IceburgSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.9 for 305 races. Only FINAL_DRIVE separates this class from its siblings.
        /// </summary>
        const float FINAL_DRIVE = 4.9f;
        
        public IceburgSprint305TrackData() { }
        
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

    public class IceburgSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.2 is the lowest FINAL_DRIVE of all the sprint classes here.
        /// </summary>
        const float FINAL_DRIVE = 4.2f;
        
        public IceburgSprint410TrackData() { }
        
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

    public class IceburgSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.5, between the 410 class's 4.2 and the 305 class's 4.9.
        /// </summary>
        const float FINAL_DRIVE = 4.5f;
        
        public IceburgSprintMidgetTrackData() { }
        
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
	        // The AI reuses the advanced setup via the interface cast, as in every sprint class
	        // here.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }
}
