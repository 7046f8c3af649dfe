/*
 * Builds three hand-written garage setups for the TexasDirt dirt track instead of using
 * CommonSetups. Each call constructs a fresh GarageSetup, so the caller gets its own object.
 * Default and advanced use the same wheel, gearbox and rear-end values and differ in a few chassis
 * fields only. The AI setup is written out separately, with its own springs, bump, rebound and
 * tire pressures, rather than reusing the advanced setup.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class TexasDirtDirtTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		public TexasDirtDirtTrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			GarageSetup result;
			result = new GarageSetup();
			result.front.swaybar = 0.55f;
			result.front.toe = 0.475f;
			result.front.height = 0.03125f;
			result.front.spoiler = 0f;
			result.rear.swaybar = 0f;
			result.rear.toe = 0.475f;
			result.rear.height = 0.125f;
			result.rear.spoiler = 1f;
			result.wheel_lf.spring = 0.6875f;
			result.wheel_lf.bump = 0.2083333f;
			result.wheel_lf.rebound = 0.2083333f;
			result.wheel_lf.camber = 0.9f;
			result.wheel_lf.tire_pressure = 9f;
			result.wheel_rf.spring = 0.625f;
			result.wheel_rf.bump = 0.5f;
			result.wheel_rf.rebound = 0.2083333f;
			result.wheel_rf.camber = 0f;
			result.wheel_rf.tire_pressure = 11f;
			result.wheel_lr.spring = 0.225f;
			result.wheel_lr.bump = 0.2083333f;
			result.wheel_lr.rebound = 0.5f;
			result.wheel_lr.camber = 0.5f;
			result.wheel_lr.tire_pressure = 9f;
			result.wheel_rr.spring = 0.375f;
			result.wheel_rr.bump = 0.3333333f;
			result.wheel_rr.rebound = 0.2083333f;
			result.wheel_rr.camber = 0.333333f;
			result.wheel_rr.tire_pressure = 11f;
			result.wheel_lock = 0.5142857f;
			result.brake_bias = 0.45f;
			// These gearbox values and the 5.43 rear-end ratio are repeated verbatim in the other
			// two methods; no shared constant links them, so a change here leaves the others as
			// they are.
			result.gearbox_0 = 2f;
			result.gearbox_1 = 1f;
			result.gearbox_2 = 1.4f;
			result.gearbox_3 = 1f;
			result.gearbox_4 = 0.6f;
			result.gearbox_5 = 0.2f;
			result.gearbox_6 = 0.5f;
			result.rear_end_ratio = 5.43f;
			result.wedge = 0.495f;
			result.left_weight = 0.5f;
			result.nose_weight = 0.5f;
			result.trim = 0f;
			result.trackbar_l = 2f;
			result.trackbar_r = 3.75f;
			return result;
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			GarageSetup result;
			result = new GarageSetup();
			// Advanced differs from the default in seven fields: front swaybar 0.55 to 0.09, rear
			// height 0.125 to 0.25, wheel lock, wedge 0.495 to 0.45, nose weight 0.5 to 0.49, and
			// both trackbars, each raised by 2 (2 to 4 and 3.75 to 5.75).
			result.front.swaybar = 0.09f;
			result.front.toe = 0.475f;
			result.front.height = 0.03125f;
			result.front.spoiler = 0f;
			result.rear.swaybar = 0f;
			result.rear.toe = 0.475f;
			result.rear.height = 0.25f;
			result.rear.spoiler = 1f;
			result.wheel_lf.spring = 0.6875f;
			result.wheel_lf.bump = 0.2083333f;
			result.wheel_lf.rebound = 0.2083333f;
			result.wheel_lf.camber = 0.9f;
			result.wheel_lf.tire_pressure = 9f;
			result.wheel_rf.spring = 0.625f;
			result.wheel_rf.bump = 0.5f;
			result.wheel_rf.rebound = 0.2083333f;
			result.wheel_rf.camber = 0f;
			result.wheel_rf.tire_pressure = 11f;
			result.wheel_lr.spring = 0.225f;
			result.wheel_lr.bump = 0.2083333f;
			result.wheel_lr.rebound = 0.5f;
			result.wheel_lr.camber = 0.5f;
			result.wheel_lr.tire_pressure = 9f;
			result.wheel_rr.spring = 0.375f;
			result.wheel_rr.bump = 0.3333333f;
			result.wheel_rr.rebound = 0.2083333f;
			result.wheel_rr.camber = 0.333333f;
			result.wheel_rr.tire_pressure = 11f;
			// Raised from the default's 0.5142857.
			result.wheel_lock = 0.6857143f;
			result.brake_bias = 0.45f;
			result.gearbox_0 = 2f;
			result.gearbox_1 = 1f;
			result.gearbox_2 = 1.4f;
			result.gearbox_3 = 1f;
			result.gearbox_4 = 0.6f;
			result.gearbox_5 = 0.2f;
			result.gearbox_6 = 0.5f;
			result.rear_end_ratio = 5.43f;
			result.wedge = 0.45f;
			result.left_weight = 0.5f;
			result.nose_weight = 0.49f;
			result.trim = 0f;
			result.trackbar_l = 4f;
			result.trackbar_r = 5.75f;
			return result;
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// Keeps the default's toe, ride heights and wheel lock but sets its own suspension,
			// brake bias 0.55, wedge 0.48 and trackbars 2 and 6.
			GarageSetup result;
			result = new GarageSetup();
			result.front.swaybar = 0.27f;
			result.front.toe = 0.475f;
			result.front.height = 0.03125f;
			result.front.spoiler = 0f;
			result.rear.swaybar = 0f;
			result.rear.toe = 0.475f;
			result.rear.height = 0.125f;
			result.rear.spoiler = 1f;
			result.wheel_lf.spring = 0.1875f;
			result.wheel_lf.bump = 0.2916f;
			result.wheel_lf.rebound = 0.2916f;
			result.wheel_lf.camber = 0.85f;
			// Tire pressures run far above the other two setups (20 to 24 against 9 and 11), still
			// with the right side higher than the left.
			result.wheel_lf.tire_pressure = 20f;
			result.wheel_rf.spring = 0.875f;
			result.wheel_rf.bump = 0.625f;
			result.wheel_rf.rebound = 0.2916f;
			result.wheel_rf.camber = 0.1f;
			result.wheel_rf.tire_pressure = 24f;
			result.wheel_lr.spring = 0.1875f;
			result.wheel_lr.bump = 0.2916f;
			result.wheel_lr.rebound = 0.625f;
			result.wheel_lr.camber = 0.5f;
			result.wheel_lr.tire_pressure = 22f;
			result.wheel_rr.spring = 0.875f;
			result.wheel_rr.bump = 0.4166f;
			result.wheel_rr.rebound = 0.2916f;
			result.wheel_rr.camber = 0.333333f;
			result.wheel_rr.tire_pressure = 24f;
			result.wheel_lock = 0.5142857f;
			result.brake_bias = 0.55f;
			result.gearbox_0 = 2f;
			result.gearbox_1 = 1f;
			result.gearbox_2 = 1.4f;
			result.gearbox_3 = 1f;
			result.gearbox_4 = 0.6f;
			result.gearbox_5 = 0.2f;
			result.gearbox_6 = 0.5f;
			result.rear_end_ratio = 5.43f;
			result.wedge = 0.48f;
			result.left_weight = 0.5f;
			result.nose_weight = 0.49f;
			result.trim = 0f;
			result.trackbar_l = 2f;
			result.trackbar_r = 6f;
			return result;
		}
	}
}
