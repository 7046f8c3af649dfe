// SKELETON
public class DORNEMEXFakeCareerStatusState
{
}
