// SKELETON
public class DORNEMEXPhysXProvider
{
}
