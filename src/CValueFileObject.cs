/// <summary>
/// One named object in a value file; the engine reads its public fields by name.
/// </summary>
public class CValueFileObject : NHostData.IValueFileObject
{
    private string m_name;
    private object m_data;

    public CValueFileObject(string name, object data)
    {
        m_name = name;
        m_data = data;
    }

    public string GetName()
    {
        return m_name;
    }

    public object GetData()
    {
        return m_data;
    }
}
