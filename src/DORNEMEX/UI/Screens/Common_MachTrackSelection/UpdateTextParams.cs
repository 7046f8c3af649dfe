using TMPro;

namespace DORNEMEX.UI.Screens.Common_MachTrackSelection
{
    /// <summary>
    /// A text element and the text to put in it.
    /// </summary>
    public class UpdateTextParams
    {
        public TextMeshProUGUI txt;
        public string txtVal;

        public UpdateTextParams(TextMeshProUGUI t, string txt_val)
        {
            txt = t;
            txtVal = txt_val;
        }
    }
}
