/*
 * Gives one track and league its garage setups: each method hands the constant FINAL_DRIVE to a
 * shared CommonSetups builder.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class RutabegaSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.6f;

		public RutabegaSprintMidgetTrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(RutabegaSprintMidgetTrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(RutabegaSprintMidgetTrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// Explicit interface members cannot be called on this directly, so the cast comes
			// first; the AI drives the advanced setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
