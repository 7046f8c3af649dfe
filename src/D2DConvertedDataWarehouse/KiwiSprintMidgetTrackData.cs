/*
 * Garage setups for the TRUCK entry at Kiwi. CommonSetups builds both default and advanced with a
 * 4.6 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class KiwiSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 4.6f;

		public				KiwiSprintMidgetTrackData()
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
			// The AI reuses the advanced setup. The cast is needed to call the explicitly
			// implemented method.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
