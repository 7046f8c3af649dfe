/*
 * Static helper that resolves an incentive offer id through the game state's data provider. The
 * provider is fetched from GSProxy on every call, so GSProxy.gameState must be set before use.
 */
using DORNEMEX.GameState;

namespace DORNEMEX
{
    namespace GameState
    {
        public static class IncentiveOfferListUtil
        {
            private static IGameDataProvider get_data_provider()
            {
                return GSProxy.gameState.GetGameDataProvider();
            }

            public static IIncentiveOfferInfo GetIncentiveOfferInfo(IncentiveOfferId incentive_offer_id)
            {
                return get_data_provider().incentiveOfferList.GetById(incentive_offer_id);
            }
        }
    }
}
