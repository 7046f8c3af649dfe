/// <summary>
/// An indexed set of options with display text, float values and a reverse lookup by value.
/// </summary>
public interface  IGarageItem {
   int Count();
   string GetDisplayValue( int idx);
   float GetTrueValue( int idx);
   int FindIdxFromTrueValue( float v);
}
