/*
 * Persona list types that share one lookup and enumeration. BasePersonaList implements id search
 * and enumeration over an abstract count and indexer. SimplePersonaList backs these with a single
 * List, and AggregatedPersonaList presents several lists as one concatenated sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;

public abstract class BasePersonaList : IPersonaList {
	public abstract int Count { get; }
	public abstract IPersona this [int i] { get; }

	protected BasePersonaList() {
	}

	/// <summary>
	/// Linear scan that returns the first match, or null when none matches; ContainsId relies on
	/// that null.
	/// </summary>
	public IPersona GetById( PersonaId id ) {
		for ( int i = 0 ; i < Count ; ++i ) {
			if ( this[i].id != id ) {
				continue;
			}

			return this[i];
		}

		return null;
	}

	public IEnumerator GetEnumerator() {
		for ( int i = 0 ; i < Count ; ++i ) {
			yield return this[i];
		}
	}

	public virtual bool ContainsId( PersonaId id ) {
		return GetById( id ) != null;
	}
}

public class SimplePersonaList : BasePersonaList {
	private List<IPersona> m_personas=new List<IPersona>();

	/// <summary>
	/// Keeps the passed List object itself, so later changes to it show through; SetList swaps the
	/// list the same way.
	/// </summary>
	public SimplePersonaList( List<IPersona> l ) {
		m_personas = l;
	}

	public void SetList( List<IPersona> l ) {
		m_personas = l;
	}

	public override int Count { get { return m_personas.Count; } }
	public override IPersona this [int i] { get { return m_personas[i]; } }
}

public class AggregatedPersonaList : BasePersonaList {
	private List<IPersonaList > m_l = null;

	public AggregatedPersonaList() {
		m_l = new List<IPersonaList>();
	}

	public void AddList( IPersonaList l ) {
		m_l.Add( l );
	}

	/// <summary>
	/// Summed again on every read, so lists added later, or lists whose size changes, are counted.
	/// </summary>
	public override int Count {
		get {
			int cnt = 0;
			for ( int i = 0 ; i < m_l.Count; ++i ) {
				cnt += m_l[i].Count;
			}

			return cnt;
		}
	}

	/// <summary>
	/// Walks the lists, subtracting each one's count. With lists of 3 and 2 entries, index 4
	/// becomes index 1 of the second list. An index past the end returns null.
	/// </summary>
	public override IPersona this [int idx] {
		get { 
			for ( int i = 0 ; i < m_l.Count; ++i ) {
				if ( idx < m_l[i].Count ) {
					return m_l[i][idx];
				}

				idx -= m_l[i].Count;
			}

			return null;
		}
	}
}
