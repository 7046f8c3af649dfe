/*
 * A named table of keyed values read as real, int, bool, Point3D or string, plus a scale read at
 * parameter t.
 */
using CalmeNo;

public interface IValueTable {
   string GetName();
   bool HasValue( string key);
   float GetReal( string key);
   int GetInt( string key);
   bool GetBool( string key);
   Point3D GetPoint3D( string key);
   string GetString( string key);
   float GetScale( string key, float t);
}
