/*
 * Runs the store flow as a coroutine. It enters the marketplace and shows a loading screen for
 * that transaction, then shows the store if any products exist or a notice popup if none do, and
 * finally waits while it leaves the marketplace.
 */
using DORNEMEX;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Common_LoadingAssets;
using DORNEMEX.UI.Screens.Common_Store;
using DORNEMEX.Pandaze;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using System.Collections;

public class StoreRunner
{
   public static IEnumerator RunStore()
   {
      {
         Controlla.Transaction transaction = PlatformProxy.platformUserFeatures.GetMarketplace().EnterMarketplace();
         var loading_assets_handler = new Common_LoadingAssetsHandler(transaction);
         yield return MachUIWindowManager.DoScreen(loading_assets_handler);
      }

      // Products are counted only after the loading screen for the entry transaction has run.
      if (PlatformProxy.platformUserFeatures.GetMarketplace().GetProducts().Length > 0)
      {
         var handler = new Common_StoreHandler();
         yield return MachUIWindowManager.DoScreen(handler);
      }
      else
      {
         var popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, "Store",
            "No content available.", true);
         yield return MachUIWindowManager.DoScreen(popup);
      }

      // Leaving runs whichever screen was shown, so the marketplace is exited on both paths.
      yield return PlatformProxy.platformUserFeatures.GetMarketplace().LeaveMarketplace();
   }
}
