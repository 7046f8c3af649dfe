// SKELETON
public class DORNEMEXTerrainProvider
{
}
