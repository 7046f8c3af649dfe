/*
 * Builds this league's car setups from the common builders with a final drive of 5.0. The AI setup
 * delegates to the advanced setup through the interface cast that the explicit implementation
 * requires.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class PumpkinSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 5.0f;

        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(5.0f);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvanced(5.0f);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAISetup()
        {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
