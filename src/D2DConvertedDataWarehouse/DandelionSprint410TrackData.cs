/*
 * Supplies the garage setups for one league-specific track entry with a final drive of 5.3, using
 * the AdvancedPlus variant for the advanced and AI setups.
 */
namespace D2DConvertedDataWarehouse
{
  public class DandelionSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    const float FINAL_DRIVE = 5.3f;
    #region ID2DCarSetups interface
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() { return CommonSetups.GetCommonDefault(FINAL_DRIVE); }
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() { return CommonSetups.GetCommonAdvancedPlus(FINAL_DRIVE); }
    NHostData.GarageSetup ID2DCarSetups.GetAISetup() { return ((ID2DCarSetups)this).GetAdvancedSetup(); }
    #endregion
  }
} // end of namespace D2DConvertedDataWarehouse
