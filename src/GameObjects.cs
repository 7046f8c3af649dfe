/*
 * Turns each racing car's AI persona into a LeagueDriverInfo and packs the results into a
 * "cup.val" value collection. make_league_driver_infos reads the global CarList using the chosen
 * ranking and high-line categories. MakeLeagueVAL then adds every entry under the same name
 * "Driver", in car-index order.
 */
using DORNEMEX;
using TrackData = DORNEMEX.TrackData;
using PhysicsObjects;

class GameObjects
{	
	public class LeagueDriverInfo
	{ 
		public int car_idx;
		public int rank;
		public int highline_preference;
	}

	private static LeagueDriverInfo[] make_league_driver_infos(TrackData.DriverRankingCategory drs, TrackData.HighLineCategory hrc)  
	{ 
		CarList cl = CarList.GetGlobal();
		int num_cars = cl.GetRacingCarCount();
		// One slot per racing car; with zero cars the array is empty and the collection gets no
		// Driver entries.
		LeagueDriverInfo[] ans = new LeagueDriverInfo[num_cars];

		for (int i = 0; i < num_cars; ++i)
		{   
			ans[i] = new LeagueDriverInfo();
			IPersona p = cl[i].persona;
			ans[i].car_idx = i;
			ans[i].rank = p.aiSkill.GetRank(drs);
			ans[i].highline_preference = (int)p.aiSkill.GetHighlinePreference(hrc);
	 	}

		return ans;
	}			

	public static NHostData.IValueFileObjectCollection MakeLeagueVAL(TrackData.DriverRankingCategory drs, TrackData.HighLineCategory hrc) 
	{
		LeagueDriverInfo[] info = make_league_driver_infos(drs, hrc);
		CValueFileObjectCollection result = new CValueFileObjectCollection("cup.val");
		for (int i = 0;i < info.Length; ++i)
		{
			result.AddObject("Driver", info[i]);
		}

		return result;
	}
}
