/*
 * Builds the car setups for one league on this track from the common, non-road-course builders.
 * The AI uses the advanced setup, so changing GetAdvancedSetup also changes what the AI drives.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class OrangeSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        /// <summary>
        /// Define the track specific final drive ratio
        /// </summary>
        const float FINAL_DRIVE = 4.9f;

        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAISetup()
        {
            // The explicit interface member is reached through a cast to ID2DCarSetups.
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
