// SKELETON
public interface IPitInfoProvider
{
}
