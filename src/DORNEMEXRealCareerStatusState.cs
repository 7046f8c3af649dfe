// SKELETON
public class DORNEMEXRealCareerStatusState
{
}
