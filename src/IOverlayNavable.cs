/// <summary>
/// Receives navigation input in four directions: left, right, up and down.
/// </summary>
public interface  IOverlayNavable {
   void Left();
   void Right();
   void Up();
   void Down();
}
