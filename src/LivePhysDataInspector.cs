using UnityEngine;

/// <summary>
/// The editor's view of the race's physics value files while the race runs.
/// </summary>
public class LivePhysDataInspector : MonoBehaviour
{
    private CValueFileObjectCollectionProvider m_value_files;

    public void Init(CValueFileObjectCollectionProvider value_files)
    {
        m_value_files = value_files;
    }

    public CValueFileObjectCollectionProvider GetValueFiles()
    {
        return m_value_files;
    }
}
