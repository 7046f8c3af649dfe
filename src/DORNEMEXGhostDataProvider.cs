// SKELETON
public class DORNEMEXGhostDataProvider
{
}
