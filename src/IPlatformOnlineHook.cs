/*
 * Steps going online as a sequence of IWWWResults, and either notifies that the user is online or
 * inhibits that notification.
 */
using System.Collections.Generic;

public interface IPlatformOnlineHook
{
    IEnumerator<WebAPI.IWWWResult> BecomeOnline();

    void NotifyOnline();

    void InhibitOnlineNotification();
}
