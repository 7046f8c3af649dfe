// SKELETON
public class DORNEMEXFontProvider : DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>
{
}
