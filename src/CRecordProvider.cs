using System.Collections.Generic;
using DORNEMEX.Game;

/// <summary>
/// Keeps the timing records of the current session. The physics engine reports laps, laps led,
/// finishes and damage as they happen; they are queued and handed to the game's listeners from
/// DispatchNotifications, once a frame. Places are zero-based: live from the engine while the
/// session runs, fixed once ConsolidateRaceResults has run.
/// </summary>
public class CRecordProvider : NHostData.IRecordProvider, IRaceRecordSupplier
{
    public delegate void f_NotifyNewLap(int car, int lap, float time, int pos);
    public delegate void f_RaceOverEvent(int car, int laps_down, int laps_led, float racetime, int current_place);

    /// <summary>
    /// One completed lap of a car: its time, its lap number and its rank among the car's laps
    /// (0 for the fastest).
    /// </summary>
    public struct LapTimeInfo
    {
        public float time;
        public int lap_num;
        public int rank;
    }

    private class CarRecord
    {
        public List<float> lap_times = new List<float>();
        public int laps_led;
        public bool finished;
        public int finish_place = -1;
        public int laps_down;
        public float race_time;
        public NHostData.DamageReport damage;
    }

    public event f_NotifyNewLap NewLapEvent;
    public event f_RaceOverEvent RaceOverEvent;

    private PhysType.RaceMode m_rm;
    private List<CarRecord> m_cars = new List<CarRecord>();
    private Queue<System.Action> m_pending = new Queue<System.Action>();
    private int[] m_final_order;

    public CRecordProvider()
    {
        // Empty handlers keep the events non-null while nobody listens.
        NewLapEvent += (car, lap, time, pos) => { };
        RaceOverEvent += (car, laps_down, laps_led, racetime, place) => { };
    }

    private CarRecord get(int car)
    {
        while (m_cars.Count <= car)
        {
            m_cars.Add(new CarRecord());
        }
        return m_cars[car];
    }

    // Engine callbacks.

    void NHostData.IRecordProvider.NotifyNewContest(PhysType.RaceMode rm, int car_cnt)
    {
        m_rm = rm;
        m_cars.Clear();
        m_final_order = null;
        for (int i = 0; i < car_cnt; ++i)
        {
            m_cars.Add(new CarRecord());
        }
    }

    void NHostData.IRecordProvider.NotifyNewLap(int car, int lap, float lap_time, int place)
    {
        get(car).lap_times.Add(lap_time);
        m_pending.Enqueue(() => NewLapEvent(car, lap, lap_time, place));
    }

    void NHostData.IRecordProvider.NotifyLapLed(int car, int lap)
    {
        get(car).laps_led++;
    }

    void NHostData.IRecordProvider.NotifyCarFinished(int car, int place, int laps_down, float race_time)
    {
        CarRecord r = get(car);
        r.finished = true;
        r.finish_place = place;
        r.laps_down = laps_down;
        r.race_time = race_time;
        int laps_led = r.laps_led;
        m_pending.Enqueue(() => RaceOverEvent(car, laps_down, laps_led, race_time, place));
    }

    void NHostData.IRecordProvider.NotifyDamage(int car, NHostData.DamageReport damage)
    {
        get(car).damage = damage;
    }

    // The game's side.

    /// <summary>
    /// Hands the queued lap and finish notices to the listeners, in the order they came.
    /// </summary>
    public void DispatchNotifications()
    {
        while (m_pending.Count > 0)
        {
            m_pending.Dequeue()();
        }
    }

    /// <summary>
    /// Fixes the finishing order: finished cars by their finishing place, then the rest by the
    /// engine's running order.
    /// </summary>
    public void ConsolidateRaceResults()
    {
        DispatchNotifications();
        m_final_order = live_order();
    }

    /// <summary>
    /// Drops the session's records, as if no lap had been run.
    /// </summary>
    public void AbandonResults()
    {
        m_pending.Clear();
        int cnt = m_cars.Count;
        m_cars.Clear();
        for (int i = 0; i < cnt; ++i)
        {
            m_cars.Add(new CarRecord());
        }
        m_final_order = null;
    }

