// Stands in for the native physics engine's heats manager: a plain sprint-car event after
// qualifying. The field is dealt into heats of up to eight by qualifying place, the fastest six
// qualifiers run the dash, the best heat finishers transfer straight to the A main and the rest race
// a B main whose top four join them. Stages run in that order; the last stage is the A main.
using System;
using System.Collections.Generic;
using PhysType;

namespace PhysicsSDK
{
    internal class HeatStage
    {
        public HMStageType type;
        public int sequence;
        /// <summary>
        /// Cars in starting order; filled when the stage's field is known.
        /// </summary>
        public List<int> field = new List<int>();
        /// <summary>
        /// Cars in finishing order; empty until the stage has results.
        /// </summary>
        public List<int> results = new List<int>();
        public bool field_set;
    }

    internal static class HeatManager
    {
        /// <summary>
        /// A field larger than this runs heats.
        /// </summary>
        public const int NO_HEATS_MAX_CARS = 25;
        public const int HEAT_SIZE = 8;
        public const int DASH_SIZE = 6;
        public const int A_MAIN_SIZE = 24;
        public const int B_MAIN_TRANSFERS = 4;

        static readonly List<HeatStage> s_stages = new List<HeatStage>();
        static bool s_active;
        static int s_idx;

        public static void Reset()
        {
            s_stages.Clear();
            s_active = false;
            s_idx = 0;
        }

        public static bool IsActive()
        {
            return s_active;
        }

        public static int GetStageCount()
        {
            return s_stages.Count;
        }

        public static int GetPendingStageIdx()
        {
            return s_idx;
        }

        /// <summary>
        /// The stage being raced, or the last one once every stage has run.
        /// </summary>
        public static int GetCurrentStageIdx()
        {
            return Math.Max(0, Math.Min(s_idx, s_stages.Count - 1));
        }

        public static HeatStage GetStage(int idx)
        {
            return (idx >= 0 && idx < s_stages.Count) ? s_stages[idx] : null;
        }

        static List<SimCar> by_qualifying()
        {
            List<SimCar> l = new List<SimCar>(RaceSim.s_cars);
            l.Sort((a, b) =>
            {
                if (a.qual_valid != b.qual_valid) return a.qual_valid ? -1 : 1;
                int r = a.qual_valid ? a.qual_place.CompareTo(b.qual_place) : 0;
                return r != 0 ? r : a.idx.CompareTo(b.idx);
            });
            return l;
        }

        public static void Activate()
        {
            Reset();
            List<SimCar> q = by_qualifying();
            int n = q.Count;
            int heat_cnt = Math.Max(1, (n + HEAT_SIZE - 1) / HEAT_SIZE);
            for (int h = 0; h < heat_cnt; ++h)
            {
                HeatStage s = new HeatStage { type = HMStageType.HEAT, sequence = h, field_set = true };
                for (int i = h; i < n; i += heat_cnt)
                {
                    s.field.Add(q[i].idx);
                }
                s_stages.Add(s);
            }
            HeatStage dash = new HeatStage { type = HMStageType.QUALIFY_DASH, sequence = 0, field_set = true };
            for (int i = 0; i < Math.Min(DASH_SIZE, n); ++i)
            {
                dash.field.Add(q[i].idx);
            }
            s_stages.Add(dash);
            int seq = 0;
            if (n > A_MAIN_SIZE)
            {
                s_stages.Add(new HeatStage { type = HMStageType.MAIN, sequence = seq++ });
            }
            s_stages.Add(new HeatStage { type = HMStageType.MAIN, sequence = seq });
            s_active = true;
            s_idx = 0;
            fill_pending_field();
        }

        /// <summary>
        /// Cars ranked by their best heat finish, then by qualifying.
        /// </summary>
        static List<int> heat_ranking()
        {
            Dictionary<int, int> best = new Dictionary<int, int>();
            foreach (HeatStage s in s_stages)
            {
                if (s.type != HMStageType.HEAT)
                {
                    continue;
                }
                for (int i = 0; i < s.results.Count; ++i)
                {
                    int prev;
                    if (!best.TryGetValue(s.results[i], out prev) || i < prev)
                    {
                        best[s.results[i]] = i;
                    }
                }
            }
            List<SimCar> q = by_qualifying();
            List<int> l = new List<int>();
            foreach (SimCar c in q)
            {
                l.Add(c.idx);
            }
            l.Sort((a, b) =>
            {
                int pa, pb;
                bool ha = best.TryGetValue(a, out pa), hb = best.TryGetValue(b, out pb);
                if (ha != hb) return ha ? -1 : 1;
                int r = ha ? pa.CompareTo(pb) : 0;
                return r != 0 ? r : RaceSim.s_cars[a].qual_place.CompareTo(RaceSim.s_cars[b].qual_place);
            });
            return l;
        }

