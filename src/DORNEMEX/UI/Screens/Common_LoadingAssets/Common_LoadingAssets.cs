using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_LoadingAssets
{
    /// <summary>
    /// The screen shown while assets load; it takes no input.
    /// </summary>
    public class Common_LoadingAssets : AMachScreen
    {
        private const string LOADING_TEXT = "Loading...";

        [SerializeField]
        private TextMeshProUGUI m_loading_text;

        protected override void mach_init()
        {
            m_loading_text.text = LOADING_TEXT;
        }
    }
}
