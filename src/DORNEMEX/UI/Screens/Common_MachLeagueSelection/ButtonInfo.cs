using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// One league button of the league screen: the series' logo, a line of text, and the series
	/// it returns. The starter is the button selected when the screen opens.
	/// </summary>
	public struct ButtonInfo
	{
		public Sprite logo;
		public string title;
		public bool isSelectable;
		public Common_MachLeagueSelectionReturnValue returnValue;
		public bool isStarter;
		public bool isEnabled;

		public ButtonInfo( Sprite _logo, string _title, bool _is_selectable, Common_MachLeagueSelectionReturnValue _return_value, bool _is_starter, bool _is_enabled )
		{
			logo = _logo;
			title = _title;
			isSelectable = _is_selectable;
			returnValue = _return_value;
			isStarter = _is_starter;
			isEnabled = _is_enabled;
		}
	}
}