    private int[] live_order()
    {
        PhysType.LPlaceList pl;
        PhysDLL.LMPhysicsGetPlaceList(out pl);
        List<int> order = new List<int>();
        List<int> finished = new List<int>();
        for (int car = 0; car < m_cars.Count; ++car)
        {
            if (m_cars[car].finished)
            {
                finished.Add(car);
            }
        }
        finished.Sort((a, b) => m_cars[a].finish_place.CompareTo(m_cars[b].finish_place));
        order.AddRange(finished);
        for (int i = 0; i < pl.cnt; ++i)
        {
            if (!order.Contains(pl.car_by_place[i]))
            {
                order.Add(pl.car_by_place[i]);
            }
        }
        for (int car = 0; car < m_cars.Count; ++car)
        {
            if (!order.Contains(car))
            {
                order.Add(car);
            }
        }
        return order.ToArray();
    }

    private int[] order()
    {
        return m_final_order ?? live_order();
    }

    public int GetPlaceByCar(int car)
    {
        return System.Array.IndexOf(order(), car);
    }

    public int GetCarByPlace(int place)
    {
        int[] o = order();
        return (place >= 0 && place < o.Length) ? o[place] : -1;
    }

    /// <summary>
    /// float.MaxValue when the car has no lap.
    /// </summary>
    public float GetBestLapTimeByCar(int car)
    {
        float best = float.MaxValue;
        foreach (float t in get(car).lap_times)
        {
            if (t > 0f && t < best)
            {
                best = t;
            }
        }
        return best;
    }

    /// <summary>
    /// Every lap of the car in lap order, each with its rank among them.
    /// </summary>
    public LapTimeInfo[] GetBestLapTimesSortedByLapByCar(int car)
    {
        List<float> laps = get(car).lap_times;
        LapTimeInfo[] r = new LapTimeInfo[laps.Count];
        for (int i = 0; i < laps.Count; ++i)
        {
            r[i].time = laps[i];
            r[i].lap_num = i + 1;
            int rank = 0;
            for (int j = 0; j < laps.Count; ++j)
            {
                if (laps[j] < laps[i] || (laps[j] == laps[i] && j < i))
                {
                    rank++;
                }
            }
            r[i].rank = rank;
        }
        return r;
    }

    public int GetLapsLedByCar(int car)
    {
        return get(car).laps_led;
    }

    public int GetMostLedLaps()
    {
        int most = 0;
        foreach (CarRecord r in m_cars)
        {
            most = System.Math.Max(most, r.laps_led);
        }
        return most;
    }

    public int GetLapsAccruedByCar(int car)
    {
        return get(car).lap_times.Count;
    }

    /// <summary>
    /// Laps behind the car with the most laps.
    /// </summary>
    public int GetLapsDownByCar(int car)
    {
        CarRecord r = get(car);
        if (r.finished)
        {
            return r.laps_down;
        }
        int most = 0;
        foreach (CarRecord o in m_cars)
        {
            most = System.Math.Max(most, o.lap_times.Count);
        }
        return most - r.lap_times.Count;
    }

    public float GetRaceTimeByCar(int car)
    {
        CarRecord r = get(car);
        if (r.finished)
        {
            return r.race_time;
        }
        float t = 0f;
        foreach (float lap in r.lap_times)
        {
            t += lap;
        }
        return t;
    }

    public bool IsCarFinished(int car)
    {
        return get(car).finished;
    }

    /// <summary>
    /// The damage the player's car has taken in this session.
    /// </summary>
    public NHostData.DamageReport GetDamageReportByPlayer(int player_idx)
    {
        JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
        if (gm == null || player_idx >= gm.GetPlayerCount())
        {
            return new NHostData.DamageReport();
        }
        return get(gm.GetPlayerCar(player_idx)).damage;
    }

    public PhysType.RaceMode GetRaceMode()
    {
        return m_rm;
    }
}
