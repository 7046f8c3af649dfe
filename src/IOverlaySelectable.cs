/// <summary>
/// Sets an overlay element unselectable, selectable or selected.
/// </summary>
public interface  IOverlaySelectable {
   void SetUnselectable();
   void SetSelectable();
   void SetSelected();
}
