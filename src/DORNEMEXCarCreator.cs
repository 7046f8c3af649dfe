// SKELETON
public static class DORNEMEXCarCreator
{
}
