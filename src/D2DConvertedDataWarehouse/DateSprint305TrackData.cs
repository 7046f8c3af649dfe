/*
 * Supplies the garage setups for one league-specific track entry from CommonSetups, passing a
 * final drive of 6.0 directly; the AI setup reuses the advanced one.
 */
namespace D2DConvertedDataWarehouse
{
  public class DateSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    const float FINAL_DRIVE = 6.0f;
    #region ID2DCarSetups interface
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() { return CommonSetups.GetCommonDefault(6.0f); }
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() { return CommonSetups.GetCommonAdvanced(6.0f); }
    NHostData.GarageSetup ID2DCarSetups.GetAISetup() { return ((ID2DCarSetups)this).GetAdvancedSetup(); }
    #endregion
  }
} // end of namespace D2DConvertedDataWarehouse
