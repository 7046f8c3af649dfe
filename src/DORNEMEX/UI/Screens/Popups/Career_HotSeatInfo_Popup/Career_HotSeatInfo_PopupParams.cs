/*
 * Two value carriers used between the hot seat handler and its screen: the data for SetDisplay,
 * and one menu entry each.
 */
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Popups.Career_HotSeatInfo_Popup
{
	public struct CareerHotSeatDisplayParams
	{
		public HotSeatOfferDisplay hotSeatDisplay;
		public string bodyText;
		public string payoutText;
		/// <summary>
		/// Set from the handler's was_accepted, so it is true when the offer type is HST_RESULT.
		/// </summary>
		public bool isCompleted;

		public CareerHotSeatDisplayParams(HotSeatOfferDisplay hot_seat_display, string body_text, string payout_text, bool completed)
		{
			hotSeatDisplay = hot_seat_display;
			bodyText = body_text;
			payoutText = payout_text;
			isCompleted = completed;
		}
	}

	public struct ButtonInfo
	{
		public string buttonTitle;
		/// <summary>
		/// Stored as the menu entry's payload and returned by GetSelectedPayload when that entry is
		/// selected.
		/// </summary>
		public ButtonOptions designatedOption;

		public ButtonInfo(string title, ButtonOptions option)
		{
			buttonTitle = title;
			designatedOption = option;
		}
	}
}
