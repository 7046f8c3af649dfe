using System;
using UnityEngine;

/// <summary>
/// One race of a season: the event, its date on the calendar, and the bracket (regular season or
/// a playoff round) it belongs to.
/// </summary>
[Serializable]
public class SeasonEvent
{
    /// <summary>
    /// A calendar date. Compare orders by year, then month, then day.
    /// </summary>
    [Serializable]
    public struct Date
    {
        public int year;
        public int month;
        public int day;

        public Date(int year, int month, int day)
        {
            this.year = year;
            this.month = month;
            this.day = day;
        }

        /// <summary>
        /// Negative when this date is earlier than other, zero on the same day, positive when
        /// later.
        /// </summary>
        public int Compare(Date other)
        {
            if (year != other.year)
            {
                return year - other.year;
            }

            if (month != other.month)
            {
                return month - other.month;
            }

            return day - other.day;
        }

        public override string ToString()
        {
            return string.Format("{0:D4}-{1:D2}-{2:D2}", year, month, day);
        }
    }

    [SerializeField]
    private EventInfo   _eventInfo;

    [SerializeField]
    private Date        _date;

    /// <summary>
    /// Index into the season's bracket list.
    /// </summary>
    [SerializeField]
    private int         _seasonBracketIdx;

    public IEventInfo eventInfo { get { return _eventInfo; } }
    public Date date { get { return _date; } }
    public int seasonBracketIdx { get { return _seasonBracketIdx; } }
}
