/**
 * -AT CODE GENERATED-
 * Honeydew
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Tuning for this track follows the Endive pattern. It uses Fennel's lookahead without the
    /// high-line call and differs in spotter targets and drives.
    /// </summary>
    class Honeydew: ID2DConvertedTrackData
    {
        public Honeydew() { }

        /// <summary>
        /// lt is not read; the AI tuning is the same for all leagues.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            // A lookahead of 0.4 and 1.0 with moveout 1 here. Endive uses 0.5 and 0.8, Fennel 0.5
            // and 1.0.
            dst.SetAITuning_Lookahead(0.4f, 1.0f);
            dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            // Shared league tuning is applied first, and the per-track surface, qualify and aids
            // settings after it.
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 11.6, XFINITY 12.4 and TRUCK 12.0. Unlisted leagues fall through with no
            // spotter call.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(11.6f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(12.4f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(12.0f);
                    break;
                default:
                break;
            }
            
        }
            
        /// <summary>
        /// Builds the matching provider for CUP, XFINITY or TRUCK anew on every call.
        /// </summary>
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            switch (lt)
            {
                case LeagueType.CUP:
                    return new HoneydewSprint410TrackData();
                case LeagueType.XFINITY:
                    return new HoneydewSprint305TrackData();
                case LeagueType.TRUCK:
                    return new HoneydewSprintMidgetTrackData();
                default:
                break;
            }
            
            // Null for any other league.
            return null;
        }
        
        /// <summary>
        /// The result depends only on s; lt and the track play no part.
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
    
    
    public class HoneydewSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 5.3 for 305 races, the largest of the three Honeydew drives.
        /// </summary>
        const float FINAL_DRIVE = 5.3f;
        
        public HoneydewSprint305TrackData() { }
        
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
	        // Forwards to the advanced setup through the interface cast, so the AI and the
	        // advanced player share one configuration.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class HoneydewSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.9f;
        
        public HoneydewSprint410TrackData() { }
        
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

    public class HoneydewSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 5.1, between the 410 class's 4.9 and the 305 class's 5.3.
        /// </summary>
        const float FINAL_DRIVE = 5.1f;
        
        public HoneydewSprintMidgetTrackData() { }
        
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
