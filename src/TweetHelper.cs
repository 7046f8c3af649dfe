/*
 * Keeps one static last-event id for the whole process, which static methods set, read and clear
 * to null.
 */
using UnityEngine;

using DORNEMEX;

public class TweetHelper
{
    public static void ClearEvent()
    {
        m_last_event = null;
    }

    public static void SetLastEvent( EventId ev_id )
    {
        m_last_event = ev_id;
    }

    public static EventId GetLastEvent() { return m_last_event; }

    private static EventId m_last_event = null;
}
