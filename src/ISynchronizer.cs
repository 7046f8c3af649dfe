/// <summary>
/// Starts server time sync; converts server to local ms through an out parameter, returning a bool.
/// </summary>
public interface  ISynchronizer {
   void StartSync();
   bool IsSynced();
   bool ConvertServerToLocalMS( out uint local_ms, uint server_ms);
   int GetLat2Way();
	ITitleConnectionClock Clock();
}
