using TMPro;
using UnityEngine;

/// <summary>
/// The fonts and text colors of the race-day display: bold black for what is selected, regular
/// light grey for the rest.
/// </summary>
public class DORNEMEXFontProvider : DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>
{
    public TMP_FontAsset tmpro_boldFont;
    public TMP_FontAsset tmpro_regularFont;
    public Color regularBlackColor = new Color(0.1f, 0.1f, 0.1f, 1f);
    public Color lightGreyColor = new Color(0.75f, 0.75f, 0.75f, 1f);
}
