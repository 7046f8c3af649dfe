using DORNEMEX.GameState;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.Game
{
	/// <summary>
	/// Builds random incident assignments for race participants.
	/// </summary>
	public class FakeIncidentCreator
	{
		public FakeIncidentCreator ()
		{
		}
		/// <summary>
		/// Fisher-Yates shuffle of 0..length-1, giving a random permutation of participant indices.
		/// </summary>
		private int[] create_random_ints(int length)
		{
			int[] ints = new int[length];
			for(int i=0; i<ints.Length; ++i)
			{
				ints[i] = i;
			}
			for(int i=0; i<ints.Length; ++i)
			{
				int j = UnityEngine.Random.Range(i, ints.Length);
				int temp = ints[i];
				ints[i] = ints[j];
				ints[j] = temp;
			}

			return ints;
		}
		/// <summary>
		/// Positions below the large count are Severe, the next medium count Moderate, then Mild;
		/// the rest get a 10% Alert chance.
		/// </summary>
		private PhysType.AIIncidentType get_incident_type(int num_large_incidents, 
													      int num_medium_incidents, 
														  int num_small_incidents, 
														  int count)
		{
			if(count < num_large_incidents)
			{
				return PhysType.AIIncidentType.Severe;
			}
			if(count < num_large_incidents + num_medium_incidents)
			{
				return PhysType.AIIncidentType.Moderate;
			}
			if(count < num_large_incidents + num_medium_incidents + num_small_incidents)
			{
				return PhysType.AIIncidentType.Mild;
			}
			return (UnityEngine.Random.value <= 0.1f) ? PhysType.AIIncidentType.Alert : PhysType.AIIncidentType.Normal;
		}
		public List<IncidentPacket> CreateIncidents(ISeasonProgress season_progress, float lap_count)
		{
			// Figure out how many incidents there should be, and assign them to a random list of cars.
			ISPParticipantSeasonInfo[] season = season_progress.GetAllParticipantSeasonInfo();
			// One roll per started 15 laps; for example 100 laps gives ceil(6.67) = 7 rolls.
			int possible_incidents = Mathf.CeilToInt(lap_count / 15.0f);
			int[] key_order = create_random_ints(season.Length);
			int large_incidents = 0;
			int medium_incidents = 0;
			int small_incidents = 0;
			for(int i=0; i<possible_incidents; ++i)
			{
				if(UnityEngine.Random.value <= 0.25f) // Possible Incident or Slowdown event is %25 chance
				{
					// Determine if it's a crash, slowdown, or neither
					float r = UnityEngine.Random.value;
					if(r <= 0.01f)        // %1 chance for a big incident
					{
						large_incidents += 1;
					}
					else if(r <= 0.10f)   // %9 chance for a medium incident
					{
						medium_incidents += 1;
					}
					else                 // %90 chance for a small incident
					{
						small_incidents += 1;
					}
				}
			}

			// Return the created incident order.
			List<IncidentPacket> packets = new List<IncidentPacket>();
			// Every participant gets a packet; the shuffled order picks who receives the
			// incidents.
			for(int i=0; i<season.Length; ++i)
			{
				int index = key_order[i];
				PhysType.AIIncidentType type = get_incident_type(large_incidents, medium_incidents, small_incidents, i);
				IncidentPacket packet = new IncidentPacket(season[index].personaId, type);
				packets.Add(packet);
			}

			return packets;
		}
	}
}
