// SKELETON
public class DORNEMEXPitPhobProvider
{
}
