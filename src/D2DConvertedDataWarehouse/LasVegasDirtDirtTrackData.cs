/*
 * Garage setups for the dirt track, written out field by field instead of coming from
 * CommonSetups. The default, advanced and AI setups are three separate builds. All three share the
 * gearbox values, a 5.43 rear end ratio, zero trim and 0.5 left weight. Each call returns a new
 * GarageSetup, so a caller that edits one does not change later results.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class LasVegasDirtDirtTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		public				LasVegasDirtDirtTrackData()
		{
		}

		/// <summary>
		/// This build matches GetAdvancedSetup except for front swaybar, rear height, wheel lock,
		/// wedge, nose weight and trackbars. Its four wheel blocks are identical to the advanced
		/// ones.
		/// </summary>
		GarageSetup			ID2DCarSetups.GetDefaultSetup()
		{
			GarageSetup	ret = new GarageSetup();

			// Only the front has a swaybar value. The rear swaybar is 0 in all three setups.
			ret.front.swaybar				= 0.55f;
			ret.front.toe					= 0.475f;
			ret.front.height				= 0.03125f;
			ret.front.spoiler				= 0.0f;

			ret.rear.swaybar				= 0.0f;
			ret.rear.toe					= 0.475f;
			ret.rear.height					= 0.125f;
			ret.rear.spoiler				= 1.0f;

			ret.wheel_lf.spring				= 0.6875f;
			ret.wheel_lf.bump				= 0.2083333f;
			ret.wheel_lf.rebound			= 0.2083333f;
			ret.wheel_lf.camber				= 0.9f;
			// The left tires are at 9 and the right tires at 11, keeping a 2-unit gap from left to
			// right front and rear.
			ret.wheel_lf.tire_pressure		= 9.0f;

			ret.wheel_rf.spring				= 0.625f;
			ret.wheel_rf.bump				= 0.5f;
			ret.wheel_rf.rebound			= 0.2083333f;
			ret.wheel_rf.camber				= 0.0f;
			ret.wheel_rf.tire_pressure		= 11.0f;

			ret.wheel_lr.spring				= 0.225f;
			ret.wheel_lr.bump				= 0.2083333f;
			ret.wheel_lr.rebound			= 0.5f;
			ret.wheel_lr.camber				= 0.5f;
			ret.wheel_lr.tire_pressure		= 9.0f;

			ret.wheel_rr.spring				= 0.375f;
			ret.wheel_rr.bump				= 0.3333333f;
			ret.wheel_rr.rebound			= 0.2083333f;
			ret.wheel_rr.camber				= 0.333333f;
			ret.wheel_rr.tire_pressure		= 11.0f;

			// 0.5142857 is the lower of the two wheel-lock values here. The AI setup uses the same
			// value, and the advanced setup raises it to 0.6857143.
			ret.wheel_lock					= 0.5142857f;
			ret.brake_bias					= 0.45f;

			ret.gearbox_0					= 2.0f;
			ret.gearbox_1					= 1.0f;
			ret.gearbox_2					= 1.4f;
			ret.gearbox_3					= 1.0f;
			ret.gearbox_4					= 0.6f;
			ret.gearbox_5					= 0.2f;
			ret.gearbox_6					= 0.5f;

			// The one gearing value that would differ across tracks. It stays 5.43 in all three
			// setups here.
			ret.rear_end_ratio				= 5.43f;

			ret.wedge						= 0.495f;
			ret.left_weight					= 0.5f;
			ret.nose_weight					= 0.5f;
			ret.trim						= 0.0f;

			// The right trackbar is 1.75 higher than the left. The advanced setup keeps that gap
			// by raising both by 2.
			ret.trackbar_l					= 2.0f;
			ret.trackbar_r					= 3.75f;

			return ret;
		}

		/// <summary>
		/// Starting from the default, this changes the front swaybar (0.55 to 0.09), rear height
		/// (0.125 to 0.25), wheel lock (0.5142857 to 0.6857143), wedge (0.495 to 0.45), nose weight
		/// (0.5 to 0.49) and the trackbars. All wheel values are the same.
		/// </summary>
		GarageSetup			ID2DCarSetups.GetAdvancedSetup()
		{
			GarageSetup	ret = new GarageSetup();

			ret.front.swaybar				= 0.09f;
			ret.front.toe					= 0.475f;
			ret.front.height				= 0.03125f;
			ret.front.spoiler				= 0.0f;

			ret.rear.swaybar				= 0.0f;
			ret.rear.toe					= 0.475f;
			ret.rear.height					= 0.25f;
			ret.rear.spoiler				= 1.0f;

			ret.wheel_lf.spring				= 0.6875f;
			ret.wheel_lf.bump				= 0.2083333f;
			ret.wheel_lf.rebound			= 0.2083333f;
			ret.wheel_lf.camber				= 0.9f;
			ret.wheel_lf.tire_pressure		= 9.0f;

			ret.wheel_rf.spring				= 0.625f;
			ret.wheel_rf.bump				= 0.5f;
			ret.wheel_rf.rebound			= 0.2083333f;
			ret.wheel_rf.camber				= 0.0f;
			ret.wheel_rf.tire_pressure		= 11.0f;

			ret.wheel_lr.spring				= 0.225f;
			ret.wheel_lr.bump				= 0.2083333f;
			ret.wheel_lr.rebound			= 0.5f;
			ret.wheel_lr.camber				= 0.5f;
			ret.wheel_lr.tire_pressure		= 9.0f;

			ret.wheel_rr.spring				= 0.375f;
			ret.wheel_rr.bump				= 0.3333333f;
			ret.wheel_rr.rebound			= 0.2083333f;
			ret.wheel_rr.camber				= 0.333333f;
			ret.wheel_rr.tire_pressure		= 11.0f;

			ret.wheel_lock					= 0.6857143f;
			ret.brake_bias					= 0.45f;

			ret.gearbox_0					= 2.0f;
			ret.gearbox_1					= 1.0f;
			ret.gearbox_2					= 1.4f;
			ret.gearbox_3					= 1.0f;
			ret.gearbox_4					= 0.6f;
			ret.gearbox_5					= 0.2f;
			ret.gearbox_6					= 0.5f;

			ret.rear_end_ratio				= 5.43f;

			ret.wedge						= 0.45f;
			ret.left_weight					= 0.5f;
			ret.nose_weight					= 0.49f;
			ret.trim						= 0.0f;

			// Both trackbars are 2 above the default (2 to 4, 3.75 to 5.75), so the 1.75
			// left-to-right gap is kept.
			ret.trackbar_l					= 4f;
			ret.trackbar_r					= 5.75f;

			return ret;
		}

		/// <summary>
		/// Unlike the sprint setup classes, the AI does not reuse the advanced setup. It gets its
		/// own build with different springs, dampers, tire pressures, brake bias, wedge and
		/// trackbars.
		/// </summary>
		GarageSetup			ID2DCarSetups.GetAISetup()
		{
			GarageSetup	ret = new GarageSetup();

			ret.front.swaybar				= 0.27f;
			ret.front.toe					= 0.475f;
			ret.front.height				= 0.03125f;
			ret.front.spoiler				= 0.0f;

			ret.rear.swaybar				= 0.0f;
			ret.rear.toe					= 0.475f;
			ret.rear.height					= 0.125f;
			ret.rear.spoiler				= 1.0f;

			// The left springs are 0.1875 and the right 0.875 on both axles, a much wider
			// left/right split than in the player setups.
			ret.wheel_lf.spring				= 0.1875f;
			ret.wheel_lf.bump				= 0.2916f;
			ret.wheel_lf.rebound			= 0.2916f;
			ret.wheel_lf.camber				= 0.85f;
			// The tire pressures are 20/24 front and 22/24 rear, more than double the 9/11 used in
			// the player setups.
			ret.wheel_lf.tire_pressure		= 20.0f;

			ret.wheel_rf.spring				= 0.875f;
			ret.wheel_rf.bump				= 0.625f;
			ret.wheel_rf.rebound			= 0.2916f;
			ret.wheel_rf.camber				= 0.1f;
			ret.wheel_rf.tire_pressure		= 24.0f;

			ret.wheel_lr.spring				= 0.1875f;
			ret.wheel_lr.bump				= 0.2916f;
			ret.wheel_lr.rebound			= 0.625f;
			ret.wheel_lr.camber				= 0.5f;
			ret.wheel_lr.tire_pressure		= 22.0f;

			ret.wheel_rr.spring				= 0.875f;
			ret.wheel_rr.bump				= 0.4166f;
			ret.wheel_rr.rebound			= 0.2916f;
			ret.wheel_rr.camber				= 0.333333f;
			ret.wheel_rr.tire_pressure		= 24.0f;

			ret.wheel_lock					= 0.5142857f;
			// At 0.55 this is the only brake bias that differs from 0.45. The wheel lock matches
			// the default.
			ret.brake_bias					= 0.55f;

			ret.gearbox_0					= 2.0f;
			ret.gearbox_1					= 1.0f;
			ret.gearbox_2					= 1.4f;
			ret.gearbox_3					= 1.0f;
			ret.gearbox_4					= 0.6f;
			ret.gearbox_5					= 0.2f;
			ret.gearbox_6					= 0.5f;

			ret.rear_end_ratio				= 5.43f;

			ret.wedge						= 0.48f;
			ret.left_weight					= 0.5f;
			ret.nose_weight					= 0.49f;
			ret.trim						= 0.0f;

			ret.trackbar_l					= 2.0f;
			// The trackbars are 2 and 6, a 4-unit gap where both player setups have 1.75.
			ret.trackbar_r					= 6f;

			return ret;
		}
	}
}
