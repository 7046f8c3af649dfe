/*
 * Supplies garage setups for one track and league by passing a fixed final-drive value to the
 * shared CommonSetups builders.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class UgliSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 5.2f;

		public UgliSprint305TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(UgliSprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(UgliSprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The explicit interface member is only reachable through an interface reference,
			// hence the cast; the AI gets the advanced setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
