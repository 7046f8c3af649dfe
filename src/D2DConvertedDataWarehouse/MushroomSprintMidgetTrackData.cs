/*
 * Builds the car setups for one league on this track with a final drive of 4.6 from the
 * road-course builders. GetAISetup hands the AI the advanced setup.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class MushroomSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.6f;

        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault_RoadCourse(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced_RoadCourse(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAISetup()
        {
            // Casting to ID2DCarSetups is required to reach the explicitly implemented
            // GetAdvancedSetup.
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
