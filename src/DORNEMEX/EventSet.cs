/*
 * SimpleEventList is a list-backed IEventList with linear id lookup. EventSet is an asset that
 * names a multiplayer event set type. Its InitFromMasterEventList builds the set's event list by
 * keeping, in master order, each event whose IsPresentInMultiplayerEventSet returns true for that
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORNEMEX {
	public class SimpleEventList : IEventList {
		private List<IEventInfo> m_l;

		public SimpleEventList( List<IEventInfo> l ) {
			m_l = l;
		}

		public int Count { get { return m_l.Count; } }

		public IEventInfo this[int i] { get { return m_l[i]; } }

		/// <summary>
		/// Returns the first match, or null, which ContainsId tests for.
		/// </summary>
		public IEventInfo GetById( EventId id ) {
			for ( int i = 0 ; i < m_l.Count ; ++i ) {
				if ( m_l[i].id != id ) {
					continue;
				}

				return m_l[i];
			}

			return null;
		}

		public bool ContainsId( EventId id ) {
			return GetById( id ) != null;
		}

		public System.Collections.IEnumerator GetEnumerator() {
			return m_l.GetEnumerator();
		}
	}

	[CreateAssetMenu( fileName="New Event Set.asset", menuName="DORNEMEX/Events/Event Set" )]
	public class EventSet : ScriptableObject, IEventSet {
		[SerializeField] private EventSetType m_eventSet;
		[SerializeField] private string m_setName;
		[SerializeField] private string m_description;

		/// <summary>
		/// Not serialized, so eventList is null until InitFromMasterEventList runs; each later call
		/// replaces it.
		/// </summary>
		private IEventList m_event_list;

		public EventSet() {
		}

		/// <summary>
		/// Built from the set type's integer value, as a new instance on each read.
		/// </summary>
		public EventSetId id { get { return new EventSetId( (int)m_eventSet ); } }
		public EventSetType eventSet { get { return m_eventSet; } }
		public string setName { get { return m_setName; } }
		public string description { get { return m_description; } }
		public IEventList eventList { get { return m_event_list; } }

		public bool ShouldLockToSingleEvent() {
		    return m_eventSet == EventSetType.SINGLE_TRACK;
		}

		public void InitFromMasterEventList( IEventList master_list ) {
			List<IEventInfo> l = new List<IEventInfo>();
	
			for ( int i = 0 ; i < master_list.Count ; ++i ) {
				if ( !master_list[i].IsPresentInMultiplayerEventSet( m_eventSet ) ) {
					continue;
				}
	
				l.Add( master_list[i] );
			}
	
			m_event_list = new SimpleEventList( l );
		}
	}
}
