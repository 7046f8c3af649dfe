/*
 * Supplies the garage setups for one league-specific track entry from CommonSetups with a final
 * drive of 5.8; the AI setup reuses the advanced one.
 */
namespace D2DConvertedDataWarehouse
{
  public class DandelionSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    const float FINAL_DRIVE = 5.8f;
    #region ID2DCarSetups interface
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() { return CommonSetups.GetCommonDefault(FINAL_DRIVE); }
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() { return CommonSetups.GetCommonAdvanced(FINAL_DRIVE); }
    NHostData.GarageSetup ID2DCarSetups.GetAISetup() { return ((ID2DCarSetups)this).GetAdvancedSetup(); }
    #endregion
  }
} // end of namespace D2DConvertedDataWarehouse
