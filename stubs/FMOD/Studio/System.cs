// Stand-in for the FMOD Studio API: the studio system. It keeps the banks' events and buses and the
// live event instances; update() moves the playing instances on in real (unscaled) time, ends
// those that have played their length and calls their callbacks. It reports to the log what
// would be heard: each start (with its volume and its bus's), stop, pause, and the natural end of
// an instance the game still holds; a playing instance's new volume and parameters, at most once
// a second; a loop of which another copy is heard is not reported again, nor is a line already
// logged in the same frame.
//
// A bank is the JSON file <content>/FMOD/<bank>.json:
//   {"buses": ["bus:/Music", ...],
//    "events": [{"path": "event:/Music/Song1", "length": 180.0, "bus": "bus:/Music"}, ...]}
// "length" is in seconds; 0 or none means the event plays until it is stopped (a loop). An event
// without "bus" plays on the master bus "bus:/".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace FMOD.Studio
{
    public struct System
    {
        internal static readonly Dictionary<string, EventModel> s_events = new Dictionary<string, EventModel>();
        internal static readonly Dictionary<string, BusModel> s_buses = new Dictionary<string, BusModel>();
        internal static readonly List<string> s_banks = new List<string>();
        internal static readonly List<InstanceModel> s_instances = new List<InstanceModel>();
        static float s_last_update = -1f;
        static int s_report_frame = -1;
        static readonly HashSet<string> s_reported = new HashSet<string>();

        internal const string MASTER_BUS = "bus:/";

        public bool isValid() { return true; }

        public RESULT loadBankFile(string filename, LOAD_BANK_FLAGS flags, out Bank bank)
        {
            bank = new Bank();
            string name = Path.GetFileNameWithoutExtension(filename);
            if (s_banks.Contains(name))
            {
                return RESULT.OK;
            }
            if (!File.Exists(filename))
            {
                return RESULT.ERR_FILE_NOTFOUND;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filename)))
            {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("buses", out JsonElement buses))
                {
                    foreach (JsonElement b in buses.EnumerateArray())
                    {
                        find_or_add_bus(b.GetString());
                    }
                }
                if (root.TryGetProperty("events", out JsonElement events))
                {
                    foreach (JsonElement e in events.EnumerateArray())
                    {
                        EventModel m = new EventModel();
                        m.path = e.GetProperty("path").GetString();
                        m.length = e.TryGetProperty("length", out JsonElement l) ? l.GetSingle() : 0f;
                        m.bus = find_or_add_bus(e.TryGetProperty("bus", out JsonElement bus) ? bus.GetString() : MASTER_BUS);
                        s_events[m.path] = m;
                    }
                }
            }
            s_banks.Add(name);
            return RESULT.OK;
        }

        public RESULT getEvent(string path, out EventDescription description)
        {
            EventModel m;
            if (path == null || !s_events.TryGetValue(path, out m))
            {
                description = new EventDescription(null);
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            description = new EventDescription(m);
            return RESULT.OK;
        }

        public RESULT getBus(string path, out Bus bus)
        {
            BusModel m;
            if (path == null || !s_buses.TryGetValue(path, out m))
            {
                bus = new Bus(path == MASTER_BUS ? find_or_add_bus(MASTER_BUS) : null);
                return bus.isValid() ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
            }
            bus = new Bus(m);
            return RESULT.OK;
        }

        /// <summary>
        /// Moves the playing instances on by the real time since the last update, ends those that
        /// have played their length, calls the callbacks due and drops released instances that
        /// have stopped.
        /// </summary>
        public RESULT update()
        {
            float now = UnityEngine.Time.unscaledTime;
            float dt = s_last_update < 0f || now < s_last_update ? 0f : now - s_last_update;
            s_last_update = now;
            foreach (InstanceModel i in s_instances.ToArray())
            {
                i.Advance(dt);
                i.ReportChange(now);
                i.FireCallbacks();
                if (i.released && i.state == PLAYBACK_STATE.STOPPED)
                {
                    s_instances.Remove(i);
                    i.destroyed = true;
                }
            }
            return RESULT.OK;
        }

        /// <summary>
        /// Drops every bank, bus and event instance: the studio system is gone.
        /// </summary>
        public RESULT release()
        {
            s_events.Clear();
            s_buses.Clear();
            s_banks.Clear();
            s_instances.Clear();
            s_last_update = -1f;
            return RESULT.OK;
        }

        /// <summary>
        /// Logs a line, unless the same line was logged in this frame already (a whole field of
        /// cars shifting at once is one line).
        /// </summary>
        internal static void report(string line)
        {
            if (UnityEngine.Time.frameCount != s_report_frame)
            {
                s_report_frame = UnityEngine.Time.frameCount;
                s_reported.Clear();
            }
            if (s_reported.Add(line))
            {
                UnityEngine.Debug.Log(line);
            }
        }

        internal static BusModel find_or_add_bus(string path)
        {
            BusModel m;
            if (!s_buses.TryGetValue(path, out m))
            {
                m = new BusModel(path);
                s_buses[path] = m;
                if (path != MASTER_BUS)
                {
                    int slash = path.TrimEnd('/').LastIndexOf('/');
                    string parent = slash <= "bus:".Length ? MASTER_BUS : path.Substring(0, slash);
                    m.parent = find_or_add_bus(parent);
                }
            }
            return m;
        }
    }

    public enum LOAD_BANK_FLAGS
    {
        NORMAL = 0,
    }

    /// <summary>An event as a bank defines it.</summary>
    internal sealed class EventModel
    {
        public string path;
        public float length;
        public BusModel bus;
    }

    /// <summary>A bus and its volume; a bus sounds at its volume times its parents'.</summary>
    internal sealed class BusModel
    {
        public readonly string path;
        public BusModel parent;
        public float volume = 1f;

        public BusModel(string p) { path = p; }

        public float AudibleVolume()
        {
            return parent == null ? volume : volume * parent.AudibleVolume();
        }
    }

    /// <summary>One live event instance.</summary>
    internal sealed class InstanceModel
    {
        public readonly EventModel evt;
        public PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        public float position;
        public float volume = 1f;
        public bool paused;
        public bool released;
        public bool destroyed;
        public bool changed;
        public float reported_at = -1f;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public EVENT_CALLBACK callback;
        public EVENT_CALLBACK_TYPE callback_mask;
        readonly List<EVENT_CALLBACK_TYPE> m_pending = new List<EVENT_CALLBACK_TYPE>();

        public InstanceModel(EventModel e) { evt = e; }

        public void Start()
        {
            state = PLAYBACK_STATE.PLAYING;
            position = 0f;
            changed = false;
            m_pending.Add(EVENT_CALLBACK_TYPE.STARTED);
            if (another_copy_heard())
            {
                return;
            }
            float bus_volume = evt.bus.AudibleVolume();
            System.report(string.Format("[FMOD] start {0} on {1} at volume {2:0.00} (bus {3:0.00})", evt.path, evt.bus.path, volume * bus_volume, bus_volume));
        }

        public void Stop(STOP_MODE mode)
        {
            if (state == PLAYBACK_STATE.STOPPED)
            {
                return;
            }
            state = PLAYBACK_STATE.STOPPED;
            m_pending.Add(EVENT_CALLBACK_TYPE.STOPPED);
            if (another_copy_heard())
            {
                return;
            }
            System.report("[FMOD] stop " + evt.path + (mode == STOP_MODE.IMMEDIATE ? " (immediate)" : ""));
        }

        public void SetPaused(bool p)
        {
            if (paused == p)
            {
                return;
            }
            paused = p;
            if (state == PLAYBACK_STATE.PLAYING && !another_copy_heard())
            {
                System.report("[FMOD] " + (p ? "pause " : "resume ") + evt.path);
            }
        }

        /// <summary>
        /// A loop (the engines of a field of cars) is reported once while any copy of it is
        /// heard: a copy that starts, stops or pauses while another plays on is not reported.
        /// </summary>
        bool another_copy_heard()
        {
            if (evt.length > 0f)
            {
                return false;
            }
            foreach (InstanceModel i in System.s_instances)
            {
                if (i != this && i.evt == evt && i.state == PLAYBACK_STATE.PLAYING && !i.paused)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A playing instance whose volume or parameters were set to new values is reported with
        /// them, a second or more after its last such report.
        /// </summary>
        public void ReportChange(float now)
        {
            if (!changed || state != PLAYBACK_STATE.PLAYING || paused || (reported_at >= 0f && now - reported_at < 1f))
            {
                return;
            }
            changed = false;
            reported_at = now;
            if (another_copy_heard())
            {
                return;
            }
            float bus_volume = evt.bus.AudibleVolume();
            string line = string.Format("[FMOD] {0} at volume {1:0.00} (bus {2:0.00})", evt.path, volume * bus_volume, bus_volume);
            foreach (KeyValuePair<string, float> p in parameters)
            {
                line += string.Format(", {0} {1:0}", p.Key, p.Value);
            }
            System.report(line);
        }

        public void Advance(float dt)
        {
            if (state != PLAYBACK_STATE.PLAYING || paused)
            {
                return;
            }
            position += dt;
            if (evt.length > 0f && position >= evt.length)
            {
                state = PLAYBACK_STATE.STOPPED;
                m_pending.Add(EVENT_CALLBACK_TYPE.STOPPED);
                // A released one-shot ends unwatched; the end of one the game holds is reported.
                if (!released)
                {
                    System.report("[FMOD] end " + evt.path);
                }
            }
        }

        public void FireCallbacks()
        {
            EVENT_CALLBACK_TYPE[] due = m_pending.ToArray();
            m_pending.Clear();
            if (callback == null)
            {
                return;
            }
            foreach (EVENT_CALLBACK_TYPE t in due)
            {
                if ((callback_mask & t) != 0)
                {
                    callback(t, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }
    }
}
