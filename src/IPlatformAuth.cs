/*
 * Creates a platform user as a sequence of IWWWResults, and gives online and round hooks, chat
 * support and disposal.
 */
using System.Collections.Generic;

public interface IPlatformAuth {
   IEnumerator<WebAPI.IWWWResult> MakeUserCreateRequest();
   void Dispose();
   IPlatformOnlineHook OnlineHook();
   IPlatformRoundHook RoundHook();
   int GetChatUserID();
   bool IsChatSupported();
}
