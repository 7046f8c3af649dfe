using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// A very simple list for tracks that supports just the bare minimum
    /// needed for the main menu.
    /// </summary>
    public class SimpleTrackList : ITrackList
    {
        /// <summary>
        /// Holds the caller's list rather than a copy, so later changes to it show through.
        /// </summary>
        private List<ITrackInfo>    m_l;

        public SimpleTrackList( List<ITrackInfo> l )
        {
            m_l = l;
        }

        #region ITrackList duties

        public int Count { get { return m_l.Count; } }

        public ITrackInfo this[int i] { get { return m_l[ i ]; } }

        public ITrackInfo GetById( TrackId id )
        {
            // Linear search; returns null when no track has the id, and the first match when
            // several do.
            return m_l.Find( o => o.id == id );
        }

        public bool ContainsId( TrackId id )
        {
            return GetById( id ) != null;
        }

        /// <summary>
        /// Non-generic enumerator, so items come back as object and must be cast to ITrackInfo.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_l.GetEnumerator();
        }

        #endregion  // ITrackList duties
    }
}
