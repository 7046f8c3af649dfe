// SKELETON
public class DORNEMEXCenterlineProvider
{
}
