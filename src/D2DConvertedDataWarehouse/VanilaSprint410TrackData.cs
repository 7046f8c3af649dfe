/*
 * Builds garage setups from the shared CommonSetups builders with FINAL_DRIVE, using the Plus
 * variant for the advanced setup.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class VanilaSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.7f;

		public VanilaSprint410TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(VanilaSprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvancedPlus(VanilaSprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The AI setup comes from GetAdvancedSetup, so the AI also gets the Plus setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
