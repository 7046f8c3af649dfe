/*
 * Builds the car setups for one league on this track with a final drive of 5.0 from the
 * road-course builders. The AI gets the advanced setup.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class MushroomSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 5.0f;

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
            // The cast is needed because GetAdvancedSetup is an explicit interface member and can
            // only be called through the interface.
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
