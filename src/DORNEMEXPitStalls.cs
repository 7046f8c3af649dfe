using UnityEngine;

/// <summary>
/// The track's pit stalls: one child object per stall, in pit road order.
/// </summary>
public class DORNEMEXPitStalls : MonoBehaviour
{
    public int GetStallCount()
    {
        return transform.childCount;
    }

    public Transform GetStall(int idx)
    {
        return transform.GetChild(idx);
    }
}
