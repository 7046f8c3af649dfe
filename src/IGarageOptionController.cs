/// <summary>
/// A pitting option controller that adds highlighting and reads out a float value.
/// </summary>
public interface  IGarageOptionController: IPittingOptionController {
   void SetHighlighted();
   float GetValue();
}
