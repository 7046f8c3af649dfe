/// <summary>
/// A resettable clock that returns elapsed milliseconds as a uint.
/// </summary>
public interface  ITitleConnectionClock {
   uint ElapsedMilliseconds();
   void Reset();
}
