/*
 * Hot seat item kind: an offer (0) or a result (1).
 */
namespace DORNEMEX.GameState {

	public enum HotSeatOfferType {
		HST_OFFER,
        HST_RESULT
	}
}
