/*
 * A marker component with a single flag and no behaviour of its own.
 */
using UnityEngine;

public class VSIsPresentInSplitScreen : MonoBehaviour
{
    public bool traverse_children;
}
