/*
 * Builds this league's car setups from the common builders with a final drive of 4.6. The AI setup
 * delegates to the advanced setup through the interface cast that the explicit implementation
 * requires.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class PumpkinSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.6f;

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
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
