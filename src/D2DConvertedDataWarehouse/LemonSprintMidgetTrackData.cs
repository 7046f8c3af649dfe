/*
 * Garage setups for the TRUCK entry at Lemon. CommonSetups builds both default and advanced from a
 * 5.1 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class LemonSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.1f;

		public				LemonSprintMidgetTrackData()
		{
		}

		GarageSetup			ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(FINAL_DRIVE);
		}

		GarageSetup			ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
		}

		GarageSetup			ID2DCarSetups.GetAISetup()
		{
			// The AI uses the advanced setup. The cast to the interface is required to call the
			// explicit implementation.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
