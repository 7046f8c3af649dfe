/// <summary>
/// A visual that is assigned a viewport by integer index.
/// </summary>
public interface  IVisualRequiringViewport {
   void SetViewportIndex(int viewport_idx);
}
