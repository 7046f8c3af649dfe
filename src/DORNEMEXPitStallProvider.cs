// SKELETON
public class DORNEMEXPitStallProvider
{
}
