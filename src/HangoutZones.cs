using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Zones are longitude ranges kept sorted by start_lon, so neighbours are found by index.
/// </summary>
public class HangoutZones : MonoBehaviour
{
    // A hangout zone doesn't overlap any other zone, nor does it fully contain another zone.
    [SerializeField]
    List<LonRange> m_range = new List<LonRange>();

    [System.Serializable]
    public class LonRange
    {
        public float start_lon, stop_lon;
        public LonRange(float _start_lon, float _stop_lon)
        {
            start_lon = _start_lon;
            stop_lon = _stop_lon;
        }

        public bool Contains(float f)
        {
            // takes into consideration circular lon range
            if (start_lon < stop_lon)
            {
                // When start is below stop, the range is the closed interval between them.
                return (start_lon <= f && f <= stop_lon);
            }
            else
            {
                // When start is not below stop, the range wraps past the end of the lap, e.g. 0.9
                // to 0.1 holds 0.95 and 0.05.
                return (start_lon <= f || f <= stop_lon);
            }
        }

        /// <summary>
        /// Testing all four endpoints also catches one range sitting fully inside the other.
        /// </summary>
        public static bool Overlap(LonRange a, LonRange b)
        {
            return
                a.Contains(b.start_lon) ||
                a.Contains(b.stop_lon) ||
                b.Contains(a.start_lon) ||
                b.Contains(a.stop_lon);
        }
    }

    public bool AddZone(LonRange r)
    {
        // check for any overlaps
        for (int i = 0; i < m_range.Count; i++)
        {
            // A new zone that touches any existing one is rejected, leaving the list unchanged.
            if (LonRange.Overlap(r, m_range[i])) return false;
        }

        for (int i = 0; i < m_range.Count; i++)
        {
            if (r.start_lon < m_range[i].start_lon)
            {
                // Inserted before the first zone with a larger start, which keeps the list sorted;
                // ties go after.
                m_range.Insert(i, r);
                return true;
            }
        }

        m_range.Add(r);
        return true;
    }

    // lives in AIRoadMaster, called by AICar
    public bool RemoveZone(float lon)
    {
        // find the first range that contains the lon
        for (int i = 0; i < m_range.Count; i++)
        {
            // remove and return true
            if (m_range[i].Contains(lon))
            {
                // Removes only the first zone holding lon, which is unique while zones do not
                // overlap.
                m_range.RemoveAt(i);
                return true;
            }
        }

        // default - did not exist (already removed)
        return false;
    }

    /// <summary>
    /// Only the previous neighbour is checked, against the whole moved range, so moving the start
    /// can still leave the list out of sort order. An empty list gives a modulo by zero.
    /// </summary>
    public bool MoveStartLon(int idx, float new_lon)
    {
        // if i == 0, then not empty, because something is at i 
        int prev_idx = (idx - 1 + m_range.Count) % m_range.Count;

        // do not move to the the correct slot when idx is the same
        if (prev_idx != idx && LonRange.Overlap(new LonRange(new_lon, m_range[idx].stop_lon), m_range[prev_idx])) return false;

        // change the lon
        m_range[idx].start_lon = new_lon;
        return true;
    }

    public bool MoveStopLon(int idx, float new_lon)
    {
        // Adding Count keeps the index non-negative; the list wraps, so the last zone's next is
        // index 0.
        int next_idx = (idx + 1 + m_range.Count) % m_range.Count;

        // do not move to the the correct slot when idx is the same
        if (next_idx != idx && LonRange.Overlap(new LonRange(m_range[idx].start_lon, new_lon), m_range[next_idx])) return false;

        m_range[idx].stop_lon = new_lon;
        return true;
    }

    public ReadOnlyCollection<LonRange> GetHangoutZones()
    {
        return m_range.AsReadOnly();
    }
}
