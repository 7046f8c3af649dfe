/*
 * Builds a "catchup.val" value collection that holds three CatchupInfo presets named Easy, Medium
 * and Hard. All three share begin_t 0.1 and effect_t 15.0. They differ only in compare_car_pct,
 * which falls 0.75, 0.5, 0.0, and speed_factor, which rises 0.8, 0.85, 0.95.
 */
using DORNEMEX;
using PhysicsObjects;
using CalmeNo;

class AIObjects 
{
	/// <summary>
	/// Private, so these objects are only ever built inside MakeCatchupVAL.
	/// </summary>
	private class CatchupInfo  
	{
		public float compare_car_pct;
		public float speed_factor;
		public float begin_t;
		public float effect_t;
	}

	public static NHostData.IValueFileObjectCollection MakeCatchupVAL()  
	{
		CValueFileObjectCollection result = new CValueFileObjectCollection("catchup.val");

		AIObjects.CatchupInfo easy = new AIObjects.CatchupInfo();
		easy.compare_car_pct = 0.75f;
		easy.speed_factor = 0.8f;
		easy.begin_t = 0.1f;
		easy.effect_t = 15.0f; 
		result.AddObject("Easy", easy);

		AIObjects.CatchupInfo medium = new AIObjects.CatchupInfo();
		medium.compare_car_pct = 0.5f;
		medium.speed_factor = 0.85f;
		medium.begin_t = 0.1f;
		medium.effect_t = 15.0f; 
		result.AddObject("Medium", medium);

		AIObjects.CatchupInfo hard = new AIObjects.CatchupInfo();
		hard.compare_car_pct =  0.0f;
		hard.speed_factor = 0.95f;
		hard.begin_t = 0.1f;
		hard.effect_t = 15.0f; 
		result.AddObject("Hard", hard);

		return result;
	}
}
