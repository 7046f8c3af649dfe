/*
 * Garage setups for the TRUCK entry at Jalapeno. CommonSetups builds both default and advanced
 * from a 5.0 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JalapenoSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.0f;

		public				JalapenoSprintMidgetTrackData()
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
			// The AI uses the advanced setup. The cast to the interface is required to reach the
			// explicitly implemented method.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
