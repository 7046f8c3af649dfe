// SKELETON
public class CarCollisionSetupData
{
}
