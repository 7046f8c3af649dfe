// SKELETON
public class CMGIInputControlProvider
{
}
