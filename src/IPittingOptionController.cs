/// <summary>
/// An option control with a default value, a selection state, and left and right input.
/// </summary>
public interface IPittingOptionController {
   void SetDefaultValue();
   void SetSelected();
   void SetDeselected();
   void Left();
   void Right();
}
