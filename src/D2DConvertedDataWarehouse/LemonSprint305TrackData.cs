/*
 * Garage setups for the XFINITY entry at Lemon. CommonSetups builds both default and advanced from
 * a 5.4 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class LemonSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.4f;

		public				LemonSprint305TrackData()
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
			// The AI reuses the advanced setup. The cast is needed because these methods are
			// explicit interface implementations.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}

}
