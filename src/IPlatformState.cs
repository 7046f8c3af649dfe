/// <summary>
/// Asks the platform state whether the game should pause.
/// </summary>
public interface IPlatformState {
   bool ShouldPause();
}
