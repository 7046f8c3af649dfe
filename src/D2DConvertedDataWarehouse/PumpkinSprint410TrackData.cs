/*
 * Builds this league's car setups with a final drive of 4.4. The advanced setup comes from
 * GetCommonAdvancedPlus rather than GetCommonAdvanced, and the AI setup goes through
 * GetAdvancedSetup, so the AI also gets the Plus variant.
 */
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class PumpkinSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        const float FINAL_DRIVE = 4.4f;

        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            return CommonSetups.GetCommonAdvancedPlus(FINAL_DRIVE);
        }

        NHostData.GarageSetup ID2DCarSetups.GetAISetup()
        {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
