/*
 * Supplies the garage setups for one league-specific track entry, built by CommonSetups around a
 * final drive of 5.4; the AI is given the same setup as the advanced one.
 */
namespace D2DConvertedDataWarehouse
{
  public class CucumberSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    const float FINAL_DRIVE = 5.4f;
    #region ID2DCarSetups interface
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() { return CommonSetups.GetCommonDefault(FINAL_DRIVE); }
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() { return CommonSetups.GetCommonAdvanced(FINAL_DRIVE); }
    /// <summary>
    /// Casting to the interface is needed because explicitly implemented members cannot be called
    /// on this directly.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAISetup() { return ((ID2DCarSetups)this).GetAdvancedSetup(); }
    #endregion
  }
} // end of namespace D2DConvertedDataWarehouse
