using System.Collections;
using UnityEngine;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms without a system message dialog: the message goes to the log and the dialog
    /// counts as closed at once.
    /// </summary>
    public class NullPlatformMessageDialog : IPlatformMessageDialog
    {
        public IEnumerator DisplayMessage(string msg)
        {
            UnityEngine.Debug.Log(msg);
            yield break;
        }

        public void CancelMessage()
        {
        }
    }
}
