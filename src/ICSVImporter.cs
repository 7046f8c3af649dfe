/// <summary>
/// An asset that can fill itself from one parsed row of a CSV sheet (a row's columns are the
/// fields of T). Returns false when the row is rejected.
/// </summary>
public interface ICSVImporter<T>
{
    bool ImportFromCSVData(T csv);
}
