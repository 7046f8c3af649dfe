/*
 * Describes one selectable tournament: id, series logo, track name and time left as preformatted
 * text.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TournamentSelectDataElement : AMachListDataElement
	{
		/// <summary>
		/// These are public fields, so callers can change them after construction and the getters
		/// return the new values at once.
		/// </summary>
		public string id;
		public Sprite series_logo;
		public string track_name;
		public string minutes_left;

		public TournamentSelectDataElement(string _id,
		                                   Sprite _logo,
		                                   string _track_name,
		                                   string _minutes_left)
		{
			init(_id,
			     _logo,
			     _track_name,
			     _minutes_left);
		}

		/// <summary>
		/// Takes the same values plus enabled, selectable and visible flags, which are handed to
		/// the base class.
		/// </summary>
		public TournamentSelectDataElement(string _id,
		                                   Sprite _logo,
		                                   string _track_name,
		                                   string _minutes_left,
		                                   bool is_enabled,
		                                   bool is_selectable,
		                                   bool is_visible) :
		base(is_enabled,
		     is_selectable,
		     is_visible)
		{
			init(_id,
			     _logo,
			     _track_name,
			     _minutes_left);
		}

		private void init(string _id,
		                  Sprite _series_logo,
		                  string _track_name,
		                  string _minutes_left)
		{
			id = _id;
			series_logo = _series_logo;
			track_name = _track_name;
			minutes_left = _minutes_left;
		}

		public override string GetId()
		{
			return id;
		}

		/// <summary>
		/// GetLabel gives the track and GetLabel2 the minutes-left string exactly as passed in. No
		/// number is parsed.
		/// </summary>
		public override string GetLabel()
		{
			return track_name;
		}

		public override string GetLabel2()
		{
			return minutes_left;
		}

		public override UnityEngine.Sprite GetImage()
		{
			return series_logo;
		}
		
	} // TournamentSelectDataElement
} // DORNEMEX
