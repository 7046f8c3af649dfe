/*
 * Shows each pending multiplayer error of a net game model as a popup, one at a time, and then
 * sends the application back to the main menu or title screen if any error asked for it.
 * ReportErrors is a coroutine: callers yield on it, it yields on each popup until that popup
 * closes, and an optional callback sees every error before its popup.
 */
using System;
using System.Collections;
using UnityEngine;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;
using DORNEMEX.UI.Screens.Popups.MachPopup;

namespace DORNEMEX.UI.Screens
{
    public static class MultiplayerErrorHelper
    {
        /// <summary>
        /// Invisible errors and any type without its own case get the plain "Error" title.
        /// </summary>
        public static string GetDialogTitle(INetError e)
        {
            switch (e.Type())
            {
                case NetErrorType.SomeKindOfError:
                    return "Multiplayer Error";
                case NetErrorType.UserGotBootedFromGameSession:
                    return "Boot Notification";
                case NetErrorType.Invisible:
                    return "Error";
                default:
                    return "Error";
            }
        }

        public static IEnumerator ReportErrors(INetGameModel ngm, Action<INetError> notify_f)
        {
            if(ngm != null) {
                bool go_back_to_title = false;
                bool go_back_to_mainmenu = false;
                INetError error;

                // Peeks rather than pops, so the error stays queued while its popup is up and is
                // consumed only after it closes.
                while((error = ngm.PeekError()) != null) {
                    if(notify_f != null) {
                        notify_f(error);
                    }
                    if(error.UserShouldGetBouncedToMainMenu()) {
                        go_back_to_mainmenu = true;
                    }

                    if(error.UserShouldTryLoggingInAgain()) {
                        go_back_to_title = true;
                    }

                    if(error.Type() != NetErrorType.Invisible) {
                        string title = GetDialogTitle(error);
                        string body = error.Message();

                        DORNEMEX.UI.Screens.Popups.MachPopup.MachPopupHandler popupHandler = new DORNEMEX.UI.Screens.Popups.MachPopup.MachPopupHandler(HandlerAction.HA_ERROR, title, body, true);
                        yield return MachUI.MachUIWindowManager.DoScreen(popupHandler, null);
                    }

                    ngm.ConsumeError();
                }

                // Clears whatever HasError still reports once PeekError has returned null.
                while(ngm.HasError()) {
                    ngm.ConsumeError();
                }

                ngm.NotifyErrorDialogHasBeenShown();

                // Both flags can be set at once; the title screen request is issued last.
                if(go_back_to_mainmenu) {
                    ApplicationState.ReturnToScreen(ApplicationState.ScreenState.MAIN_MENU);
                }

                if(go_back_to_title) {
                    ApplicationState.ReturnToScreen(ApplicationState.ScreenState.TITLE);
                }
            }
        }
    }
}
