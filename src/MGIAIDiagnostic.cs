using UnityEngine;

/// <summary>
/// An AI car's diagnostic display, on a car's body, turned on by a key in the editor.
/// </summary>
public class MGIAIDiagnostic : MonoBehaviour
{
    private bool m_enabled;

    public bool IsEnabled()
    {
        return m_enabled;
    }

    public void BecomeEnabled()
    {
        m_enabled = true;
    }
}
