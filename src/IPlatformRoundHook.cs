/// <summary>
/// Notifies the platform when a round starts and when it ends.
/// </summary>
public interface IPlatformRoundHook {
   void NotifyRoundStart();
   void NotifyRoundEnd();
}
