using System.Collections;
using UnityEngine;

/// <summary>
/// A piece of an overlay that the overlay shows and hides.
/// </summary>
public class VisualComponent : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the piece; here at once, whatever the transition.
    /// </summary>
    public virtual IEnumerator StartTransition(Overlay.Vis v, Overlay.TransitionType tt)
    {
        gameObject.SetActive(v == Overlay.Vis.On);
        yield break;
    }
}
