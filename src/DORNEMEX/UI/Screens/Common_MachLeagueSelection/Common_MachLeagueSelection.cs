using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Icons;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using System.Collections.Generic;
using System.Security.AccessControl;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
{
	/// <summary>
	/// Shared by the team-offer and contract handlers, which fill it through "SetButtons" and read
	/// the chosen series through "GetReturnValuePayload".
	/// </summary>
	public class Common_MachLeagueSelection : AMachScreen
	{
		[SerializeField]
		private DORNEMEX.UI.ElementControllers.MachElementControllers.HorizontalMenuController m_league_selector;

		[SerializeField]
		private List<LeagueSponsorButton> m_league_buttons;
	} // class Common_MachLeagueSelection
} // namespace DORNEMEX.UI.Screens.Common_MachLeagueSelection
