/**
 * -AT CODE GENERATED-
 * Fennel
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Tuning for this track follows the same pattern as Endive. It differs in its lookahead, an
    /// added high-line call, HIGH bumpiness, the spotter targets and the final-drive values.
    /// </summary>
    class Fennel: ID2DConvertedTrackData
    {
        public Fennel() { }

        /// <summary>
        /// lt is not read, so all leagues share this AI tuning.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.5f, 1.0f);
            dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
            // An extra SetAITuning_HighLine call with 1, made after the shared sprint tuning.
            // Grapefruit uses the same value and Iceburg uses 5.
            dst.SetAITuning_HighLine(1f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            // The shared league tuning is applied before the track-specific bumpiness,
            // qualify-start and aids calls that follow.
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // Spotter target by league is CUP 12.4, XFINITY 12.9 and TRUCK 12.7. Other leagues
            // skip the call entirely.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(12.4f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(12.9f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(12.7f);
                    break;
                default:
                break;
            }
            
        }
            
        /// <summary>
        /// CUP, XFINITY and TRUCK each get a newly built setup provider.
        /// </summary>
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            switch (lt)
            {
                case LeagueType.CUP:
                    return new FennelSprint410TrackData();
                case LeagueType.XFINITY:
                    return new FennelSprint305TrackData();
                case LeagueType.TRUCK:
                    return new FennelSprintMidgetTrackData();
                default:
                break;
            }
            
            // Any league not listed above ends here with null.
            return null;
        }
        
        /// <summary>
        /// Ignores lt and returns the Normal/Normal table for the given skill.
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
    
    
    public class FennelSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 5.7 is the largest FINAL_DRIVE of the three Fennel classes; the 410 class uses 4.9 and
        /// the midget class 5.3.
        /// </summary>
        const float FINAL_DRIVE = 5.7f;
        
        public FennelSprint305TrackData() { }
        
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
	        // The AI reuses the advanced setup, and the cast reaches the explicitly implemented
	        // method on this same object.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class FennelSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.9f;
        
        public FennelSprint410TrackData() { }
        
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

    public class FennelSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// The midget value sits between the other two classes' values. Only this constant
        /// distinguishes the class from its two siblings.
        /// </summary>
        const float FINAL_DRIVE = 5.3f;
        
        public FennelSprintMidgetTrackData() { }
        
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
