/// <summary>
/// Exports its state as an object, and accepts an object back, returning a bool.
/// </summary>
public interface ISerializableScenarioObject {
   object Get();
   bool Set( object o);
}
