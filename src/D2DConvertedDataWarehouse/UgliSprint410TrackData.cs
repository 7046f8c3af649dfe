/*
 * Builds the garage setups for one track and league from the shared CommonSetups builders, with
 * FINAL_DRIVE as the only per-class input.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class UgliSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.3f;

		public UgliSprint410TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(UgliSprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(UgliSprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The cast to the interface is needed to call the explicitly implemented
			// GetAdvancedSetup; the AI uses that setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
