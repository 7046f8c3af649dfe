/**
 * -AT CODE GENERATED-
 * Fig
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Tuning for this track follows the Endive pattern. Its AI values match Grapefruit's except
    /// that it has no high-line call, and its player qualify start is LINE_TIGHT instead of FAST.
    /// </summary>
    class Fig: ID2DConvertedTrackData
    {
        public Fig() { }

        /// <summary>
        /// lt is not read, so every league shares this tuning.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.4f, 0.8f);
            // Moveout is 0.5 here, against 1 at Endive, Fennel and Honeydew.
            dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
            // LINE_TIGHT is used for the player's qualifying start; every other track here uses
            // FAST.
            dst.SetQualifyStart_Player(Physics.QualifyStartType.LINE_TIGHT);
            dst.SetAidsAndCompounds(lt);
            // CUP gets 18.9, XFINITY 20.5 and TRUCK 20.1, the highest targets of these tracks.
            // Other leagues get no spotter call.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(18.9f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(20.5f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(20.1f);
                    break;
                default:
                break;
            }
            
        }
            
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            // Returns a new provider per call: CUP gets 410, XFINITY gets 305 and TRUCK gets the
            // midget provider.
            switch (lt)
            {
                case LeagueType.CUP:
                    return new FigSprint410TrackData();
                case LeagueType.XFINITY:
                    return new FigSprint305TrackData();
                case LeagueType.TRUCK:
                    return new FigSprintMidgetTrackData();
                default:
                break;
            }
            
            // Any other league yields null, so callers must check the result.
            return null;
        }
        
        /// <summary>
        /// The same Normal/Normal skill table is returned whatever lt is.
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
    
    
    public class FigSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 5.0 for the 305 class. The 410 class uses 4.5 and the midget class 4.6.
        /// </summary>
        const float FINAL_DRIVE = 5.0f;
        
        public FigSprint305TrackData() { }
        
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
	        // The AI gets the advanced setup, reached through the interface cast because that
	        // method is explicitly implemented.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }

    public class FigSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.5f;
        
        public FigSprint410TrackData() { }
        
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

    public class FigSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.6 is only 0.1 above the 410 class, so the CommonSetups calls for these two classes
        /// differ only by that amount.
        /// </summary>
        const float FINAL_DRIVE = 4.6f;
        
        public FigSprintMidgetTrackData() { }
        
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
