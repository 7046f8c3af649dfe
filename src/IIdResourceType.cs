/// <summary>
/// The base for resources that expose a read-only id of generic type TId.
/// </summary>
public interface IIdResourceType<TId> {

   TId id { get; }

}
