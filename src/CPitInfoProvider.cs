// SKELETON
public class CPitInfoProvider : IPitInfoProvider
{
}
