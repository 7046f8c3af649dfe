/**
 * -AT CODE GENERATED-
 * Endive
**/

using UnityEngine;


using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Supplies this track's tuning through ID2DConvertedTrackData: AI and physics tweaks written
    /// into objects the caller passes in, a league-specific setup provider, and a skill table.
    /// Every member is an explicit interface implementation, so callers reach it only through that
    /// interface.
    /// </summary>
    class Endive: ID2DConvertedTrackData
    {
        public Endive() { }

        /// <summary>
        /// lt is never read, so every league gets the same AI tuning. The shared sprint tuning runs
        /// first and the two track-specific calls after it, so if the shared call sets the same
        /// values, these later ones are what remain.
        /// </summary>
        void
        ID2DConvertedTrackData.TweakAI(AI dst, LeagueType lt)
        {
            dst.SetSharedAITuning_Sprint();
            dst.SetAITuning_Lookahead(0.5f, 0.8f);
            dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
        }

            
        void
        ID2DConvertedTrackData.TweakPhysics(Physics dst, LeagueType lt)
        {
            dst.SetSharedPhysicsTuning(lt);
            // MEDIUM here, where Fennel, Fig, Grapefruit, Honeydew and Iceburg all use HIGH.
            dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.MEDIUM);
            dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
            dst.SetAidsAndCompounds(lt);
            // Only the three named leagues get a spotter time to beat; for example, XFINITY gets
            // 9.4. Any other LeagueType falls to default and keeps whatever the earlier calls
            // left.
            switch (lt)
            {
                case LeagueType.CUP:
                    dst.SetSpotterTimeToBeat(9.0f);
                    break;
                case LeagueType.XFINITY:
                    dst.SetSpotterTimeToBeat(9.4f);
                    break;
                case LeagueType.TRUCK:
                    dst.SetSpotterTimeToBeat(9.1f);
                    break;
                default:
                break;
            }
            
        }
            
        /// <summary>
        /// Maps CUP to the 410 data, XFINITY to the 305 data and TRUCK to the midget data, building
        /// a new object on each call.
        /// </summary>
        ID2DLeagueSpecificTrackData
        ID2DConvertedTrackData.GetLeagueSpecificTrackData(LeagueType lt)
        {   
            switch (lt)
            {
                case LeagueType.CUP:
                    return new EndiveSprint410TrackData();
                case LeagueType.XFINITY:
                    return new EndiveSprint305TrackData();
                case LeagueType.TRUCK:
                    return new EndiveSprintMidgetTrackData();
                default:
                break;
            }
            
            // Reached for every other league, so callers must handle a null provider.
            return null;
        }
        
        /// <summary>
        /// The result does not depend on lt or on anything track-specific. The skill is passed
        /// through with Normal difficulty and range modifiers.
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
    
    
    /// <summary>
    /// The three setup classes below differ only in the FINAL_DRIVE they hand to CommonSetups.
    /// </summary>
    public class EndiveSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.9f;
        
        public EndiveSprint305TrackData() { }
        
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
	        // The cast is needed because GetAdvancedSetup is an explicit interface implementation
	        // and cannot be called on the class type. The AI therefore receives exactly the
	        // advanced player setup.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class EndiveSprint410TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// 4.7 is the same value as EndiveSprintMidgetTrackData, so at this track the 410 and
        /// midget classes make identical CommonSetups calls.
        /// </summary>
        const float FINAL_DRIVE = 4.7f;
        
        public EndiveSprint410TrackData() { }
        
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
	        // Same advanced-for-AI reuse as the 305 class, through the same interface cast.
	        return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        
    }

    public class EndiveSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.7f;
        
        public EndiveSprintMidgetTrackData() { }
        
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
