// SKELETON
public class GarageSetupManager
{
}
