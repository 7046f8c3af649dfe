/// <summary>
/// Updates recording or playback at a given integer tick.
/// </summary>
public interface IReplayableElement {
   void UpdateRecording( int tick);
   void UpdatePlayback( int tick);
}
