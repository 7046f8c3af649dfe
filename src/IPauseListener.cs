/// <summary>
/// Receives the paused or unpaused status as a bool.
/// </summary>
public interface  IPauseListener {
   void NotifyPauseStatus( bool is_paused);
}
