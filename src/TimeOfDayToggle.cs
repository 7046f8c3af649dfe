using System;
using DORNEMEX.EventData;
using UnityEngine;

/// <summary>
/// The track's lighting for the session being run: each session of the event (practice,
/// qualifying, each stage of the race) has its hour, which makes it a day or a night session.
/// Listeners hear each change.
/// </summary>
public class TimeOfDayToggle : MonoBehaviour
{
    public enum TimeSlot
    {
        PRACTICE,
        QUALIFY,
        STAGE1,
        STAGE2,
        STAGE3
    }

    /// <summary>
    /// Hours from this one on, and before dawn, are night.
    /// </summary>
    public const float NIGHT_FROM_HOUR = 18.5f;
    public const float DAY_FROM_HOUR = 6f;

    private static TimeOfDayToggle s_global;

    public event Action<TimeOfDay> TimeOfDayUpdateEvent;

    private TimeSlot m_slot = TimeSlot.PRACTICE;
    private TimeOfDay m_tod = TimeOfDay.DAY;

    public static TimeOfDayToggle TryGlobal()
    {
        return s_global;
    }

    /// <summary>
    /// The scene's toggle; one is made when the scene has none.
    /// </summary>
    public static TimeOfDayToggle GetGlobal()
    {
        if (s_global == null)
        {
            new GameObject("TimeOfDayToggle").AddComponent<TimeOfDayToggle>();
        }
        return s_global;
    }

    private void Awake()
    {
        s_global = this;
        TimeOfDayUpdateEvent += tod => { };
        m_tod = time_of_day_for(m_slot);
    }

    private void OnDestroy()
    {
        if (s_global == this)
        {
            s_global = null;
        }
    }

    public static TimeSlot GetTimeSlotForStartOfRaceMode(PhysType.RaceMode rm)
    {
        switch (rm)
        {
            case PhysType.RaceMode.RM_PRACTICE: return TimeSlot.PRACTICE;
            case PhysType.RaceMode.RM_QUALIFY: return TimeSlot.QUALIFY;
            default: return TimeSlot.STAGE1;
        }
    }

    /// <summary>
    /// The slot's hour from the event; an event without hours uses its overall time of day.
    /// </summary>
    private static TimeOfDay time_of_day_for(TimeSlot slot)
    {
        DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
        IEventInfo ei = hub == null ? null : hub.GetEventInfo();
        if (ei == null)
        {
            return TimeOfDay.DAY;
        }
        float hour;
        switch (slot)
        {
            case TimeSlot.PRACTICE: hour = ei.practiceHour; break;
            case TimeSlot.QUALIFY: hour = ei.qualifyHour; break;
            case TimeSlot.STAGE2: hour = ei.stage2Hour; break;
            case TimeSlot.STAGE3: hour = ei.stage3Hour; break;
            default: hour = ei.stage1Hour; break;
        }
        if (hour <= 0f)
        {
            return ei.timeOfDay;
        }
        return (hour >= NIGHT_FROM_HOUR || hour < DAY_FROM_HOUR) ? TimeOfDay.NIGHT : TimeOfDay.DAY;
    }

    public void SetTimeSlot(TimeSlot slot)
    {
        m_slot = slot;
        TimeOfDay tod = time_of_day_for(slot);
        if (tod != m_tod)
        {
            m_tod = tod;
            TimeOfDayUpdateEvent(m_tod);
        }
    }

    public TimeSlot GetTimeSlot()
    {
        return m_slot;
    }

    public TimeOfDay GetCurrentTimeOfDay()
    {
        return m_tod;
    }

    /// <summary>
    /// The stencil bits the night lights read: one bit per rendering layer in the low eight layers
    /// of the lights' culling mask.
    /// </summary>
    public int GetStencilReadMaskFromLightCullingMask(int culling_mask)
    {
        return culling_mask & 0xFF;
    }
}
