/// <summary>
/// Blends a value toward b by interp_t and returns the result as type T.
/// </summary>
internal interface IMGIInterpolatable<T> {
   T Interpolate( T b, float interp_t);
}
