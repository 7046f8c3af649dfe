/*
 * Keeps, per participant, a sliding window of their five most recent race results and sums their
 * points. Callers wrap each batch of results in StartAddingResults and FinishAddingResults. Start
 * increments a batch counter, and each AddResult stamps the participant's entry with it. Finish
 * then removes every entry not stamped in that batch, so participants missing from the latest race
 * are forgotten. Lookups create an empty entry on demand.
 */
using System;
using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX
{
    public class RollingSeasonTracker : IRollingSeasonTracker
    {
		private class ParticipantRollingSeasonData
        {
			/// <summary>
			/// Window size: index 0 holds the oldest event and index 4 the newest; slots not yet
			/// filled stay null.
			/// </summary>
			private const int EVENT_CNT = 5;

			private RollingSeasonEvent[] m_events;
			/// <summary>
			/// Batch stamp copied from the tracker's counter when this entry last received a
			/// result.
			/// </summary>
			private int m_uniq;

			public ParticipantRollingSeasonData()
			{
				m_events = new RollingSeasonEvent[EVENT_CNT];
			}

			public void AddResult(TrackId track_id, ParticipantId id, int place, IStageResultHandler srh)
			{
				// Shifting first drops index 0 and frees the last slot, so after a sixth result
				// the window holds results two to six.
				shift_array_elements();

				int accrued_points = 0;
				// With no stage result handler, only the placing points count.
				if (srh != null)
				{
					accrued_points = srh.FindTotalAccruedStagePoints(id);
				}
				accrued_points += get_points_for_place(place);

				m_events[EVENT_CNT - 1] = new RollingSeasonEvent(track_id, place, accrued_points);
			}

			public void Clear()
			{
				for (int i = 0; i < EVENT_CNT; i++)
				{
					m_events[i] = null;
				}
			}

			public int GetTotalPointsExcludingOldestEvent()
			{
				int total = 0;
				// skip the oldest event
				for (int i = 1; i < EVENT_CNT; i++)
				{
					RollingSeasonEvent e = m_events[i];
					if (e != null)
					{
						total += e.Points;
					}
				}
				return total;
			}

			public IList<RollingSeasonEvent> GetList()
			{
				// Read-only wrapper over the live array, so later shifts by AddResult show through
				// it.
				return Array.AsReadOnly<RollingSeasonEvent>(m_events);
			}

			public void UpdateUniq(int uniq)
			{
				m_uniq = uniq;
			}

			public bool UniqMatches(int uniq)
			{
				return m_uniq == uniq;
			}

			private void shift_array_elements()
			{
				for (int i = 1; i < EVENT_CNT; i++)
				{
					m_events[i - 1] = m_events[i];
				}
			}

			private static int get_points_for_place(int place)
			{
				return SeasonProgress.GetSchedulePointsForPosition(place);
			}
		}

		Dictionary<ParticipantId, ParticipantRollingSeasonData> m_dict = 
			new Dictionary<ParticipantId, ParticipantRollingSeasonData>();
		private int m_uniq;
					
		private ParticipantRollingSeasonData get_or_create_entry(ParticipantId id)
		{
			if (m_dict.ContainsKey(id))
			{
				return m_dict[id];
			}

			ParticipantRollingSeasonData d = new ParticipantRollingSeasonData();
			m_dict.Add(id, d);
			return d;
		}

		void IRollingSeasonTracker.StartAddingResults()
		{
			// Opens a new batch; entries that get no AddResult before FinishAddingResults are
			// removed then.
			m_uniq++;
		}

		void IRollingSeasonTracker.AddResult(ParticipantId id, TrackId track_id, int place, IStageResultHandler srh)
		{
			ParticipantRollingSeasonData entry = get_or_create_entry(id);
			entry.AddResult(track_id, id, place, srh);
			entry.UpdateUniq(m_uniq);
		}

		void IRollingSeasonTracker.FinishAddingResults()
		{
			// Keys are collected first because a Dictionary cannot be modified while it is being
			// enumerated.
			List<ParticipantId> rm = new List<ParticipantId>();
			foreach (var kvp in m_dict)
			{
				ParticipantRollingSeasonData e = kvp.Value;
				if (e.UniqMatches(m_uniq) == false)
				{
					rm.Add(kvp.Key);
				}
			}

			IRollingSeasonTracker self = this;
			for (int i = 0; i < rm.Count; i++)
			{
				self.Remove(rm[i]);
			}
		}

		int IRollingSeasonTracker.GetTotalPoints(ParticipantId id)
		{
			// An unknown id gets a new empty entry with stamp 0 and a total of 0. That entry is
			// removed by the next started batch's FinishAddingResults unless it receives a result.
			ParticipantRollingSeasonData entry = get_or_create_entry(id);
			return entry.GetTotalPointsExcludingOldestEvent();
		}

		IList<RollingSeasonEvent> IRollingSeasonTracker.GetList( ParticipantId id )
		{
			ParticipantRollingSeasonData entry = get_or_create_entry(id);
			return entry.GetList();
		}

		void IRollingSeasonTracker.Remove( ParticipantId id )
		{
			if (m_dict.ContainsKey(id))
			{
				m_dict.Remove(id);
			}
		}

		void IRollingSeasonTracker.Clear()
		{
			m_dict.Clear();
		}
	}
}
