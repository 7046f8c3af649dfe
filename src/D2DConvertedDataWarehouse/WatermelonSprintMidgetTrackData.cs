/*
 * Builds this track's Midget car setups from the common high-banked default with a 4.2 final
 * drive. Default and advanced make the identical call, and the AI setup reuses the advanced one.
 */
using NHostData;
using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    public class WatermelonSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        #region CarSetups
        private const float FINAL_DRIVE = 4.2f;
        GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault_HighBanked( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonDefault_HighBanked( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAISetup() {
            // The cast reaches the explicit interface member GetAdvancedSetup, which is not
            // callable on this otherwise.
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        #endregion
    }
}
