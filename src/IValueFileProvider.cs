/// <summary>
/// Looks up value files by name, and looks up track info tables directly.
/// </summary>
internal interface IValueFileProvider {
   IValueFile Try( string name);
   IValueTable TryTrackInfoTable( string name);
}