        /// <summary>
        /// Sets the field of the pending main from the results so far: the dash finishers lead the A
        /// main, then the best heat finishers, then the B main transfers.
        /// </summary>
        static void fill_pending_field()
        {
            HeatStage s = GetStage(s_idx);
            if (s == null || s.field_set || s.type != HMStageType.MAIN)
            {
                return;
            }
            bool is_a_main = s_idx == s_stages.Count - 1;
            List<int> ranking = heat_ranking();
            HeatStage dash = find(HMStageType.QUALIFY_DASH, 0);
            int direct = ranking.Count > A_MAIN_SIZE ? A_MAIN_SIZE - B_MAIN_TRANSFERS : A_MAIN_SIZE;
            List<int> a_main = new List<int>();
            if (dash != null)
            {
                a_main.AddRange(dash.results.Count > 0 ? dash.results : dash.field);
            }
            foreach (int c in ranking)
            {
                if (a_main.Count >= direct)
                {
                    break;
                }
                if (!a_main.Contains(c))
                {
                    a_main.Add(c);
                }
            }
            if (!is_a_main)
            {
                foreach (int c in ranking)
                {
                    if (!a_main.Contains(c))
                    {
                        s.field.Add(c);
                    }
                }
            }
            else
            {
                HeatStage b_main = s_stages.Count > 1 && s_stages[s_stages.Count - 2].type == HMStageType.MAIN ? s_stages[s_stages.Count - 2] : null;
                if (b_main != null)
                {
                    for (int i = 0; i < Math.Min(B_MAIN_TRANSFERS, b_main.results.Count); ++i)
                    {
                        a_main.Add(b_main.results[i]);
                    }
                }
                s.field.AddRange(a_main);
            }
            s.field_set = true;
        }

        static HeatStage find(HMStageType t, int seq)
        {
            foreach (HeatStage s in s_stages)
            {
                if (s.type == t && s.sequence == seq)
                {
                    return s;
                }
            }
            return null;
        }

        public static void Advance()
        {
            if (s_idx < s_stages.Count)
            {
                s_idx++;
            }
            fill_pending_field();
        }

        public static List<SimCar> GetStartingField(int idx)
        {
            List<SimCar> l = new List<SimCar>();
            HeatStage s = GetStage(idx);
            if (s != null)
            {
                foreach (int c in s.field)
                {
                    l.Add(RaceSim.s_cars[c]);
                }
            }
            return l;
        }

        public static int GetStageLaps(int idx)
        {
            HeatStage s = GetStage(idx);
            if (s == null)
            {
                return Math.Max(1, RaceSim.s_options.race_laps);
            }
            if (idx == s_stages.Count - 1)
            {
                return Math.Max(1, RaceSim.s_options.race_laps);
            }
            return Math.Max(1, s.type == HMStageType.MAIN ? RaceSim.s_options.b_main_laps : RaceSim.s_options.heat_laps);
        }

        public static void RecordStageResults(int idx, List<SimCar> order)
        {
            HeatStage s = GetStage(idx);
            if (s == null)
            {
                return;
            }
            s.results.Clear();
            foreach (SimCar c in order)
            {
                if (s.field.Contains(c.idx))
                {
                    s.results.Add(c.idx);
                }
            }
        }

        /// <summary>
        /// A stage with no player in it is not raced: its field finishes in starting order.
        /// </summary>
        public static void SimulateStage(int idx)
        {
            HeatStage s = GetStage(idx);
            if (s != null)
            {
                s.results.Clear();
                s.results.AddRange(s.field);
            }
        }

        public static void InvalidateCurrent()
        {
            HeatStage s = GetStage(GetCurrentStageIdx());
            if (s != null)
            {
                s.results.Clear();
            }
        }

        /// <summary>
        /// The event's final order: the A main finishers, then each earlier main's non-transfers,
        /// then the cars that raced no main, by heat ranking. Zero-based; -1 for an unknown car.
        /// </summary>
        public static int FinalPlace(int car)
        {
            List<int> order = new List<int>();
            for (int i = s_stages.Count - 1; i >= 0; --i)
            {
                HeatStage s = s_stages[i];
                if (s.type != HMStageType.MAIN)
                {
                    continue;
                }
                foreach (int c in (s.results.Count > 0 ? s.results : s.field))
                {
                    if (!order.Contains(c))
                    {
                        order.Add(c);
                    }
                }
            }
            foreach (int c in heat_ranking())
            {
                if (!order.Contains(c))
                {
                    order.Add(c);
                }
            }
            return order.IndexOf(car);
        }
    }
}
